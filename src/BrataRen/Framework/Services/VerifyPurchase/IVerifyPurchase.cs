/*
 * Checks a purchase from a base64 receipt, or from signed data plus a signature; on success the
 * callback receives a string and a bool.
 */
using System;

namespace BrataRen.Framework.Services.VerifyPurchase
{
    public interface IVerifyPurchase : IProvider
    {
        void Verify(string base64EncodedTransactionReceipt, Action<string, bool> success, Action<string> fail);
        void Verify(string signedData, string signature, Action<string, bool> success, Action<string> fail);
    }
}
