/*
 * Holds the requested login permissions and the delegate that receives the login result. Scope is
 * one comma-separated string: the mobile adapter splits it on commas, and the web adapter passes
 * it unchanged.
 */
using Facebook.Unity;

namespace Branono.Services
{
    public class FacebookLoginData : IFacebookData
    {
        protected string scope;
        protected FacebookDelegate<ILoginResult> callback;

        public FacebookLoginData() {
        }

        public FacebookLoginData(string scope, FacebookDelegate<ILoginResult> callback)
        {
            Scope = scope;
            Callback = callback;
        }

        public string Scope
        {
            get { return scope; }
            set { scope = value; }
        }

        public FacebookDelegate<ILoginResult> Callback {
            get { return callback; }
            set { callback = value; }
        }
    }
}
