using strange.extensions.mediation.impl;

namespace SocialReward
{
	/// <summary>
	/// The overlay only needs registering; it is not a screen, so it announces nothing.
	/// </summary>
	public class ProtectMediator : EventMediator
	{
		[Inject]
		public ProtectView view { get; set; }

		public override void OnRegister()
		{
			view.Register();
		}
	}
}
