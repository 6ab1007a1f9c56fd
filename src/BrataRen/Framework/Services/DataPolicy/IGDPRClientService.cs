/*
 * Service contract for privacy consent: whether privacy settings should be shown, the player's
 * consent status, whether the player is an EEA user, and an override for a rollback time-scale
 * value.
 */
using BrataRen.Framework.Context;
using BrataRen.Framework.Core;
using BrataRen.Framework.Http;
using BrataRen.Framework.Services.Database;
using UnityEngine;
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services.DataPolicy;
using BrataRen.Framework.GGAnalytics.SDK;

namespace BrataRen.Framework.Services.DataPolicy
{
    public interface IGDPRClientService : IService
    {
        bool ShowPrivacyPolicySettings();

        void OverrideRollbackTimeScaleValue(float i_rollbackValue);
        /// <summary>
        /// Returns one of NO_RESPONSE, ACCEPT or DENY.
        /// </summary>
        ConsentStatus GetConsentStatus();
        bool IsEEAUser();
    }
}
