/*
 * Verification failure categories: None is 0 and the rest count upward from 1 in declaration
 * order, so inserting a member shifts every later value.
 */
namespace BrataRen.Framework.Services.Verification
{
	public enum VerificationErrorType
	{
		None = 0,
		Unknown,
		Http,
		Timeout,
		Server,
		Service,
		WrongBundleId,
		WrongProductId,
		InvalidReceipt,
	}
}
