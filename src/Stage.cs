/// <summary>
/// Stage size of 640 by 960 and a footer height of 50, held as mutable static floats.
/// </summary>
public class Stage
{
	public Stage() {}
	
	public static float WIDTH = 640f;
	public static float HEIGHT = 960f;
	
	public static float FOOTER_HEIGHT = 50f;
}
