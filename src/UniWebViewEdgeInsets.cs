/// <summary>
/// Note that the constructor takes the sides in top, left, bottom, right order.
/// </summary>
[System.Serializable]
public class UniWebViewEdgeInsets {
	/// <summary>
	/// The inset of top side in pixel.
	/// </summary>
	public int top;
	/// <summary>
	/// The inset of left side in pixel.
	/// </summary>
	public int left;
	/// <summary>
	/// The inset of bottom side in pixel.
	/// </summary>
	public int bottom;
	/// <summary>
	/// The inset of right side in pixel.
	/// </summary>
	public int right;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="UniWebViewEdgeInsets"/> class.
	/// </summary>
	/// <param name="aTop">The inset of top side in pixel.</param>
	/// <param name="aLeft">The inset of left side in pixel.</param>
	/// <param name="aBottom">The inset of bottom side in pixel.</param>
	/// <param name="aRight">The inset of right side in pixel.</param>
	public UniWebViewEdgeInsets( int aTop, int aLeft, int aBottom, int aRight ) {
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
	
	/// <summary>
	/// Serves as a hash function for a particular type. <see cref="GetHashCode"/> is suitable for use in hashing algorithms and data structures like a hash table.
	/// </summary>
	/// <returns>A hash code for the current <see cref="UniWebViewEdgeInsets"/>.</returns>
	public override int GetHashCode() {
		// Equal insets always get equal hashes, but the sum ignores which side holds a value, so
		// (1,0,0,0) and (0,1,0,0) share a hash.
		return (top + left + bottom + right).GetHashCode();
	}
	
	/// <summary>
	/// Determines whether the specified <see cref="object"/> is equal to the current <see cref="UniWebViewEdgeInsets"/>.
	/// </summary>
	/// <param name="obj">The <see cref="object"/> to compare with the current <see cref="UniWebViewEdgeInsets"/>.</param>
	/// <returns><c>true</c> if the specified <see cref="object"/> is equal to the current
	/// <see cref="UniWebViewEdgeInsets"/>; otherwise, <c>false</c>.</returns>
	public override bool Equals(object obj) {
		// Subclass instances never equal a base instance, even with the same four values.
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		
		UniWebViewEdgeInsets tar = (UniWebViewEdgeInsets)obj;
		return top == tar.top && left == tar.left && bottom == tar.bottom && right == tar.right;
	}
	
	/// <summary>
	/// Determines whether two <see cref="UniWebViewEdgeInsets"/> have same value.
	/// </summary>
	/// <param name="inset1">The first inset.</param>
	/// <param name="inset2">The second inset.</param>
	/// <returns><c>true</c> of <paramref name="inset1"/> and <paramref name="inset2"/> had same value of same
	/// insets.</returns>
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// Two nulls are equal; a null and an instance are not.
		return object.ReferenceEquals(inset1, null) ? object.ReferenceEquals(inset2, null) : inset1.Equals(inset2);
	}
	
	/// <summary>
	/// Determines whether two <see cref="UniWebViewEdgeInsets"/> have different insets.
	/// </summary>
	/// <param name="inset1">The first inset.</param>
	/// <param name="inset2">The second inset.</param>
	/// <returns><c>true</c> of <paramref name="inset1"/> and <paramref name="inset2"/> have different values.</returns>
	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		// This has the same null behaviour as ==.
		return !(inset1 == inset2);
	}
	
}
