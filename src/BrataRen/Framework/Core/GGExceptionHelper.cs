using System;

namespace BrataRen.Framework.Core
{
    /// <summary>
    /// Builds the framework's exceptions from a response code, the source type and the values
    /// the message names.
    /// </summary>
    public static class GGExceptionHelper
    {
        public static Exception CreateException(int i_code, Type i_source, string[] i_values)
        {
            return new Exception("[" + i_code + "] " + (i_source != null ? i_source.FullName : "unknown") + ": " + string.Join(", ", i_values ?? new string[0]));
        }
    }

    /// <summary>
    /// The error payload the framework's REST APIs answer with.
    /// </summary>
    public class GGRESTErrorResponse
    {
        public int ErrorCode;
        public string ErrorMessage;
    }
}
