/*
 * Holds the delegate to run after logout, set only through the constructor.
 */
namespace Branono.Services
{
    public class FacebookLogoutData : IFacebookData
    {
        public FacebookLogoutData(LogoutDelegate callback) {
            Callback = callback;
        }

        public LogoutDelegate Callback { get; private set; }
    }
}
