/*
 * Why a purchase receipt failed verification.
 */
namespace BrataRen.Framework.Services.Verification
{
    public class VerificationError
    {
        /// <summary>
        /// The kind of failure. The constructor stores both fields as given, including null.
        /// </summary>
        public VerificationErrorType type;
        public string message;

        public VerificationError(VerificationErrorType i_type, string i_message)
        {
            type = i_type;
            message = i_message;
        }
    }
}
