/*
 * Key-value store on the backend. Each of Get, Set and Clear has one form that uses the Namespace
 * property and one that takes an explicit namespace. SyncDataWithFacebookAuth takes an access
 * token and calls back with a dictionary of strings.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.GameBackend.Persistency
{
    public interface IPersistedDatabase
    {
        string Namespace { get; set; }

        void GetData (string dataKey, Action<string, string> onSuccess, Action<GameBackendServiceException> onError);
        /// <summary>
        /// This GetData success callback receives three strings, one more than the
        /// default-namespace form.
        /// </summary>
        void GetData (string dataKey, string dataNamespace, Action<string, string, string> onSuccess, Action<GameBackendServiceException> onError);
        void SetData (string dataKey, string dataValue, Action onSuccess, Action<GameBackendServiceException> onError);
        void SetData (string dataKey, string dataValue, string dataNamespace, Action onSuccess, Action<GameBackendServiceException> onError);
        void ClearData (string dataKey, Action onSuccess, Action<GameBackendServiceException> onError);
        void ClearData (string dataKey, string dataNamespace, Action onSuccess, Action<GameBackendServiceException> onError);
        void SyncDataWithFacebookAuth (string accessToken, Action<Dictionary<string, string>> onSuccess, Action<GameBackendServiceException> onError);
    }
}
