/*
 * Builds one persistent root GameObject with a child per library service, attaches a service
 * component to the children and records each component in ServiceLocator.Instance so other code
 * can reach it. Init must run before _CreateChild, because children are parented to the root's
 * transform. The static flag makes Init return early once a previous call has finished.
 */
using UnityEngine;


namespace Branono
{
	public class BranonoLibraryUnity
	{
        private const string VERSION_NUMBER = "0.1.6.1";
        /// <summary>
        /// Set only after every component is attached; if Init throws partway, a later call starts
        /// over and builds a new root.
        /// </summary>
        private static bool isInitialized = false;

        public static GameObject BranonoLibrary { get; private set; }
        public static GameObject DeviceInfos { get; private set; }
        public static GameObject Localization { get; private set; }
        public static GameObject Facebook { get; private set; }

        public static GameObject NativeUI { get; private set; }
        public static GameObject CoroutineHelper { get; private set; }
        public static GameObject Notification { get; private set; }

        public static void Init() {
	        if (isInitialized) {
                return;
            }

            BranonoLibrary = new GameObject();
			BranonoLibrary.name = "BranonoLibrary";
			// Keeps the root, and with it every child parented under it, alive across scene loads.
			GameObject.DontDestroyOnLoad( BranonoLibrary );

            DeviceInfos = _CreateChild( "BranonoLibrary_DeviceInfos" );
            Localization = _CreateChild( "BranonoLibrary_Localizations" );
            Facebook = _CreateChild( "BranonoLibrary_Facebook" );

            NativeUI = _CreateChild( "BranonoLibrary_NativeUI" );
            CoroutineHelper = _CreateChild( "BranonoLibrary_CoroutineHelper" );
            Notification = _CreateChild( "BranonoLibrary_Notification" );

            // Children exist before any component is added; each AddComponent runs that
            // component's Awake at once, so DeviceInfos collects its values here.
            ServiceLocator.Instance.DeviceInfos = DeviceInfos.AddComponent<DeviceInfos>();
            ServiceLocator.Instance.Localization = DeviceInfos.AddComponent<LocalizationService>();
            ServiceLocator.Instance.Facebook = Facebook.AddComponent<Services.FacebookService>();

            ServiceLocator.Instance.NativeUI = NativeUI.AddComponent<NativeUIFactory>();
            ServiceLocator.Instance.CoroutineHelper = CoroutineHelper.AddComponent<CoroutineHelper>();
            ServiceLocator.Instance.Notification = Notification.AddComponent<Branono.Notification>();

            isInitialized = true;
        }

        /// <summary>
        /// Requires Init to have created BranonoLibrary first; called earlier it throws on the
        /// null root.
        /// </summary>
        public static GameObject _CreateChild(string name) {
			var child = new GameObject( name );
			child.transform.SetParent( BranonoLibrary.transform );
			return child;
		}
    }

}
