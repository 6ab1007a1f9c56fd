/*
 * Response to a notify call, carrying only a status string.
 */
namespace BrataRen.Framework.ConfigABTest
{
    public struct NotifySuccessResponse
    {
        public string status;
    }
}
