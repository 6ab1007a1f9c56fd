/*
 * Keeps the display name in memory and answers every call at once through onSuccess, never calling
 * onError.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.PlayerProfile.Mock {
    public class MockPlayerProfile: IPlayerProfile {

        /// <summary>
        /// Returned until SetDisplayName changes it.
        /// </summary>
        private string _displayName = "You";

        public MockPlayerProfile():base() {}

        public void SetDisplayName(string displayName, Action onSuccess, Action<GameBackendServiceException> onError) {
            _displayName = displayName;
            onSuccess();
        }

        /// <summary>
        /// The uniqueness flag is ignored; any name is accepted.
        /// </summary>
        public void SetDisplayName(string displayName, bool shouldBeUnique, Action onSuccess, Action<GameBackendServiceException> onError) {
            _displayName = displayName;
            onSuccess();
        }

        public void GetPlayerProfileData(Action<PlayerProfileData> onSuccess, Action<GameBackendServiceException> onError) {
            // Builds a new profile on each call from the current name plus fixed country, ID
            // mapping and segment values.
            onSuccess(new PlayerProfileData(_displayName, "TR", new Dictionary<string, string>() {
                {"servogramUserID", "00000000000000000000000000000001"},
                {"facebookUserID", "00000000"}
            }, new Dictionary<string, string>() {
                {"D1", "D1"}
            }));
        }
    }
}
