/*
 * Callback signature that reports whether a receipt verified, plus a VerificationError value
 * describing any failure.
 */
namespace BrataRen.Framework.Services.Verification
{
	public delegate void VerificationHandler(bool i_isVerified, BrataRen.Framework.Services.Verification.VerificationError i_error);
}
