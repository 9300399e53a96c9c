/*
 * Base view that keeps the prefab name, the build data given in PreRegister and the latest view
 * data with its cache flag. Build stores new data and refreshes at once if the view is already
 * registered, otherwise it sets _NeedRefresh. DispatchWithDelay sends an event after a wait.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace SocialReward
{
	public partial class BasicView : EventView, IBasicView
	{
		public string PrefabName { get; set; }
		public BuildViewData DataBuildView { get { return _DataBuildView; } }
		public object ViewData { get { return _ViewData; } }

		private bool _Registered;
		private bool _NeedRefresh;
		private BuildViewData _DataBuildView;
		private object _ViewData;
		private bool _Cache;
		private RectTransform _Stage;

		public virtual void PreRegister(BuildViewData buildViewData)
		{
			_DataBuildView = buildViewData;
			_Stage = gameObject.GetComponent<RectTransform>();
		}
		public virtual void Remove()
		{
		}
		public virtual void Refresh(object data, bool cache = false)
		{
			_ViewData = data;
			_Cache = cache;
		}
		public void Build(object data, bool cache)
		{
			_ViewData = data;
			_Cache = cache;
			if(_Registered)
			{
				_Refresh();
			}
			else
			{
				_NeedRefresh = true;
			}
		}
		public virtual void ShowComplete()
		{
			
		}
		public virtual void HideComplete()
		{

		}
		public void DispatchWithDelay(float delay, object eventType)
		{
			StartCoroutine(_DispatchWithDelay(delay, eventType, null));
		}
		public void DispatchWithDelay(float delay, object eventType, object data)
		{
			StartCoroutine(_DispatchWithDelay(delay, eventType, data));
		}
		/// <summary>
		/// After delay seconds, dispatches with data only when data is non-null; a null payload
		/// sends the bare event.
		/// </summary>
		public IEnumerator _DispatchWithDelay(float delay, object eventType, object data)
		{
			yield return new WaitForSeconds(delay);
			if(data == null)
			{
				dispatcher.Dispatch(eventType);
			}
			else
			{
				dispatcher.Dispatch(eventType, data);
			}
		}
		private void _OnCompleteFadeIn()
		{
			ShowComplete();
		}
		private void _OnCompleteFadeOut(bool autoDestruct)
		{
			HideComplete();
			if(autoDestruct)
			{
				// With autoDestruct the game object is destroyed immediately, after HideComplete.
				DestroyImmediate(gameObject);
			}
		}
		private void _Refresh()
		{
			// Skips the refresh when the object is destroyed or has been renamed "delete".
			if(gameObject != null && gameObject.name != "delete")
			{
				Refresh(_ViewData, _Cache);
			}
		}
	}
}
