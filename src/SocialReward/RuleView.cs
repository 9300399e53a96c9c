/*
 * Shows the rules text for the device's platform and sizes its container to fit that text.
 * Register sets the text before measuring it. The listener methods only toggle _IsListeners,
 * because this view attaches no handlers.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using Branono;

namespace SocialReward {	
	public class RuleView :  BasicView {
		
		// Const ==============================================================================================
		public const string PREFAB_NAME  = "PFRule";
		public const int DIRECTION_INDEX = 21;
		public const bool AUTO_CREATE    = true;
		
		// Component =================================================================================================
		public RectTransform Contener;
		public Text TextRule;
		
		
		// Attributes ================================================================================================
		
		private bool _IsListeners = false;

		
		
		 //============================================================================================================
		// Methods
		//============================================================================================================
		public RuleView () {
		}
		
		
		
		public override void Register () {
			
			// Uses RULE_IOS when OperatingSystem is "ios" and RULE_ANDROID for any other value.
			TextRule.text = ServiceLocator.Instance.Localization.Get(ServiceLocator.Instance.DeviceInfos.OperatingSystem == "ios" ? "RULE_IOS" : "RULE_ANDROID" );
			
			// preferredHeight reflects the text assigned just above, so this must come after it;
			// the container width is kept.
			Contener.sizeDelta = new Vector2(Contener.sizeDelta.x, TextRule.preferredHeight);
			
			_AddListeners();
			
			base.Register();

		}
		
		
		public override void Remove () {
			_RemoveListeners();

			base.Remove();
		}
		
		
		//============================================================================================================
		// Click
		//============================================================================================================
		private void _AddListeners () {
			// No handlers are attached; only the flag changes.
			if (_IsListeners)
                return;
			
			
			_IsListeners = true;
		}
		
		private void _RemoveListeners () {
			if (!_IsListeners)
				return ;
			
			
			_IsListeners = false;
		}
		
		
	
	}
}
