// Stand-in for the GameSparks SDK's responses (GameSparks.Api.Responses): the response JSON as GSData,
// with its "error" object as Errors and its "scriptData" object as ScriptData.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public abstract class GSResponse
    {
        private readonly GSData _data;

        protected GSResponse(GSData data)
        {
            _data = data;
        }

        public GSData BaseData
        {
            get { return _data; }
        }

        public bool HasErrors
        {
            get { return _data.ContainsKey("error"); }
        }

        public GSData Errors
        {
            get { return _data.GetGSData("error"); }
        }

        public GSData ScriptData
        {
            get { return _data.GetGSData("scriptData"); }
        }

        public string JSONString
        {
            get { return _data.JSON; }
        }

        /// <summary>
        /// The answer to a request when no game server can be reached.
        /// </summary>
        internal static GSData NoServer(string request)
        {
            GSData error = new GSData();
            error.BaseData["error"] = "no game server is reachable";
            error.BaseData["request"] = request;
            GSData response = new GSData();
            response.BaseData["error"] = error.BaseData;
            return response;
        }
    }

    public class LogEventResponse : GSResponse
    {
        internal LogEventResponse(GSData data)
            : base(data)
        {
        }
    }

    public class AuthenticationResponse : GSResponse
    {
        internal AuthenticationResponse(GSData data)
            : base(data)
        {
        }

        public string UserId
        {
            get { return BaseData.GetString("userId"); }
        }

        public string DisplayName
        {
            get { return BaseData.GetString("displayName"); }
        }
    }
}
