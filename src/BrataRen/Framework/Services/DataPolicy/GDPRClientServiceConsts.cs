/*
 * Constants for the privacy-consent client: supported languages, web view states, consent answers,
 * and the dialog options and controller contract used by the consent UI.
 */
using BrataRen.Framework.Context;
using System.Collections.Generic;

using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.Http;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Core;
using static BrataRen.Framework.Services.DataPolicy.GDPRClientServiceConsts;
using BrataRen.Framework.Services.DataPolicy.UI;

namespace BrataRen.Framework.Services.DataPolicy
{
    /// <summary>
    /// Members carry explicit numbers that do not follow declaration order (FR is 14, DE is 15).
    /// Stored or sent values therefore use these numbers, and reordering the members changes none
    /// of them.
    /// </summary>
    public enum SupportedLanguage
    {
        EN = 10,
        DE = 15,
        ES = 34,
        FR = 14,
        IT = 21,
        CH = 40,
        JP = 22,
        KR = 23,
        RU = 30
    }

    internal enum WebViewStatus
    {
        CLOSED,
        REQUESTED,
        NOT_LOADED,
        LOADED,
        LOCAL_LOAD
    }

    /// <summary>
    /// NO_RESPONSE is zero, so an unset ConsentStatus field reads as NO_RESPONSE.
    /// </summary>
    public enum ConsentStatus
    {
        NO_RESPONSE,
        ACCEPT,
        DENY
    }
}

namespace BrataRen.Framework.Services.DataPolicy.UI
{
    public enum DialogOptions
    {
        SHOW_WITH_ALLOW_DENY,
        EXISTING_PLAYER_FIRST_TIME_AFTER_WELLEZO,
        SKIP_CONSENT,
        CONFIRMATION_EMAIL,
        SHOW_ENTER_EMAIL_ERROR,
        CONSENT_STATUS,
        CONNECTION_ERROR
    }

    public interface IGDPRControllerAware
    {
        void SetGDPRDialogController(GDPRDialogController dialogController);
        GDPRDialogController GetGDPRDialogController();
        /// <summary>
        /// The options dictionary defaults to null; RequestShow and RequestHide both return a bool
        /// outcome.
        /// </summary>
        bool RequestShow(System.Collections.Generic.Dictionary<DialogOptions, object> options = null);
        bool RequestHide();
        GDPRDialogController.DialogType GetDialogType();
    }
}

namespace BrataRen.Framework.Services.DataPolicy
{
    public static class GDPRClientServiceConsts
    {
        /// <summary>
        /// Called when the player asks for their data to be deleted from the device.
        /// </summary>
        public delegate void DeleteDataFromDevice();
    }
}

namespace BrataRen.Framework.Services.DataPolicy.UI
{
    /// <summary>
    /// The consent dialog is not part of this build (its service and view are absent); the
    /// consent constants above name only its dialog kinds.
    /// </summary>
    public class GDPRDialogController
    {
        public enum DialogType
        {
            CONSENT
        }
    }
}
