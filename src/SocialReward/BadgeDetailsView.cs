/*
 * Badge detail screen. Refresh takes a BadgeDetailsViewData and reports a locked or unlocked page
 * view to analytics. It then shows the badge picture, the info text and, when there is any, the
 * social text. The picture comes from Resources under Sprites/Badges, using the badge's Image name
 * with a -locked suffix for locked badges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Branono;
using SocialReward;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace SocialReward
{
    public class BadgeDetailsView : BasicView
    {
        #region Constants

        public const string PREFAB_NAME = "PFBadgeDetails";
        public const int DIRECTION_INDEX = 11;
        public const bool AUTO_CREATE = true;

        #endregion

        #region Public Properties

        public Text TextInfos;
        public Text TextSocial;
        public Image ImageBadgePicto;

        #endregion

        #region Private Properties

        private BadgeDetailsViewData _DataView;
        /// <summary>
        /// Guards _AddListeners and _RemoveListeners so that each one changes state only once
        /// between calls to the other.
        /// </summary>
        private bool _IsListeners = false;

        #endregion

        #region Constructor

        public BadgeDetailsView() { }

        #endregion

        #region Public Functions

        public override void Register()
        {
            base.Register();
        }

        public override void Remove()
        {
            this._RemoveListeners();
            base.Remove();
        }

        public override void Refresh(object data, bool cache = false)
        {
            base.Refresh(data, cache);

            // A payload that is not a BadgeDetailsViewData becomes null, and the Badge access
            // below throws.
            this._DataView = data as BadgeDetailsViewData;

            // The two branches make the same Tag Manager call and differ only in the virtual page
            // URL constant. That constant is passed on its own and also ends the path built from
            // the first and second site type levels, family, target, owner and "/mobile".
            if (this._DataView.Badge.IsLocked)
            {
                ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(GoogleTagManager.BRAND,
                                                                   GoogleTagManager.VIRTUALPAGEURL_BADGELOCKED,
                                                                   GoogleTagManager.EVENT,
                                                                   (GoogleTagManager.SITETYPELEVEL1 + "/" + GoogleTagManager.SITETYPELEVEL2 + "/" + GoogleTagManager.SITEFAMILY + "/" + GoogleTagManager.SITETARGET + "/" + GoogleTagManager.SITEOWNER + "/mobile" + GoogleTagManager.VIRTUALPAGEURL_BADGELOCKED),
                                                                   GoogleTagManager.SITETYPELEVEL1,
                                                                   GoogleTagManager.SITETYPELEVEL2,
                                                                   GoogleTagManager.SITEOWNER,
                                                                   GoogleTagManager.SITETARGET,
                                                                   GoogleTagManager.SITEFAMILY,
                                                                   "");
            }
            else
            {
                ServiceLocator.Instance.GoogleAnalytics.SendGoogleTagManager(GoogleTagManager.BRAND,
                                                                   GoogleTagManager.VIRTUALPAGEURL_BADGEUNLOCKED,
                                                                   GoogleTagManager.EVENT,
                                                                   (GoogleTagManager.SITETYPELEVEL1 + "/" + GoogleTagManager.SITETYPELEVEL2 + "/" + GoogleTagManager.SITEFAMILY + "/" + GoogleTagManager.SITETARGET + "/" + GoogleTagManager.SITEOWNER + "/mobile" + GoogleTagManager.VIRTUALPAGEURL_BADGEUNLOCKED),
                                                                   GoogleTagManager.SITETYPELEVEL1,
                                                                   GoogleTagManager.SITETYPELEVEL2,
                                                                   GoogleTagManager.SITEOWNER,
                                                                   GoogleTagManager.SITETARGET,
                                                                   GoogleTagManager.SITEFAMILY,
                                                                   "");
            }

            // For example, Image "star" on a locked badge loads Sprites/Badges/star-locked.
            // Resources.Load returns null when no such sprite exists, which leaves the image
            // without a sprite.
            ImageBadgePicto.sprite = Resources.Load<Sprite>("Sprites/Badges/" + this._DataView.Badge.Image + (this._DataView.Badge.IsLocked ? "-locked" : string.Empty));
            // SetNativeSize resizes the Image to the sprite's pixel size, so it has to come after
            // the sprite is assigned.
            ImageBadgePicto.SetNativeSize();
            ImageBadgePicto.enabled = true;

            TextInfos.text = this._DataView.Badge.Infos;
            TextInfos.enabled = true;

            TextSocial.text = this._DataView.Badge.Social;
            // The info text is always shown, even when empty, while the social line is hidden when
            // the badge has no social text.
            TextSocial.enabled = !string.IsNullOrEmpty(this._DataView.Badge.Social);

            // This runs on every Refresh; the flag makes repeat calls do nothing until Remove
            // resets it.
            this._AddListeners();
        }

        #endregion

        #region Private Functions

        private void _AddListeners()
        {
            if (this._IsListeners) return;
            this._IsListeners = true;
        }

        private void _RemoveListeners()
        {
            if (!this._IsListeners) return;
            this._IsListeners = false;
        }

        #endregion
    }
}
