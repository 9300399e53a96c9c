/*
 * Gathers device, screen and operating-system details into read-only properties when Unity calls
 * Awake, setting defaults first and per-platform values after. Android and iPhone builds take the
 * version from the OS string with a regular expression, desktop builds set only the OS name, and
 * web players and every unlisted platform are marked online over WiFi. CheckConnectionStatus and
 * CheckInstallReferrer do nothing here and IsAppInstalled returns false; all three are virtual for
 * subclasses, and EnableDebugMode only sets a flag for them.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Collects device and platform details once in Awake; subclasses override the check
	/// methods.
	/// </summary>
	public class DeviceInfosBase : MonoBehaviour
	{
		public const string OS_ANDROID = "android";
        public const string OS_IOS = "ios";
        public const string OS_WINDOWS = "windows";
        public const string OS_MAC = "mac";
        public const string OS_LINUX = "linux";
        public const string OS_WEB = "web";
        public const string OS_OTHER = "other";

        public enum ConnectionType {
            NONE = 0,
            WIFI,
            WWAN,
            UNKNOWN
        }

		/// <summary>
		/// Matches "OS", a space and a dotted number such as "OS 4.4.2"; Awake keeps the part after
		/// the space.
		/// </summary>
		protected const string ANDROID_VERSION_REGEXP = "OS \\d+(\\.\\d+)*";
        protected const string IOS_VERSION_REGEXP = "OS \\d+(\\.\\d+)*";
        /// <summary>
        /// Set by EnableDebugMode and never cleared; nothing in this class reads it.
        /// </summary>
        protected bool _debug;

        public string UserAgent { get; protected set; }
        public string Locale { get; protected set; }
        public string OperatingSystemFull { get; protected set; }
        public string OperatingSystem { get; protected set; }
        public string OperatingSystemVersion { get; protected set; }
        public string DeviceID { get; protected set; }
        public string DeviceModel { get; protected set; }
        public string DeviceResolution { get; protected set; }
        public ConnectionType DeviceConnectionType { get; protected set; }
        public bool CanReachBranono { get; protected set; }
        public bool CanReachFacebook { get; protected set; }
        public bool CanReachGoogle { get; protected set; }
        public bool IsDeviceJailbroken { get; protected set; }

        /// <summary>
        /// Unity API calls are made here, not in a constructor, where Unity does not allow them.
        /// </summary>
        protected virtual void Awake()
        {
            // These defaults stand until a platform case below or a subclass replaces them;
            // reachability starts false and the connection type UNKNOWN.
            UserAgent = "unkkown";
            Locale = "en_US";
            DeviceID = SystemInfo.deviceUniqueIdentifier;
            DeviceModel = SystemInfo.deviceModel;
            // Uses the display's current resolution, so 1920 by 1080 gives "1920x1080".
            DeviceResolution = Screen.currentResolution.width + "x" + Screen.currentResolution.height;
            DeviceConnectionType = ConnectionType.UNKNOWN;
            CanReachBranono = false;
            CanReachFacebook = false;
            CanReachGoogle = false;
            IsDeviceJailbroken = false;
            OperatingSystemFull = SystemInfo.operatingSystem;
            OperatingSystemVersion = "unknown";

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    OperatingSystem = OS_ANDROID;

                    Match match = Regex.Match(OperatingSystemFull, ANDROID_VERSION_REGEXP);
                    // For "Android OS 4.4.2 / API-19" the match is "OS 4.4.2" and element 1 after
                    // splitting on spaces is "4.4.2"; this assumes a match exists, since an empty
                    // Value has no element 1.
                    OperatingSystemVersion = match.Value.Split(' ')[1];

                    break;

                case RuntimePlatform.IPhonePlayer:
                    OperatingSystem = OS_IOS;

                    // An iOS string such as "iPhone OS 8.1" yields "8.1" the same way.
                    match = Regex.Match(OperatingSystemFull, IOS_VERSION_REGEXP);
                    OperatingSystemVersion = match.Value.Split(' ')[1];

                    break;

                case RuntimePlatform.WindowsPlayer:
                    OperatingSystem = OS_WINDOWS;

                    break;

                case RuntimePlatform.OSXPlayer:
                    OperatingSystem = OS_MAC;

                    break;

                case RuntimePlatform.LinuxPlayer:
                    OperatingSystem = OS_LINUX;

                    break;

                // Web players are taken to be online: WiFi connection and every reachability flag
                // true, with no check made.
                case RuntimePlatform.OSXWebPlayer:
                case RuntimePlatform.WindowsWebPlayer:
                    OperatingSystem = OS_WEB;
                    DeviceConnectionType = ConnectionType.WIFI;
                    CanReachBranono = true;
                    CanReachFacebook = true;
                    CanReachGoogle = true;

                    break;

                // Any unlisted platform, the editor included, gets OS_OTHER and the same online
                // values as web players.
                default:
                    DeviceConnectionType = ConnectionType.WIFI;
                    CanReachBranono = true;
                    CanReachFacebook = true;
                    CanReachGoogle = true;

                    OperatingSystem = OS_OTHER;

                    break;
            }
        }

        public void EnableDebugMode()
        {
            _debug = true;
        }

        public virtual void CheckConnectionStatus()
        {
        }

        public virtual void CheckInstallReferrer()
        {
        }

        /// <summary>
        /// The base answer is false for any name; subclasses override it.
        /// </summary>
        public virtual bool IsAppInstalled(String packakeName)
        {
            return false;
        }
    }
}
