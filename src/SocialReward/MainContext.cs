/*
 * Wires the application's StrangeIoC context. Build-view, remove-view, API, native UI,
 * notification and Facebook events are mapped to commands, which are created for each dispatch of
 * their event. The four models are injected as shared singletons, and the service-locator services
 * are injected as existing instances. Each view is paired with its mediator through the IBasicView
 * abstraction, and StartUpCommand is bound to the context's start event.
 */
using strange.extensions.context.impl;
using UnityEngine;

namespace SocialReward
{
    public class MainContext : MVCSContext
	{
        public MainContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            // The PROTECT view that ApiCommand shows during calls and removes through
            // RemoveViewEvent.REMOVE with the "PFProtect" name is mapped here.
            commandBinder.Bind(BuildViewEvent.BACK).To<BuildViewCommand>();
            commandBinder.Bind(BuildViewEvent.PROTECT).To<BuildViewProtectCommand>();
            commandBinder.Bind(BuildViewEvent.BACKGROUND).To<BuildViewBackgroundCommand>();
            commandBinder.Bind(BuildViewEvent.SPLASH).To<BuildViewSplashCommand>();
            commandBinder.Bind(BuildViewEvent.BADGES).To<BuildViewBadgesCommand>();
			commandBinder.Bind(BuildViewEvent.BADGE_DETAILS).To<BuildViewBadgeDetailsCommand>();
            commandBinder.Bind(BuildViewEvent.FOOTER).To<BuildViewFooterCommand>();
            commandBinder.Bind(BuildViewEvent.HEADER).To<BuildViewHeaderCommand>();
            commandBinder.Bind(BuildViewEvent.MAP).To<BuildViewMapCommand>();
            commandBinder.Bind(BuildViewEvent.OPERATION).To<BuildViewOperationCommand>();
            commandBinder.Bind(BuildViewEvent.PROFIL).To<BuildViewProfilCommand>();
            commandBinder.Bind(BuildViewEvent.RANKING).To<BuildViewRankingCommand>();
            commandBinder.Bind(BuildViewEvent.RULE).To<BuildViewRuleCommand>();

            commandBinder.Bind(RemoveViewEvent.REMOVE).To<RemoveViewCommand>();

            // These three do not call the API directly; they coordinate the API commands below
            // through their events.
            commandBinder.Bind(ApiEvent.LOGIN).To<LoginCommand>();
            commandBinder.Bind(ApiEvent.GET_PROFIL).To<GetProfilCommand>();
            commandBinder.Bind(ApiEvent.GET_RANKING).To<GetRankingCommand>();

            // Each of these derives from ApiCommand and performs one remote method call.
            commandBinder.Bind(ApiEvent.GET_USER).To<GetUserCommand>();
            commandBinder.Bind(ApiEvent.GET_OPERATIONS).To<GetOperationsCommand>();
            commandBinder.Bind(ApiEvent.GET_BADGES).To<GetBadgesCommand>();
			commandBinder.Bind(ApiEvent.GET_BADGE_DETAILS).To<GetBadgeDetailsCommand>();
            commandBinder.Bind(ApiEvent.SET_USER).To<SetUserCommand>();
            commandBinder.Bind(ApiEvent.GET_RANK).To<GetRankCommand>();
            commandBinder.Bind(ApiEvent.GET_MY_RANK).To<GetMyRankCommand>();
            commandBinder.Bind(ApiEvent.START_OPERATION).To<StartOperationCommand>();
            commandBinder.Bind(ApiEvent.ON_EXECUTE_DEEPLINK).To<DeepLinkingCommand>();

            // Singletons let a model filled by one command, such as UserModel by GetUserCommand,
            // be read by the others.
            injectionBinder.Bind<UserModel>().ToSingleton();
            injectionBinder.Bind<BadgesModel>().ToSingleton();
            injectionBinder.Bind<RankingModel>().ToSingleton();
			injectionBinder.Bind<OperationsModel>().ToSingleton();

            //NATIVE UI
            injectionBinder.Bind<Branono.Views.INativeUI>().To(Branono.ServiceLocator.Instance.NativeUI);
            commandBinder.Bind(NativeUIEvent.SHOW).To<ShowNativeUICommand>();
            commandBinder.Bind(NativeUIEvent.HIDE_SPINNER).To<HideNativeUISpinnerCommand>();

            //NOTIFICATIONS
			injectionBinder.Bind<Branono.INotificationService>().To(Branono.ServiceLocator.Instance.Notification);
            commandBinder.Bind(NotificationEvent.ADD_LOCAL_NOTIFICATIONS).To<AddLocalNotificationsCommand>();
            commandBinder.Bind(NotificationEvent.REMOVE_LOCAL_NOTIFICATIONS).To<RemoveLocalNotificationsCommand>();

            //FACEBOOK
            injectionBinder.Bind<Branono.Services.IFacebookAdapter>().To(Branono.ServiceLocator.Instance.Facebook);
            commandBinder.Bind(FacebookEvent.LOGIN).To<FBLoginCommand>();
            commandBinder.Bind(FacebookEvent.LOGOUT).To<FBLogoutCommand>();

            //REMOTE
            injectionBinder.Bind<Branono.RemoteService>().To(Branono.ServiceLocator.Instance.Remote);

            // Each concrete view gets its own mediator, all exposed through the shared IBasicView
            // abstraction.
            mediationBinder.Bind<ProtectView>().ToAbstraction<IBasicView>().To<ProtectMediator>();
            mediationBinder.Bind<BackgroundView>().ToAbstraction<IBasicView>().To<BackgroundMediator>();
            mediationBinder.Bind<SplashView>().ToAbstraction<IBasicView>().To<SplashMediator>();
            mediationBinder.Bind<ProfilView>().ToAbstraction<IBasicView>().To<ProfilMediator>();
			mediationBinder.Bind<BadgeDetailsView>().ToAbstraction<IBasicView>().To<BadgeDetailsMediator>();
            mediationBinder.Bind<BadgesView>().ToAbstraction<IBasicView>().To<BadgesMediator>();
            mediationBinder.Bind<FooterView>().ToAbstraction<IBasicView>().To<FooterMediator>();
            mediationBinder.Bind<HeaderView>().ToAbstraction<IBasicView>().To<HeaderMediator>();
            mediationBinder.Bind<MapView>().ToAbstraction<IBasicView>().To<MapMediator>();
            mediationBinder.Bind<OperationView>().ToAbstraction<IBasicView>().To<OperationMediator>();
            mediationBinder.Bind<RankingView>().ToAbstraction<IBasicView>().To<RankingMediator>();
            mediationBinder.Bind<RuleView>().ToAbstraction<IBasicView>().To<RuleMediator>();

            // Once removes the binding after its first firing, so start-up runs a single time.
            commandBinder.Bind(strange.extensions.context.api.ContextEvent.START).To<StartUpCommand>().Once();
        }
	}
}
