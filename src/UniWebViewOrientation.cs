/// <summary>
/// Lists the two web view orientations, Portrait and LandScape, with int values 0 and 1.
/// </summary>
public enum UniWebViewOrientation: int{ Portrait, LandScape };
