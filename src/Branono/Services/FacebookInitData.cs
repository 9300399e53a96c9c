/*
 * Wraps the delegate invoked when Facebook initialization completes; the parameterless constructor
 * leaves it null.
 */
using Facebook.Unity;

namespace Branono.Services
{
    public class FacebookInitData : IFacebookData
    {
        protected InitDelegate onInitComplete;

        public FacebookInitData() {
        }

        public FacebookInitData(InitDelegate initComplete)
        {
            OnInitComplete = initComplete;
        }

        public InitDelegate OnInitComplete
        {
            get { return onInitComplete; }
            set { onInitComplete = value; }
        }
    }
}
