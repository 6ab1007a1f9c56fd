/*
 * Asks Google Play billing to consume one product and reports the outcome once through a bool
 * callback. Execute subscribes to the manager's static success and failure events before making
 * the request. Whichever handler runs invokes the callback and then calls Destroy, which detaches
 * both handlers.
 */
using System;
using UnityEngine;
using Prime31;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom;

namespace BrataRen.Framework.Services.Store
{
    class Consume : IStoreRequest
    {
        private Action<bool> callback;
        string productID;


        public Consume(string productID, Action<bool> consumeCallback)
        {
            this.productID = productID;
            callback = consumeCallback;
        }

        public void Execute()
        {
            // Handlers are attached before the request is sent, so a result raised during the call
            // is still received.
            GoogleIABManager.consumePurchaseSucceededEvent += onConsume;
            GoogleIABManager.consumePurchaseFailedEvent += onConsumeFailed;

            GoogleIAB.consumeProduct(productID);
        }

        public void Destroy()
        {
            GoogleIABManager.consumePurchaseSucceededEvent -= onConsume;
            GoogleIABManager.consumePurchaseFailedEvent -= onConsumeFailed;
        }

        /// <summary>
        /// The purchase argument is not checked against productID, so any consume success raised
        /// while subscribed triggers this callback.
        /// </summary>
        private void onConsume(GooglePurchase purchase)
        {
            callback(true);
            Destroy();
        }

        private void onConsumeFailed(string error)
        {
            Debug.Log("Consume Request: Failed with error: " + error);
            callback(false);
            Destroy();
        }
    }
}
