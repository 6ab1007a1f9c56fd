/*
 * Base for store settings; each subclass supplies the Google Play store key.
 */
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;
using UnityEngine;

namespace BrataRen.Framework.Services.StoreSystem
{
    public abstract class Config
    {
        const string IS_FIRST_PURCHASE_KEY = "purchase_is_first_purchase";

        /// <summary>
        /// Read-only; the value comes entirely from the overriding class.
        /// </summary>
        public abstract string GOOGLE_STOREKEY { get; }
    }
}
