/*
 * Notify payload tying a user to a test key, a variant key and a status.
 */
namespace BrataRen.Framework.ConfigABTest
{
    public struct NotifyRequest
    {
        public string user_id;
        public string test_key;
        public string variant_key;
        public string status;
    }
}
