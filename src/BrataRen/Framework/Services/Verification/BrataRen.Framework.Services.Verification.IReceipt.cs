/*
 * Read-only view of a purchase receipt: seven string properties, each with a getter only, so
 * implementations decide how the values are filled.
 */
namespace BrataRen.Framework.Services.Verification
{
	public interface IReceipt
	{
		/// <summary>
		/// These property names match the values of the RECEIPT_KEY_ constants in VerifierConsts
		/// character for character.
		/// </summary>
		string appId { get; }
		string userId { get; }
		string bundleId { get; }
		string appVersion { get; }
		string productId { get; }
		string receipt { get; }
		string signature { get; }
	}
}
