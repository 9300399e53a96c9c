using System.Globalization;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// App settings read once from Resources/Config.json: remote and analytics addresses, bundle id
/// and brand colour (six hex digits, no leading #).
/// </summary>
public class Config
{
	private static Config _INSTANCE;

	public static Config Instance
	{
		get
		{
			if (_INSTANCE == null)
			{
				_INSTANCE = new Config();
			}
			return _INSTANCE;
		}
	}

	// ---

	public string RemoteUrl { get; private set; }

	public string AnalyticsUrl { get; private set; }

	public string BundleId { get; private set; }

	public string ColorHEX { get; private set; }

	public Color Color { get; private set; }

	// ---

	/// <summary>
	/// A missing or unreadable file logs an error and leaves every text empty and the colour white.
	/// </summary>
	private Config()
	{
		RemoteUrl = string.Empty;
		AnalyticsUrl = string.Empty;
		BundleId = string.Empty;
		ColorHEX = string.Empty;
		Color = Color.white;

		TextAsset asset = Resources.Load<TextAsset>("Config");
		JSONObject json = asset != null ? JSONObject.Parse(asset.text) : null;
		if (json == null)
		{
			Debug.LogError("Config -> Resources/Config.json is missing or invalid.");
			return;
		}

		RemoteUrl = json.GetString("RemoteUrl");
		AnalyticsUrl = json.GetString("AnalyticsUrl");
		BundleId = json.GetString("BundleId");
		ColorHEX = json.GetString("ColorHEX");

		int hex;
		if (!string.IsNullOrEmpty(ColorHEX) && int.TryParse(ColorHEX, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out hex))
		{
			Color = new Color(((hex & 0xFF0000) >> 16) / 255.0f, ((hex & 0x00FF00) >> 8) / 255.0f, (hex & 0x0000FF) / 255.0f, 1);
		}
	}
}
