namespace Branono.Services
{
	/// <summary>
	/// Facebook operations shared by the service component and its platform adapters.
	/// </summary>
	public interface IFacebookAdapter
	{
		void Init(FacebookInitData data);

		void Login(FacebookLoginData data);

		void Logout(FacebookLogoutData data);

		void Api(FacebookApiData data);

		void AppRequest(FacebookAppRequestData data);

		string UserId { get; set; }

		string AccessToken { get; set; }

		bool IsLoggedIn { get; set; }

		bool IsInitialized { get; set; }
	}
}
