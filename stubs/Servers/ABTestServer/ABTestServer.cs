// Stand-in for the game's A/B test REST server: a small local HTTP server on 127.0.0.1.
// It holds a test list from a JSON file (test key, slug, status, variants with their JSON data),
// assigns a registering user a variant (round robin per test) and remembers it in a state file,
// answers a test's status and records the statuses the client notifies. Calls are JSON POSTs:
//   /register      {appId, appVersion, platform, userId, userType}
//                  -> {ResponseStatus:"ok", TestData:{TestKey, VariantKey, TestSlug, TestInstanceStatus, VariantData}}
//   /test_status   {appId, appVersion, platform, userId, testKey} -> {ResponseStatus:"ok", TestKey, TestStatus}
//   /notify_status {appId, appVersion, platform, userId, testKey, status, reason}
//                  -> {ResponseStatus:"ok", TestKey, TestInstanceStatus}
// Errors answer a 4xx status with {ErrorCode, ErrorMessage}. GET /health answers "ok".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace ABTestServer
{
    public class Server
    {
        // Error codes of the framework's REST payloads (GGRESTConsts.CommonResponseCodes).
        public const int ERROR_CODE__NOT_FOUND = 10001;
        public const int ERROR_CODE__COULD_NOT_READ_BODY = 10005;
        public const int ERROR_CODE__INVALID_REQUEST = 10006;
        public const int ERROR_CODE__INVALID_DATA = 10007;

        private readonly string testsFile;
        private readonly string stateFile;
        private readonly HttpListener listener = new HttpListener();
        private readonly object stateLock = new object();
        private readonly List<string> requestLog = new List<string>();
        private Task loop;

        public int Port { get; private set; }

        /// <summary>
        /// One line per answered call: "path userId testKey -> HTTP status".
        /// </summary>
        public List<string> RequestLog
        {
            get { lock (stateLock) { return new List<string>(requestLog); } }
        }

        public Server(int i_port, string i_testsFile, string i_stateFile)
        {
            Port = i_port;
            testsFile = i_testsFile;
            stateFile = i_stateFile;
            listener.Prefixes.Add("http://127.0.0.1:" + i_port + "/");
            listener.Prefixes.Add("http://localhost:" + i_port + "/");
        }

        public void Start()
        {
            listener.Start();
            loop = Task.Run(Loop);
        }

        public void Stop()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }
            listener.Close();
            try { loop?.Wait(2000); } catch (AggregateException) { }
        }

        private async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) // listener stopped
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[abtest] " + e);
                    try { context.Response.Abort(); } catch (Exception) { }
                }
            }
        }

        private void Handle(HttpListenerContext i_context)
        {
            string path = i_context.Request.Url.AbsolutePath.TrimEnd('/');
            if (i_context.Request.HttpMethod == "GET" && path == "/health")
            {
                Answer(i_context, 200, "ok", "text/plain");
                return;
            }

            string body;
            using (var reader = new StreamReader(i_context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }

            int status;
            JsonObject answer;
            JsonObject request = null;
            lock (stateLock)
            {
                try
                {
                    request = JsonNode.Parse(body) as JsonObject;
                }
                catch (JsonException)
                {
                    request = null;
                }

                if (i_context.Request.HttpMethod != "POST" || (path != "/register" && path != "/test_status" && path != "/notify_status"))
                {
                    status = 404;
                    answer = Error(ERROR_CODE__NOT_FOUND, "NOT_FOUND");
                }
                else if (request == null)
                {
                    status = 400;
                    answer = Error(ERROR_CODE__COULD_NOT_READ_BODY, "INVALID_JSON");
                }
                else if (string.IsNullOrEmpty(Str(request, "appId")) || string.IsNullOrEmpty(Str(request, "userId")))
                {
                    status = 400;
                    answer = Error(ERROR_CODE__INVALID_REQUEST, "MISSING_APP_OR_USER");
                }
                else if (path == "/register")
                {
                    answer = Register(request, out status);
                }
                else if (path == "/test_status")
                {
                    answer = TestStatus(request, out status);
                }
                else
                {
                    answer = NotifyStatus(request, out status);
                }

                string line = path + " " + (request != null ? Str(request, "userId") + " " + Str(request, "testKey") : "-") + " -> " + status;
                requestLog.Add(line);
                Console.WriteLine("[abtest] " + line);
            }
            Answer(i_context, status, answer.ToJsonString(), "application/json");
        }

        private JsonObject Register(JsonObject i_request, out int o_status)
        {
            string userId = Str(i_request, "userId");
            JsonArray tests = ReadTests();
            JsonObject state = ReadState();
            JsonObject user = Child(Child(state, "users"), userId);

            // A user already in a live test gets the same test again.
            foreach (var pair in user)
            {
                JsonObject assignment = pair.Value as JsonObject;
                string assignmentStatus = Str(assignment, "Status");
                JsonObject test = FindTest(tests, pair.Key);
                if (test != null && Str(test, "Status") == "PUBLISHED" && (assignmentStatus == "ASSIGNED" || assignmentStatus == "ACCEPTED"))
                {
                    o_status = 200;
                    return RegisterAnswer(test, Str(assignment, "VariantKey"), assignmentStatus);
                }
            }

            // Else the first published test the user has never been in.
            foreach (JsonNode node in tests)
            {
                JsonObject test = node as JsonObject;
                JsonArray variants = test?["Variants"] as JsonArray;
                string testKey = Str(test, "TestKey");
                if (test == null || string.IsNullOrEmpty(testKey) || Str(test, "Status") != "PUBLISHED" || variants == null || variants.Count == 0 || user.ContainsKey(testKey))
                {
                    continue;
                }

                JsonObject counters = Child(state, "counters");
                int counter = counters.ContainsKey(testKey) ? (int)counters[testKey] : 0;
                counters[testKey] = counter + 1;
                string variantKey = Str(variants[counter % variants.Count] as JsonObject, "VariantKey");
                string instanceStatus = (test["AutoAccept"] != null && (bool)test["AutoAccept"]) ? "ACCEPTED" : "ASSIGNED";

                user[testKey] = new JsonObject
                {
                    ["VariantKey"] = variantKey,
                    ["Status"] = instanceStatus,
                    ["UserType"] = Str(i_request, "userType"),
                    ["AssignedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                };
                WriteState(state);

                o_status = 200;
                return RegisterAnswer(test, variantKey, instanceStatus);
            }

            o_status = 404;
            return Error(ERROR_CODE__NOT_FOUND, "NO_TEST_AVAILABLE");
        }

        private JsonObject TestStatus(JsonObject i_request, out int o_status)
        {
            string testKey = Str(i_request, "testKey");
            JsonObject test = FindTest(ReadTests(), testKey);
            if (test == null)
            {
                o_status = 404;
                return Error(ERROR_CODE__NOT_FOUND, "TEST_NOT_FOUND");
            }

            o_status = 200;
            return new JsonObject
            {
                ["ResponseStatus"] = "ok",
                ["TestKey"] = testKey,
                ["TestStatus"] = Str(test, "Status")
            };
        }

        private JsonObject NotifyStatus(JsonObject i_request, out int o_status)
        {
            string userId = Str(i_request, "userId");
            string testKey = Str(i_request, "testKey");
            string newStatus = Str(i_request, "status");
            if (newStatus != "ACCEPTED" && newStatus != "REJECTED")
            {
                o_status = 400;
                return Error(ERROR_CODE__INVALID_DATA, "INVALID_STATUS");
            }

            JsonObject state = ReadState();
            JsonObject user = Child(Child(state, "users"), userId);
            JsonObject assignment = testKey != null ? user[testKey] as JsonObject : null;
            if (assignment == null)
            {
                o_status = 404;
                return Error(ERROR_CODE__NOT_FOUND, "USER_NOT_IN_TEST");
            }

            assignment["Status"] = newStatus;
            assignment["Reason"] = Str(i_request, "reason");
            assignment["UpdatedAt"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JsonArray notifications = state["notifications"] as JsonArray;
            if (notifications == null)
            {
                notifications = new JsonArray();
                state["notifications"] = notifications;
            }
            notifications.Add(new JsonObject
            {
                ["At"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["UserId"] = userId,
                ["TestKey"] = testKey,
                ["VariantKey"] = Str(assignment, "VariantKey"),
                ["Status"] = newStatus,
                ["Reason"] = Str(i_request, "reason"),
                ["AppId"] = Str(i_request, "appId"),
                ["AppVersion"] = Str(i_request, "appVersion"),
                ["Platform"] = Str(i_request, "platform")
            });
            WriteState(state);

            o_status = 200;
            return new JsonObject
            {
                ["ResponseStatus"] = "ok",
                ["TestKey"] = testKey,
                ["TestInstanceStatus"] = newStatus
            };
        }

        private static JsonObject RegisterAnswer(JsonObject i_test, string i_variantKey, string i_instanceStatus)
        {
            JsonNode variantData = null;
            foreach (JsonNode node in (JsonArray)i_test["Variants"])
            {
                if (Str(node as JsonObject, "VariantKey") == i_variantKey)
                {
                    variantData = node["VariantData"]?.DeepClone();
                }
            }

            return new JsonObject
            {
                ["ResponseStatus"] = "ok",
                ["TestData"] = new JsonObject
                {
                    ["TestKey"] = Str(i_test, "TestKey"),
                    ["VariantKey"] = i_variantKey,
                    ["TestSlug"] = Str(i_test, "TestSlug"),
                    ["TestInstanceStatus"] = i_instanceStatus,
                    ["VariantData"] = variantData
                }
            };
        }

        private static JsonObject FindTest(JsonArray i_tests, string i_testKey)
        {
            foreach (JsonNode node in i_tests)
            {
                if (node is JsonObject test && i_testKey != null && Str(test, "TestKey") == i_testKey)
                {
                    return test;
                }
            }
            return null;
        }

        // The test list is read on every call, so a test's status can be changed while the server runs.
        private JsonArray ReadTests()
        {
            if (!File.Exists(testsFile))
            {
                return new JsonArray();
            }
            JsonObject root = JsonNode.Parse(File.ReadAllText(testsFile)) as JsonObject;
            return (root?["tests"] as JsonArray) ?? new JsonArray();
        }

        private JsonObject ReadState()
        {
            if (!File.Exists(stateFile))
            {
                return new JsonObject();
            }
            return (JsonNode.Parse(File.ReadAllText(stateFile)) as JsonObject) ?? new JsonObject();
        }

        private void WriteState(JsonObject i_state)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(stateFile));
            Directory.CreateDirectory(directory);
            string temp = stateFile + ".tmp";
            File.WriteAllText(temp, i_state.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, stateFile, true);
        }

        private static JsonObject Child(JsonObject i_parent, string i_key)
        {
            JsonObject child = i_parent[i_key] as JsonObject;
            if (child == null)
            {
                child = new JsonObject();
                i_parent[i_key] = child;
            }
            return child;
        }

        private static string Str(JsonObject i_object, string i_key)
        {
            JsonNode node = i_object?[i_key];
            return (node is JsonValue value && value.TryGetValue(out string text)) ? text : null;
        }

        private static JsonObject Error(int i_code, string i_message)
        {
            return new JsonObject { ["ErrorCode"] = i_code, ["ErrorMessage"] = i_message };
        }

        private static void Answer(HttpListenerContext i_context, int i_status, string i_body, string i_contentType)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(i_body);
            i_context.Response.StatusCode = i_status;
            i_context.Response.ContentType = i_contentType + "; charset=utf-8";
            i_context.Response.ContentLength64 = bytes.Length;
            i_context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            i_context.Response.OutputStream.Close();
        }
    }
}
