/*
 * Holds one purchase receipt awaiting verification, plus a default price and a retry count. Field
 * values are copied from two string dictionaries.
 */
using System.Collections.Generic;

namespace BrataRen
{
    public class PendingVerification
    {
        public string receiptKeyAppid;
        public string receiptKeyBundleId;
        public string receiptKeyAppversion;
        public string receiptKeyUserId;
        public string receiptKeyProductId;
        public string receiptKeyReceipt;
        public string receiptKeySignature;

        public string sku;
        public string localAmount;
        public string currency;
        public string receipt;
        public string transactionId;
        public string signature;
        public int defaultPrice;
        public int numberOfTries;

        /// <summary>
        /// Leaves every string null and both ints at zero, for callers that fill fields themselves.
        /// </summary>
        public PendingVerification() { }

        /// <summary>
        /// Both dictionaries must hold every key read below. A missing key makes the indexer throw
        /// KeyNotFoundException, and a null dictionary throws NullReferenceException; either way no
        /// object is returned.
        /// </summary>
        public PendingVerification(Dictionary<string, string> receiptDict, Dictionary<string, string> eventDataMap, int defaultPrice, int numberOfTries)
        {
            // receiptDict keys are camelCase, such as appId and productId.
            receiptKeyAppid = receiptDict["appId"];
            receiptKeyBundleId = receiptDict["bundleId"];
            receiptKeyAppversion = receiptDict["appVersion"];
            receiptKeyUserId = receiptDict["userId"];
            receiptKeyProductId = receiptDict["productId"];
            receiptKeyReceipt = receiptDict["receipt"];
            receiptKeySignature = receiptDict["signature"];

            // event_data_map entries
            sku = eventDataMap["sku"];
            localAmount = eventDataMap["local_amount"];
            currency = eventDataMap["currency"];
            receipt = eventDataMap["receipt"];
            transactionId = eventDataMap["transactionID"];
            signature = eventDataMap["signature"];

            // Both ints are stored as given; nothing here validates or increments numberOfTries.
            this.defaultPrice = defaultPrice;
            this.numberOfTries = numberOfTries;
        }
    }
}
