/*
 * Background view whose motif overlay fades in or out depending on which screen has just been
 * built. OnViewBuilt takes the built view from the event payload and switches on its prefab name.
 * PFBadges, PFProfil, PFBadgeDetails, PFRanking and PFRule fade the motif in, and PFSplash and
 * PFMap fade it out. Any other name leaves it as it is, and each fade lasts one second through
 * DOTween.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Branono;
using strange.extensions.dispatcher.eventdispatcher.api;
using DG.Tweening;

namespace SocialReward
{
    public class BackgroundView : BasicView
    {
        #region Enums
        public enum SignalEnum
        {
            CLICK_LOGIN,
            CLICK_LOGOUT,
            CLICK_PLAY,
        }
        #endregion

        #region Constants
        public const string PREFAB_NAME = "PFBackground";
        public const int DIRECTION_INDEX = -1;
        public const bool AUTO_CREATE = true;
        #endregion

        #region Public Properties
        public Image ImageFond;
        public Image ImageMotif;

        public Color ColorBlue;
        public Color ColorGray;
        #endregion

        #region Private Properties
        private Color _Color;
        #endregion

        #region Constructor
        public BackgroundView() { }
        #endregion

        #region Public Functions

        public override void Register()
        {
            base.Register();
        }

        public override void Remove()
        {
            base.Remove();
        }
        #endregion

        #region Private Functions

        public void OnViewBuilt(IEvent evt)
        {
            // The payload must be a BasicView; anything else becomes null here and the PrefabName
            // access below throws.
            IBasicView view = evt.data as BasicView;

            switch (view.PrefabName)
            {
                case "PFBadges":
                case "PFProfil":
                case "PFBadgeDetails":
                case "PFRanking":
                case "PFRule":
                    // The exact alpha checks start a fade only when the motif rests fully at the
                    // opposite end; while a fade is running the alpha lies between 0 and 1 and no
                    // new fade is queued.
                    if (ImageMotif.color.a == 0)
                        _UpdateImageFond(true);
                    break;

                case "PFSplash":
                case "PFMap":
                    if (ImageMotif.color.a == 1)
                        _UpdateImageFond(false);
                    break;
            }                             
        }

        private void _UpdateImageFond(bool isDisplay)
        {
            if(isDisplay)
                this.ImageMotif.DOFade(1, 1f);
            else
                this.ImageMotif.DOFade(0, 1f);
        }

        #endregion

    }
}
