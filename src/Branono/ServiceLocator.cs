/*
 * Holds one shared registry of the app's services, created on first access with double-checked
 * locking.
 */
using UnityEngine;
using Branono.Services;
using Branono.Views;

namespace Branono {
	public class ServiceLocator {
		private ServiceLocator() {}
		
		private static readonly object _mutex = new object();
		private static volatile ServiceLocator _instance = null;
		
		public static ServiceLocator Instance {
			get {
				// The unlocked check skips the lock once the instance exists; volatile makes a
				// published instance visible to other threads.
				if (_instance == null) {
					lock (_mutex) {
						if (_instance == null) {
							_instance = new ServiceLocator();
						}
					}
				}
				return _instance;
			}
		}
		
		/// <summary>
		/// Every service starts null and stays so until assigned.
		/// </summary>
		public DeviceInfos DeviceInfos { get; set; }
		public LocalizationService Localization { get; set; }
		public IFacebookAdapter Facebook { get; set; }
		public RemoteService Remote { get; set; }
		public INativeUI NativeUI { get; set; }
		public CoroutineHelper CoroutineHelper { get; set; }
		public INotificationService Notification { get; set; }
		public GoogleAnalytics GoogleAnalytics { get; set; }
	}
}
