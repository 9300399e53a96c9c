/*
 * Sets the colour of a UI graphic from a hex string or a Color, doing nothing when the string is
 * empty or the graphic is null.
 */
using UnityEngine;

using System.Globalization;

public class ColorUtils
{
	public static void UpdateColor( UnityEngine.UI.Graphic graphic, string hex )
	{
		UpdateColor( graphic, hex, 1 );
	}

	public static void UpdateColor( UnityEngine.UI.Graphic graphic, string hex, float alpha )
	{
		if( string.IsNullOrEmpty( hex ) )
		{
			return;
		}

		// For example, "FF8000" gives r=255, g=128, b=0, which becomes the colour (1, 0.502, 0)
		// with the given alpha.
		int HexToInt = int.Parse( hex, NumberStyles.HexNumber );
		
		int r = ( HexToInt & 0xFF0000 ) >> 16;
		int g = ( HexToInt & 0x00FF00 ) >> 8;
		int b = ( HexToInt & 0x0000FF );

		UpdateColor( graphic, new Color( r/255.0f, g/255.0f, b/255.0f, alpha ) );
	}

	public static void UpdateColor( UnityEngine.UI.Graphic graphic, Color color )
	{
		if( graphic == null )
		{
			return;
		}

		graphic.color = color;
	}
}
