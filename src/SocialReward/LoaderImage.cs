using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

namespace SocialReward
{
	/// <summary>
	/// An image loaded from the network, shown by the Image on the same object.
	/// </summary>
	public class LoaderImage : MonoBehaviour
	{
		private string _Id;

		/// <summary>
		/// Loads the Facebook profile picture of this id. Only the last picture asked for is
		/// shown; round asks for the round mask, which this build does not draw.
		/// </summary>
		public void LoadFacebook(string id, int width, int height, bool round = false)
		{
			if(string.IsNullOrEmpty(id) || id == _Id)
			{
				return;
			}
			_Id = id;

			FB.API("/" + id + "/picture?type=square&width=" + width + "&height=" + height, HttpMethod.GET, (IGraphResult result) =>
			{
				if(this == null || _Id != id)
				{
					return;
				}
				if(!string.IsNullOrEmpty(result.Error) || result.Texture == null)
				{
					Logger.LogWarning("LoaderImage.LoadFacebook(" + id + ") -> " + result.Error);
					_Id = null;
					return;
				}
				Image image = GetComponent<Image>();
				if(image == null)
				{
					image = gameObject.AddComponent<Image>();
				}
				Sprite sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(.5f, .5f));
				sprite.name = "facebook/" + id;
				image.sprite = sprite;
			});
		}

		/// <summary>
		/// Removes the picture.
		/// </summary>
		public void Clear()
		{
			_Id = null;
			Image image = GetComponent<Image>();
			if(image != null)
			{
				image.sprite = null;
			}
		}
	}
}
