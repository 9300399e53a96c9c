/*
 * Exposes the current screen height and width in pixels, read from Screen on every access.
 */
using UnityEngine;

public class UniWebViewHelper {
	public static int screenHeight{
		get{ 
			return Screen.height;
		}
	}
	
	public static int screenWidth{
		get{ 
			return Screen.width;
		}
	}
}
