/*
 * Starts the application: it restores the stored mute setting, shows the background view, and
 * waits for the Facebook SDK to be initialized before showing the splash view. The command stays
 * retained until _onFacebookInitialized releases it.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using Parse;
using SocialReward;

public class StartUpCommand : EventCommand
{
    [Inject]
    public Branono.Services.IFacebookAdapter facebook { get; set; }

    public StartUpCommand()
    {
    }

    public override void Execute()
    {
		Retain();
        // Mute / Unmute AudioEngine
        string soundsEnable = LocalSecurity.GetString("sounds_enable");
        // Without a stored value, the audio engine keeps its current mute state.
        if(!string.IsNullOrEmpty(soundsEnable))
        {
            AudioEngine.Instance.Mute = soundsEnable != "1";
        }

		dispatcher.Dispatch(BuildViewEvent.BACKGROUND, BuildViewData.Create(TweenDirection.NONE));

        // An already initialized SDK skips Init, and the splash is shown immediately.
        if(Facebook.Unity.FB.IsInitialized)
        {
            _onFacebookInitialized();
        }
        else
        {
            facebook.Init(new Branono.Services.FacebookInitData(_onFacebookInitialized));
        }
    }

    private void _onFacebookInitialized()
    {
        // Called either directly or as the Init callback; in both cases this ends the retention
        // begun in Execute.
        Release();
        dispatcher.Dispatch(BuildViewEvent.SPLASH, BuildViewData.Create(TweenDirection.NONE));
    }
}
