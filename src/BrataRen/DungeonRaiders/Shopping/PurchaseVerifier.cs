using UnityEngine;
using System.Collections.Generic;
using BrataRen.Framework.Services.Iap;
using System.Text;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom;
using BrataRen.Framework.CoroutineController;
using BrataRen.Framework.Services.Analytics;
using Newtonsoft.Json;
using System;
using BrataRen.Framework.Link;
using Prime31;
using BrataRen.MergeKingdom.Tracker;
using BrataRen.MergeKingdom.Data;
using BrataRen.Framework.Services.Verification;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Context;

namespace BrataRen.DungeonRaiders.Shopping
{
	public class PurchaseVerifier
	{
		private static IVerifier verifier;

		public PurchaseVerifier()
		{
			
		}

		public void VerifyPurchase(StoreItemData storeItem, string transactionId, Action<bool,VerificationError> onComplete, GooglePurchase transaction = null)
		{
			GGLogger.GetLogWriter("Global").Info("Attempting verification");

			#if UNITY_IOS
			verifier = VerifierFactory.create("ios", new CoroutineContollerImpl());
			#endif

			#if UNITY_ANDROID
			verifier = VerifierFactory.create("android", new CoroutineContollerImpl());
			#endif

			if(verifier == null)
				return;

			string appId = Context.GetInstance().GetData("AnalyticsService", "ApplicationId").ToString();
			string receipt = null;

			#if UNITY_ANDROID
			receipt = transaction.purchaseToken;
			#else
			receipt = transaction.receipt;
			#endif

			string userId = MergeKingdomServices.GetUserService().GetUserID();

			Dictionary<string, string> parameters = new Dictionary<string, string>
			{
				{ "appId", appId },
				{ "bundleId", Application.identifier },
				{ "appVersion", VersionManager.APP_VERSION },
				{ "userId", userId },
				{ "productId", storeItem.id },
				{ "receipt", receipt },
				{ "signature", transaction.signature }
			};


			// Send transaction to analytics as backup tracking. Use server set analytics
			Dictionary<string,string> eventContent = new Dictionary<string, string> () {
				{ "sku", storeItem.storeData.productId },
				{ "local_amount", storeItem.storeData.price },
				{ "local_currency", storeItem.storeData.priceCurrencyCode },
				{ "transactionID", transactionId },
				{ "receipt", receipt },
				{ "signature", transaction.signature }
			};

			string gaRevenueEventContent = null;
			Framework.GGAnalytics.SDK.Event temp = ServiceLocator.Instance.GetService<IAnalyticsService>().CreateServerRevenueEvent("GramAnalytics", storeItem.tierPrice, eventContent) as Framework.GGAnalytics.SDK.Event;
			gaRevenueEventContent = JsonConvert.SerializeObject(temp);

			string cb_bodyParam = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(gaRevenueEventContent));


			// Link transaction verification
			IReceipt verifierReceipt = verifier.createReceiptFromDictionary(parameters);
			GGLogger.GetLogWriter("Global").Info("Begin verification at url: " + verifier.GetApiUrl());

			foreach(KeyValuePair<string,string> dic in parameters)
			{
				string loggedValue = (dic.Key == "receipt" || dic.Key == "signature") ? "***" : dic.Value;
				GGLogger.GetLogWriter("Global").Info(string.Format("Key: {0} Value: {1}",dic.Key, loggedValue));
			}

			verifier.Verify(verifierReceipt, (bool isVerified, VerificationError error) =>
			{ 
				if (isVerified)
				{
					GGLogger.GetLogWriter("Global").Info("Verification successfull.");

					if (onComplete != null)
					{
						onComplete(isVerified,error);
						EconomyTracker.TrackFirstTimePurchase();
						EconomyTracker.TrackRevenue(storeItem.tier, storeItem, transactionId, verifierReceipt.receipt);
					}
				}
				else
				{
					GGLogger.GetLogWriter("Global").Info(error.type + " " + error.message);

					if (onComplete != null)
						onComplete(isVerified,error);
			    }
		    },
				cb_bodyParam
			); // End of verification
		}
	}
}
