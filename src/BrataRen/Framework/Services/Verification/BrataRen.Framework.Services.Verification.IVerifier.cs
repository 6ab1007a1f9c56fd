/*
 * Contract for a receipt verifier: build an IReceipt from string pairs, check it with Verify, and
 * get the outcome through a VerificationHandler callback rather than a return value.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Services.Verification
{
	public interface IVerifier
	{
		/// <summary>
		/// i_payload defaults to null; optional-parameter defaults are compiled into each caller,
		/// so changing the default here only affects rebuilt callers.
		/// </summary>
		void Verify(BrataRen.Framework.Services.Verification.IReceipt i_receipt, BrataRen.Framework.Services.Verification.VerificationHandler i_callback, string i_payload = default(string));
		/// <summary>
		/// The RECEIPT_KEY_ constants in VerifierConsts are spelled like IReceipt's properties;
		/// this signature does not say which keys must be present.
		/// </summary>
		BrataRen.Framework.Services.Verification.IReceipt createReceiptFromDictionary(System.Collections.Generic.Dictionary<string, string> i_dict);
		string GetApiUrl();
	}
}
