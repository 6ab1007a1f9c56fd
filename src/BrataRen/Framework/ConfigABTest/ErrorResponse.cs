/*
 * Error payload with a message and an error code, both stored as strings.
 */
namespace BrataRen.Framework.ConfigABTest
{
    public struct ErrorResponse
    {
        public string error;
        public string errorCode;
    }
}
