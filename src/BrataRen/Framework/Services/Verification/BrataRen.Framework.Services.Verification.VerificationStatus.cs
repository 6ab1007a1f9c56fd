/*
 * Two-state result, with Ok as 0 (the default) and Error as 1.
 */
namespace BrataRen.Framework.Services.Verification
{
	public enum VerificationStatus
	{
		Ok,
		Error,
	}
}
