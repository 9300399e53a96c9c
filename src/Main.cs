using UnityEngine;
using strange.extensions.context.impl;
using Branono;
using SocialReward;

/// <summary>
/// Scene root: builds the layers, the sound sources, the push and library services, loads the
/// language catalogue and starts the MVCS context. Views are drawn layer by layer in the order
/// Background, Screen, Hud, Protect.
/// </summary>
public class Main : ContextView
{
	public RectTransform Background;
	public RectTransform Screen;
	public RectTransform Hud;
	public RectTransform Protect;

	/// <summary>
	/// Pending deep link, empty when there is none; DeepLinkingCommand clears it once handled.
	/// </summary>
	public static string DeepURL = string.Empty;


	// ---


	void Awake()
	{
		// Created in drawing order, so later layers are on top.
		Background = _CreateLayer("Background");
		Screen = _CreateLayer("Screen");
		Hud = _CreateLayer("Hud");
		Protect = _CreateLayer("Protect");

		_CreateAudioEngine();

		// Found by name in GetUserCommand.
		GameObject parse = new GameObject("ParseInitializeBehaviour");
		parse.AddComponent<ParsePushNotif>();

		BranonoLibraryUnity.Init();

		GameObject remote = new GameObject("RemoteService");
		ServiceLocator.Instance.Remote = remote.AddComponent<RemoteService>();
		ServiceLocator.Instance.GoogleAnalytics = new GoogleAnalytics();

		ServiceLocator.Instance.Localization.Load("Languages/" + ServiceLocator.Instance.Localization.LanguageFilename);

		// The context starts itself, which runs StartUpCommand.
		context = new MainContext(this);
	}


	/// <summary>
	/// Retried every frame until DeepLinkingCommand takes the link, which it does once a user
	/// exists and no API chain is running.
	/// </summary>
	void Update()
	{
		if (DeepURL != string.Empty && !ApiCommand.EXECUTED && context != null)
		{
			(context as MVCSContext).dispatcher.Dispatch(ApiEvent.ON_EXECUTE_DEEPLINK);
		}
	}


	// ---


	/// <summary>
	/// Message from the device when the app is opened through a link.
	/// </summary>
	public void OnDeepLink(string url)
	{
		DeepURL = url;
	}


	// ---


	private RectTransform _CreateLayer(string layerName)
	{
		GameObject layer = new GameObject(layerName);
		layer.transform.SetParent(transform);
		return layer.GetComponent<RectTransform>();
	}


	private void _CreateAudioEngine()
	{
		GameObject audio = new GameObject("AudioEngine");
		AudioEngine engine = audio.AddComponent<AudioEngine>();

		engine.AudioClick = _CreateAudioSource(audio, "AudioClick", "Sounds/Click");
		engine.AudioTransitionShow = _CreateAudioSource(audio, "AudioTransitionShow", "Sounds/TransitionShow");
		engine.AudioTransitionHide = _CreateAudioSource(audio, "AudioTransitionHide", "Sounds/TransitionHide");
		engine.AudioAlert = _CreateAudioSource(audio, "AudioAlert", "Sounds/Alert");
	}


	/// <summary>
	/// A missing clip leaves the source without a clip.
	/// </summary>
	private AudioSource _CreateAudioSource(GameObject parent, string sourceName, string clipPath)
	{
		GameObject child = new GameObject(sourceName);
		child.transform.SetParent(parent.transform);

		AudioSource source = child.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(clipPath);
		return source;
	}
}
