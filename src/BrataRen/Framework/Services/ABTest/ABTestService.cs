using BrataRen.Framework.Context;
using BrataRen.Framework.Core;
using BrataRen.Framework.Core.App;
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.User;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static BrataRen.Framework.Services.ABTest.ABTestServiceConsts;

namespace BrataRen.Framework.Services.ABTest
{
    /// <summary>
    /// <para>User A/B Test management service.</para>
    /// <para>Its based on BrataRen API. Its main responsability is manage User's A/B Test instances</para>
    /// </summary>
    public class ABTestService : AbstractService, IABTestService
    {
        #region Delegate definitions

        public delegate void RegisterSuccessCallback(ABTestInstanceData i_testInstanceData);

        public delegate void RegisterErrorCallback(int i_errorCode, string i_errorMessage);

        public delegate void ExitTestCallback(string i_testKey, string i_extraPayload = null);

        public delegate void ABTestBootFlowCompletedCallback();

        #endregion

        #region Private properties

        [ServiceDependency(typeof(IPersistencyService))]
        private IPersistencyService persistenceService;

        [ServiceDependency(typeof(IUserService))]
        private IUserService userService;

        [ServiceDependency(typeof(IAnalyticsService))]
        private IAnalyticsService analyticsService;

        private ABTestUserData abTestUserData;

        private ABTestConfigData abTestServiceConfigData;

        private readonly Dictionary<string, ITestImpl> testImplMap = new Dictionary<string, ITestImpl>();

        private RegisterSuccessCallback onRegisterSuccessExternalHandler;

        private RegisterErrorCallback onRegisterErrorExternalHandler;

        private ExitTestCallback onExitTestExternalHandler;

        private ABTestBootFlowCompletedCallback onABTestBootFlowCompletedExternalHandler;

        private IABTestAPIAdapter adapter;

        private bool analyticsPayloadSetFlag;

        private bool isABTestLoading;

        private bool isABTestLoaded;

        #endregion

        #region Creation

        private ABTestService() : base(null)
        {
            //This is useless but necessary to hide the base constructor...
        }

        /// <summary>
        /// ABTestService Constructor
        /// </summary>
        /// <param name="i_onRegisterSuccessCallback">Callback to notify external clients on register an AB Test success. </param>
        /// <param name="i_onRegisterErrorCallback">Callback to notify external clients on register an AB Test error.</param>
        /// <param name="i_onExitTestCallback">Callback to notify external clients exiting an AB Test.</param>
        /// <param name="i_onABTestBootFlowCompletedCallback">Callback to notify external clients the ending usage of the AB Test service.</param>
        public ABTestService(RegisterSuccessCallback i_onRegisterSuccessCallback, RegisterErrorCallback i_onRegisterErrorCallback, ExitTestCallback i_onExitTestCallback, ABTestBootFlowCompletedCallback i_onABTestBootFlowCompletedCallback) : base(new ABTestServiceContextDef())
        {
            this.onRegisterSuccessExternalHandler = i_onRegisterSuccessCallback;
            this.onRegisterErrorExternalHandler = i_onRegisterErrorCallback;
            this.onExitTestExternalHandler = i_onExitTestCallback;
            this.onABTestBootFlowCompletedExternalHandler = i_onABTestBootFlowCompletedCallback;

            if (this.onRegisterSuccessExternalHandler == null
                || this.onRegisterErrorExternalHandler == null
                || this.onExitTestExternalHandler == null
                || this.onABTestBootFlowCompletedExternalHandler == null)
            {
                throw GGExceptionHelper.CreateException(10004, typeof(VelveTor), new string[]
                {
                    typeof(ABTestService).FullName
                });
            }

        }

        #endregion

        #region Service lifecycle management

        /// <summary>
        /// <para>Service startup task.</para>
        /// <para>Reads AB Test Service instances from context and set internal controls up.</para>
        /// </summary>
        public void Awake()
        {
            this.readTestImplementationsFromContext();

            //Control flags
            this.isABTestLoading = false;
            this.isABTestLoaded = false;

            //Check from context if we want to override the default timeout for the A/B Service API calls.
            object ctxOverrideTimeout = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/abservice", "abservicetimeoutvalue");

            //Set timeout to the API adapter call
            float apiTimeout = ctxOverrideTimeout != null && ctxOverrideTimeout is float ? (float)ctxOverrideTimeout : 15f;

            //Initializes A/B test adapter
            this.adapter = new BrataRenABTestAPIAdapter(apiTimeout);

            //Initializes AB Test service configuration
            this.readLocalABTestServiceConfigData();

            //Read AB Test instance local cache
            this.readLocalABTestInstanceData();
        }

        /// <summary>
        /// <para>Kick off task on service initiation.</para>
        /// <para>Start http/webgl registration request to SG.</para>
        /// <para>Finally delegates on task completion action through <see cref="ABTestBootFlowCompletedCallback"/></para>.
        /// </summary>
        public void Start()
        {
            if (!ABTestServiceConsts.Config.FORCE_DISABLE)
            {
                //Set flags for starting a real a/b test service call.
                this.isABTestLoading = true;
                this.isABTestLoaded = false;

                //First check on service state to kick off A/B Test boot flow...

                //Check if user is already in an A/B Test.
                if (this.abTestUserData != null && this.abTestUserData.currentInstance != null)
                {
                    Loggable.Info($"User is already in an AB test, skipping AB Test service \"register\" API call. [TestKey:{this.abTestUserData.currentInstance.TestKey} | VariantKey:{this.abTestUserData.currentInstance.VariantKey}]");

                    //If ACCEPTED sends analytics data about the test being currently in place...
                    if (this.abTestUserData.currentInstance.TestInstanceStatus == ABTestServiceConsts.ACCEPTED_STATUS)
                    {
                        this.setABTestDataToAnalyticsPayload();
                    }

                    this.callGetTestStatus(this.abTestUserData.currentInstance.TestKey);
                }
                //Check if minimum interval between calls was completed... If yes make a call to the register service call...
                else if (this.abTestServiceConfigData.LastRegisterCalledTimestamp == -1 || TimeUtils.GetEpochTimestamp() - this.abTestServiceConfigData.LastRegisterCalledTimestamp >= ABTestServiceConsts.Config.CALL_REGISTER_TIME_RATE_LIMIT_SECONDS)
                {
                    Loggable.Info($"User is not in an AB test, calling AB Test service \"register\" API call! [SDK Test Implementaiton policy: {ABTestServiceConsts.Config.TEST_IMPLEMENTATION_POLICY}]");

                    this.callRegister();
                }
                //user is not in an A/B test but we need to wait more time until a new register call can happen... so we silently on boot flow.
                else
                {
                    long remainingSeconds = ABTestServiceConsts.Config.CALL_REGISTER_TIME_RATE_LIMIT_SECONDS;//Max value for a 12 hour in seconds
                    if (this.abTestServiceConfigData.LastRegisterCalledTimestamp != -1)
                    {
                        remainingSeconds = ABTestServiceConsts.Config.CALL_REGISTER_TIME_RATE_LIMIT_SECONDS - (TimeUtils.GetEpochTimestamp() - this.abTestServiceConfigData.LastRegisterCalledTimestamp);//Max value for a 12 hour in seconds minus current epoch timestap minus last register call timestamp
                    }
                    Loggable.Info($"AB test register call is throttled (for another {remainingSeconds} seconds)...");

                    this.finishSilently();
                }
            }
            else
            {
                this.isABTestLoading = true;
                this.isABTestLoaded = true;

                Loggable.Info($"AB test service forced to disable by the application...");
                this.finishSilently();
            }

        }

        /// <summary>
        /// Clear internal references
        /// </summary>
        public void Destroy()
        {
            this.persistenceService = null;
            this.userService = null;
            this.analyticsService = null;

            this.onRegisterSuccessExternalHandler = null;
            this.onRegisterErrorExternalHandler = null;
            this.onExitTestExternalHandler = null;
            this.onABTestBootFlowCompletedExternalHandler = null;

            this.adapter = null;

            this.analyticsPayloadSetFlag = false;
            this.isABTestLoading = false;
            this.isABTestLoaded = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets test instance assigned to this user.
        /// </summary>
        public ABTestInstanceData GetRegisteredTest() => (this.abTestUserData != null) ? this.abTestUserData.currentInstance : null;

        /// <summary>
        /// Check if user is assigned to a test.
        /// </summary>
        public bool IsInABTest() => (this.abTestUserData != null && this.abTestUserData.currentInstance != null && !string.IsNullOrEmpty(this.abTestUserData.currentInstance.TestKey));

        /// <summary>
        /// Session check if AB TEst service finished.
        /// </summary>
        public bool IsABTestLoaded() => this.isABTestLoaded;

        /// <summary>
        /// Session check if AB Test service is still running.
        /// </summary>
        public bool IsABTestLoading() => this.isABTestLoading;

        /// <summary>
        /// Force an user to leave its current test.
        /// Will notify backeng with CLIENT_FORCED_TO_REJECT.
        /// </summary>
        public bool ForceToExitCurrentTest()
        {
            Loggable.Info("Trying to force client to exit current test...");

            //Get current user test instance
            ABTestInstanceData currentTest = this.GetRegisteredTest();

            //If user is assigned to a test
            if (currentTest != null)
            {

                Loggable.Info($"User found on test \"{currentTest.TestKey}\"");

                //Build Notify Status request
                NotifyStatusRequest notifyStatusRequest = new NotifyStatusRequest(VelveTor.AppID, VelveTor.AppVersion, VelveTor.PlatformStr, this.userService.GetUserID(), currentTest.TestKey, "REJECTED", ABTestServiceConsts.ServerErrorMessages.CLIENT_FORCED_TO_REJECT);

                //Check if initialized
                if (this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList == null)
                {
                    this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList = new List<string>();
                }

                //Push to force exit list
                if (!this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList.Contains(currentTest.TestKey))
                {
                    this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList.Add(currentTest.TestKey);
                    //Persist local config
                    this.persistLocalABTestServiceConfigData();

                    //Call notify status REJECTED / CLIENT_FORCED_TO_REJECT API
                    this.adapter.NotifyStatus(notifyStatusRequest, (NotifyStatusResponse i_response, string i_rawResponse) =>
                    {
                        Loggable.Info($"Server call for force exit current test test  \"{currentTest.TestKey}\" completed with success...");

                        //Check if we remove from forced out list
                        bool found = false;
                        int foundIndex = -1;
                        this.checkIfTestKeyInForcedExitButNotNotifiedTestKeyList(currentTest.TestKey, out found, out foundIndex);
                        if (found)
                        {
                            this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList.RemoveAt(foundIndex);

                            //Persist local config
                            this.persistLocalABTestServiceConfigData();
                        }
                    }, (ErrorResponse i_response, string i_rawResponse) =>
                    {
                        Loggable.Info($"Server call for force exit current test test  \"{currentTest.TestKey}\" completed with error... [{i_rawResponse}]");
                    });


                    //Send analytics
                    this.sendForcedToExitCurrentTestAnalyticsEvent(this.userService.GetUserID(), currentTest.TestKey);
                    this.clearABTestDataFromAnalyticsPayload();

                    //Clear test from local cache
                    this.moveCurrentTestToHistory(ABTestServiceConsts.REJECTED_STATUS);
                }

            }

            return true;
        }
        #endregion

        #region A/B Test Service API sync calls
        private void callRegister()
        {
            var request = new RegisterRequest(VelveTor.AppID, VelveTor.AppVersion, VelveTor.PlatformStr, this.userService.GetUserID(), (this.userService.IsFirstInstall()) ? ABTestServiceConsts.NEW_USER_USER_TYPE : ABTestServiceConsts.EXISTING_USER_USER_TYPE);

            this.adapter.Register(request, this.registerServiceSuccessHandler, this.registerServiceErrorHandler);

            //Saves LastRegisterCalledTimestamp to avoid many registers queries
            this.abTestServiceConfigData.LastRegisterCalledTimestamp = TimeUtils.GetEpochTimestamp();

            //Persist local config
            this.persistLocalABTestServiceConfigData();
        }

        private void callGetTestStatus(string i_testKey)
        {
            var request = new GetTestStatusRequest(VelveTor.AppID, VelveTor.AppVersion, VelveTor.PlatformStr, this.userService.GetUserID(), i_testKey);

            this.adapter.GetTestStatus(request, this.getTestStatusServiceSuccessHandler, this.getTestStatusServiceErrorHandler);
        }

        private void callNotifyStatus(string i_testKey, string i_testInstanceStatus, string i_rejectReason = null)
        {
            var request = new NotifyStatusRequest(VelveTor.AppID, VelveTor.AppVersion, VelveTor.PlatformStr, this.userService.GetUserID(), i_testKey, i_testInstanceStatus, i_rejectReason);

            this.adapter.NotifyStatus(request, this.notifyServiceSuccessHandler, this.notifyServiceErrorHandler);
        }

        //Register Service's success handler
        private void registerServiceSuccessHandler(RegisterResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"Register API call returned SUCCESS. [{i_rawMessage}]");

            //We do not update if client is already in an A/B Test
            if (this.abTestUserData.currentInstance == null)
            {
                //Check if response is ok and a valid test from backend...
                if (i_response != null && i_response.ResponseStatus == "ok" && i_response.TestData != null && !string.IsNullOrEmpty(i_response.TestData.TestKey))
                {
                    //Check if we checkIfTestKeyInForcedExitButNotNotifiedTestKeyList
                    bool foundTestKeyInForcedOutList = false;
                    int indexTestKeyInForcedOutList = -1;
                    this.checkIfTestKeyInForcedExitButNotNotifiedTestKeyList(i_response.TestData.TestKey, out foundTestKeyInForcedOutList, out indexTestKeyInForcedOutList);

                    //Check if we force exit per local config not disabling again
                    if (foundTestKeyInForcedOutList)
                    {
                        Loggable.Info("Client forced to exit registered test before, so sending REJECTED status");

                        //Notify SG that we are rejecting, reason CLIENT_FORCED_TO_REJECT
                        this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ServerErrorMessages.CLIENT_FORCED_TO_REJECT);

                        //Finish silently
                        this.finishWithError(906, ServerErrorMessages.CLIENT_FORCED_TO_REJECT);
                    }
                    //Checks client implementation policies... Only accepts if TEST_SLUG matching client implementations keys list. When Policy set to WEAK we allows no given impl. When Policy set to STRICT client should always implemented a test instance for a given test
                    else if ((ABTestServiceConsts.Config.TEST_IMPLEMENTATION_POLICY == EnumTestImplPolicy.STRICT && !string.IsNullOrEmpty(i_response.TestData.TestSlug) && testImplMap.ContainsKey(i_response.TestData.TestSlug)) || (ABTestServiceConsts.Config.TEST_IMPLEMENTATION_POLICY == EnumTestImplPolicy.WEAK))
                    {

                        //Check if variant is null... 
                        if (i_response.TestData.VariantData != null)
                        {
                            //Adds to instance data structures...
                            this.abTestUserData.currentInstance = i_response.TestData.Clone();
                            this.abTestUserData.currentInstance.RegisterTimestamp = TimeUtils.GetEpochTimestamp().ToString();
                            this.abTestUserData.currentInstance.RegisterAppVersion = VelveTor.AppVersion;
                            this.abTestUserData.currentInstance.RegisterBuildNumber = VelveTor.AppBuildNumber.ToString();

                            //If the accepted flag is on the response object, accepts imediatelly...
                            if (i_response.TestData.TestInstanceStatus == ABTestServiceConsts.ACCEPTED_STATUS)
                            {
                                this.abTestUserData.currentInstance.TestInstanceStatus = i_response.TestData.TestInstanceStatus;
                                //Persist local config
                                this.persistLocalCurrentABTestInstanceData();

                                //Calls current test created action...
                                this.runCurrentTestClientImplementationRegisterSuccess(this.abTestUserData.currentInstance);

                                //Set test data on analytics payload
                                this.setABTestDataToAnalyticsPayload();

                                this.finishWithSuccess();
                            }
                            //If not sent notification to backend for accepting it...
                            else
                            {
                                this.abTestUserData.currentInstance.TestInstanceStatus = ABTestServiceConsts.ASSIGNED_STATUS;
                                //Persist local config
                                this.persistLocalCurrentABTestInstanceData();

                                //Notify accept client setups
                                this.callNotifyStatus(this.abTestUserData.currentInstance.TestKey, ABTestServiceConsts.ACCEPTED_STATUS);
                            }
                        }
                        else
                        {
                            //Notify a rejection... Code INVALID_VARIANT
                            this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ABTestServiceConsts.ServerErrorMessages.INVALID_VARIANT);

                            //Finish silently
                            this.finishWithError(905, ABTestServiceConsts.ServerErrorMessages.INVALID_VARIANT);
                        }

                    }
                    else
                    {
                        //Abort to TEST_SLUG does not exist or test_impl does not exist.
                        this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ABTestServiceConsts.ServerErrorMessages.NO_CLIENT_TEST_INSTANCE_IMPL);
                        this.finishWithError(906, ABTestServiceConsts.ServerErrorMessages.NO_CLIENT_TEST_INSTANCE_IMPL);
                    }
                }
                //API Call was success but not has a valid object
                else
                {
                    //Previous registered a specific TEST_KEY, so that this register was success but with bad json... So notfies backend we are rejeting since cannot accept... 
                    if (i_response != null && i_response.TestData != null && !string.IsNullOrEmpty(i_response.TestData.TestKey))
                    {
                        this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ABTestServiceConsts.ServerErrorMessages.INVALID_JSON);
                    }

                    //Finish silently
                    this.finishWithError(904, ABTestServiceConsts.ServerErrorMessages.INVALID_JSON);
                }
            }
            //What if the user already has been assigned to a test...
            else
            {
                //Check if we checkIfTestKeyInForcedExitButNotNotifiedTestKeyList
                bool foundTestKeyInForcedOutList = false;
                int indexTestKeyInForcedOutList = -1;
                this.checkIfTestKeyInForcedExitButNotNotifiedTestKeyList(i_response.TestData.TestKey, out foundTestKeyInForcedOutList, out indexTestKeyInForcedOutList);

                //Check if we force exit per local config not disabling again
                if (foundTestKeyInForcedOutList)
                {
                    Loggable.Info("Client forced to exit registered test before, so sending REJECTED status");

                    //Notify SG that we are rejecting, reason CLIENT_FORCED_TO_REJECT
                    this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ServerErrorMessages.CLIENT_FORCED_TO_REJECT);

                    //Finish silently
                    this.finishWithError(906, ServerErrorMessages.CLIENT_FORCED_TO_REJECT);
                }
                else
                {
                    //Notify that user could not be assigned to received test since it's already on a different test
                    this.callNotifyStatus(i_response.TestData.TestKey, ABTestServiceConsts.REJECTED_STATUS, ABTestServiceConsts.ServerErrorMessages.ALREADY_IN_TEST);

                    //Check if service restarted and status is accepted to send analytics...
                    if (this.abTestUserData.currentInstance.TestInstanceStatus == ABTestServiceConsts.ACCEPTED_STATUS)
                    {
                        this.setABTestDataToAnalyticsPayload();

                        //Finish silently
                        this.finishSilently();
                    }

                }
            }
        }

        //Register service's error handler.
        private void registerServiceErrorHandler(ErrorResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"Register API call returned ERROR. [{i_rawMessage}]");

            //Finish with a continue error
            this.finishWithError(i_response.ErrorCode, i_response.ErrorMessage);
        }

        //NotifyStatus Service's success handler
        private void notifyServiceSuccessHandler(NotifyStatusResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"NotifyStatus API call returned SUCCESS. [{i_rawMessage}]");

            //If test was confirmed and local cache is ACCEPTED...
            if (i_response != null && this.abTestUserData.currentInstance != null && i_response.ResponseStatus == "ok" && i_response.TestKey == this.abTestUserData.currentInstance.TestKey && i_response.TestInstanceStatus == ABTestServiceConsts.ACCEPTED_STATUS)
            {
                this.abTestUserData.currentInstance.TestInstanceStatus = i_response.TestInstanceStatus;
                //Saves to persisted data cache
                this.persistLocalCurrentABTestInstanceData();

                //Calls current test created action...
                this.runCurrentTestClientImplementationRegisterSuccess(this.abTestUserData.currentInstance);

                //Set test data on analytics payload
                this.setABTestDataToAnalyticsPayload();

                //Set service boot completed with success flow
                this.finishWithSuccess();

            }
            //If not ends silently
            else
            {

                //Check if we checkIfTestKeyInForcedExitButNotNotifiedTestKeyList
                if (i_response != null && i_response.TestInstanceStatus == ABTestServiceConsts.REJECTED_STATUS)
                {
                    //Checks if test key exists at force out test key list... If yes remove from it...
                    bool foundTestKeyInForcedOutList = false;
                    int indexTestKeyInForcedOutList = -1;
                    this.checkIfTestKeyInForcedExitButNotNotifiedTestKeyList(i_response.TestKey, out foundTestKeyInForcedOutList, out indexTestKeyInForcedOutList);

                    //Check if test key was found in forced exit list
                    if (foundTestKeyInForcedOutList)
                    {
                        Loggable.Info($"Force to exit successfully notified successfully, removing from ForcedExitButNotNotifiedTestKeyList.({indexTestKeyInForcedOutList})");

                        //Remove from list
                        this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList.RemoveAt(indexTestKeyInForcedOutList);

                        //Persist local config
                        this.persistLocalABTestServiceConfigData();
                    }
                }


                //Checks if we are at boot... If not will silently do the job...
                if (!this.isABTestLoaded)
                {
                    //Finish silently...
                    this.finishSilently();
                }
            }
        }

        //Notify Service's error handler.
        private void notifyServiceErrorHandler(ErrorResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"NotifyStatus API call returned ERROR. [{i_rawMessage}]");

            //Checks if we are at boot... If not will silently do the job...
            if (!this.isABTestLoaded)
            {
                //Finish silently...
                this.finishSilently();
            }
        }

        //GetTestStatus Service's success handler
        private void getTestStatusServiceSuccessHandler(GetTestStatusResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"GetTestStatus API call returned SUCCESS. [{i_rawMessage}]");

            //Check if there is a response
            if (i_response != null && !string.IsNullOrEmpty(i_response.TestStatus))
            {
                //Check possible values for test_status
                switch (i_response.TestStatus)
                {
                    //Ignore in cases where test keeps alive... But if has ASSIGNED we need to respond with a ACCEPTED
                    case ABTestServiceConsts.PUBLISHED_TESTSTATUS:
                        {
                            //If assigned notify backend it was accepted
                            if (this.abTestUserData.currentInstance.TestInstanceStatus == ABTestServiceConsts.ASSIGNED_STATUS)
                            {
                                //Notify backend
                                this.adapter.NotifyStatus(new NotifyStatusRequest(VelveTor.AppID, VelveTor.AppVersion, VelveTor.PlatformStr, this.userService.GetUserID(), this.abTestUserData.currentInstance.TestKey, ABTestServiceConsts.ACCEPTED_STATUS), this.notifyServiceSuccessHandler, this.notifyServiceErrorHandler);
                            }
                            //If it already accepted ignore. Silently finish
                            else
                            {
                                //Finish silently
                                this.finishSilently();
                            }
                        }
                        break;
                    //Release user from test on cases where test is aborted or client released
                    case ABTestServiceConsts.ABORTED_TESTSTATUS:
                    case ABTestServiceConsts.USERS_RELEASED_TESTSTATUS:
                        {
                            Loggable.Info($"Test this user currently in changed status to {i_response.TestStatus}. So releasing user \"{this.userService.GetUserID()}\" from test \"{this.abTestUserData.currentInstance.TestKey}\"");

                            //Clear test from test cache and persist it
                            this.clearABTestDataFromAnalyticsPayload();

                            //Temporary save current test instance data
                            ABTestInstanceData tempTestInstance = this.abTestUserData.currentInstance.Clone();
                            //Clear current test and move it to history
                            this.moveCurrentTestToHistory(i_response.TestStatus);

                            //Finish with exit test
                            this.finishWithExitTest(tempTestInstance);

                        }
                        break;
                    default:
                        {
                            //Set ANALYTICS info...ignoring...
                            this.setABTestDataToAnalyticsPayload();
                            //Finish silently
                            this.finishSilently();
                        }
                        break;
                }
            }
            //If not set ANALYTICS info and silently ends...
            else
            {
                //Set ANALYTICS info
                this.setABTestDataToAnalyticsPayload();

                //Finish silently...
                this.finishSilently();
            }
        }

        //GetTestStatus Service's error handler
        private void getTestStatusServiceErrorHandler(ErrorResponse i_response, string i_rawMessage)
        {
            Loggable.Info($"GetTestStatus API call returned ERROR. [{i_rawMessage}]");

            //If in test, send analytics info...
            if (this.abTestUserData != null && this.abTestUserData.currentInstance != null && this.abTestUserData.currentInstance.TestInstanceStatus == ABTestServiceConsts.ACCEPTED_STATUS)
            {
                this.setABTestDataToAnalyticsPayload();
            }

            //Finish with silence
            this.finishSilently();
        }
        #endregion

        #region Local persisted config management

        private void readLocalABTestServiceConfigData()
        {
            //load dos dados locais do config do test
            string abTestServiceConfigDataSerialized = this.persistenceService.GetString("sttg/abservice/config", null);

            //Inicializes obj
            if (this.abTestServiceConfigData == null)
            {
                this.abTestServiceConfigData = new ABTestConfigData()
                {
                    LastRegisterCalledTimestamp = -1,
                    ForcedExitButNotNotifiedTestKeyList = null
                };
            }

            if (!string.IsNullOrEmpty(abTestServiceConfigDataSerialized))
            {
                this.abTestServiceConfigData = JsonConvert.DeserializeObject<ABTestConfigData>(abTestServiceConfigDataSerialized);

                Loggable.Info($"Local persisted ab test service configuration data read [{abTestServiceConfigDataSerialized}]");
            }
        }

        private void readLocalABTestInstanceData()
        {
            //load dos dados locais do config do test
            string abTestUserDataSerialized = this.persistenceService.GetString("sttg/abservice/abconfig", null);

            //Inicializes obj
            if (this.abTestUserData == null)
            {
                this.abTestUserData = new ABTestUserData();
            }

            if (!string.IsNullOrEmpty(abTestUserDataSerialized))
            {
                this.abTestUserData.currentInstance = JsonConvert.DeserializeObject<ABTestInstanceData>(abTestUserDataSerialized);

                Loggable.Info($"Local persisted test instance data read [{abTestUserDataSerialized}]");
            }
            else
            {
                this.abTestUserData = new ABTestUserData();
            }
        }

        private void readLocalABTestInstanceHistoryData()
        {
            //load dos dados locais do config do test
            string abTestUserDataHistorySerialized = this.persistenceService.GetString("sttg/abservice/abtest_history", null);

            //Inicializes obj
            if (this.abTestUserData == null)
            {
                this.abTestUserData = new ABTestUserData();
            }

            if (!string.IsNullOrEmpty(abTestUserDataHistorySerialized))
            {
                this.abTestUserData.historyData = JsonConvert.DeserializeObject<List<ABTestInstanceHistoryData>>(abTestUserDataHistorySerialized);

                Loggable.Info($"Local persisted test instance history data read [{abTestUserDataHistorySerialized}]");
            }
        }

        private void persistLocalABTestServiceConfigData()
        {
            if (this.abTestServiceConfigData != null)
            {
                string testServiceConfigSerialized = JsonConvert.SerializeObject(this.abTestServiceConfigData);
                this.persistenceService.SetString("sttg/abservice/config", testServiceConfigSerialized, true);

                Loggable.Info($"Local persisted ab test service configuration data updated [{testServiceConfigSerialized}]");
            }
        }

        private void persistLocalCurrentABTestInstanceData()
        {
            if (this.abTestUserData != null)
            {
                string testInstanceSerialized = JsonConvert.SerializeObject(this.abTestUserData.currentInstance);
                this.persistenceService.SetString("sttg/abservice/abconfig", testInstanceSerialized, true);

                Loggable.Info($"Local persisted test instance data updated [{testInstanceSerialized}]");
            }
        }

        private void persistLocalCurrentABTestInstanceHistoryData()
        {
            string abTestUserDataHistorySerialized = JsonConvert.SerializeObject(this.abTestUserData.historyData);
            this.persistenceService.SetString("sttg/abservice/abtest_history", abTestUserDataHistorySerialized, true);

            Loggable.Info($"Local persisted test instance history data updated [{abTestUserDataHistorySerialized}]");
        }
        #endregion

        #region Tests Containers interactions
        //TestSlugs containers management
        private void runCurrentTestClientImplementationRegisterSuccess(ABTestInstanceData i_testInstanceData)
        {
            if (!string.IsNullOrEmpty(i_testInstanceData.TestSlug) && testImplMap.ContainsKey(i_testInstanceData.TestSlug))
            {
                testImplMap[i_testInstanceData.TestSlug].RegisterSuccessHandler(i_testInstanceData);
            }
        }

        private void runCurrentTestClientImplementationExitTest(ABTestInstanceData i_testInstanceData)
        {
            if (!string.IsNullOrEmpty(i_testInstanceData.TestSlug) && testImplMap.ContainsKey(i_testInstanceData.TestSlug))
            {
                testImplMap[i_testInstanceData.TestSlug].ExitTestHandler(i_testInstanceData.TestKey);
            }
        }
        #endregion

        #region ANALYTICS Data
        private void setABTestDataToAnalyticsPayload()
        {
            if (this.abTestUserData != null && this.abTestUserData.currentInstance != null)
            {
                if (!this.analyticsPayloadSetFlag)
                {
                    //Add test config info...
                    ((AnalyticsService)this.analyticsService).AddConfigFromContext(ABTestServiceConsts.Analytics.EVENT_PARAM__TEST_KEY, () =>
                    {
                        return this.abTestUserData.currentInstance.TestKey;
                    });
                    ((AnalyticsService)this.analyticsService).AddConfigFromContext(ABTestServiceConsts.Analytics.EVENT_PARAM__VARIANT_KEY, () =>
                    {
                        return this.abTestUserData.currentInstance.VariantKey;
                    });

                    this.analyticsPayloadSetFlag = true;
                }
            }
        }

        private void clearABTestDataFromAnalyticsPayload()
        {
            ((AnalyticsService)this.analyticsService).RemoveConfigFromContext(ABTestServiceConsts.Analytics.EVENT_PARAM__TEST_KEY);
            ((AnalyticsService)this.analyticsService).RemoveConfigFromContext(ABTestServiceConsts.Analytics.EVENT_PARAM__VARIANT_KEY);

            this.analyticsPayloadSetFlag = false;
        }

        //Track event client forced exit current test
        private void sendForcedToExitCurrentTestAnalyticsEvent(string i_servogramID, string i_testKey)
        {
            Dictionary<string, string> eventPayload = new Dictionary<string, string>()
            {
                {"servogram_id", i_servogramID },
                {ABTestServiceConsts.Analytics.EVENT_PARAM__TEST_KEY, i_testKey }
            };
            this.analyticsService.TrackEvent("abtest_forced_exit", eventPayload);
        }
        #endregion

        #region Private helpers members
        private void moveCurrentTestToHistory(string i_newTestStatus)
        {
            if (this.abTestUserData != null && this.abTestUserData.currentInstance != null)
            {
                //Reads test history data...
                this.readLocalABTestInstanceHistoryData();

                //Inicializes history list
                if (this.abTestUserData.historyData == null)
                {
                    this.abTestUserData.historyData = new List<ABTestInstanceHistoryData>();
                }

                //Create an history an element for abTestUserData.currentInstance
                var newHistoryData = new ABTestInstanceHistoryData(this.abTestUserData.currentInstance.Clone(), TimeUtils.GetEpochTimestamp().ToString(), VelveTor.AppVersion, VelveTor.AppBuildNumber.ToString());

                //Releases user from a/b test.
                this.abTestUserData.currentInstance = null;

                //add history data to list
                this.abTestUserData.historyData.Add(newHistoryData);

                //Persist to local cache
                this.persistLocalCurrentABTestInstanceData();
                this.persistLocalCurrentABTestInstanceHistoryData();
            }
        }
        #endregion

        #region External handlers
        private void finishWithSuccess()
        {
            Loggable.Info("Finishing AB Test flow with success");

            //Flags update
            this.isABTestLoading = false;
            this.isABTestLoaded = true;

            //Calls external register test success handler
            this.onRegisterSuccessExternalHandler(this.abTestUserData.currentInstance);

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-register-test-success", new Dictionary<string, object>
            {
                { "testInstanceData", this.abTestUserData.currentInstance }
            });

            //Calls external test boot flow completed handler
            this.onABTestBootFlowCompletedExternalHandler();

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-test-boot-flow-completed", null);
        }

        private void finishWithError(int i_errorCode, string i_errorMessage)
        {
            Loggable.Info("Finishing AB Test flow with error");

            //Flags update
            this.isABTestLoading = false;
            this.isABTestLoaded = true;

            //Calls external register test error handler
            this.onRegisterErrorExternalHandler(i_errorCode, i_errorMessage);

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-register-test-error", new Dictionary<string, object>
            {
                { "errorCode", i_errorCode },
                { "errorMessage", i_errorMessage }
            });

            //Calls external test boot flow completed handler
            this.onABTestBootFlowCompletedExternalHandler();

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-test-boot-flow-completed", null);
        }

        private void finishWithExitTest(ABTestInstanceData i_testInstance)
        {
            Loggable.Info("Finishing AB Test flow with exit test");

            //Flags update
            this.isABTestLoading = false;
            this.isABTestLoaded = true;

            //Call current clientside existing test implementation
            this.runCurrentTestClientImplementationExitTest(i_testInstance);

            this.onExitTestExternalHandler(i_testInstance.TestKey);

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-exit-test", new Dictionary<string, object>
            {
                { "testInstance", i_testInstance}
            });

            //Calls external test boot flow completed handler
            this.onABTestBootFlowCompletedExternalHandler();

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-test-boot-flow-completed", null);
        }

        private void finishSilently()
        {
            Loggable.Info("Finishing AB Test flow with silently");
            //Flags update
            this.isABTestLoading = false;
            this.isABTestLoaded = true;

            //Calls external test boot flow completed handler
            this.onABTestBootFlowCompletedExternalHandler();

            //Dispatch internal service event
            EventDispatcher.DispatchEvent("ab-test-boot-flow-completed", null);
        }
        #endregion

        #region Context management methods
        private void readTestImplementationsFromContext()
        {
            BrataRen.Framework.Context.Context context = BrataRen.Framework.Context.Context.GetInstance();

            //tries to read test implementations from context...
            if (context.GetData("ctx/abservice", "testimplementations") != null)
            {
                List<ITestImpl> listTestImpls = (List<ITestImpl>)context.GetData("ctx/abservice", "testimplementations");

                for (int i = 0; i < listTestImpls.Count; i++)
                {
                    testImplMap[listTestImpls[i].TestSlug] = listTestImpls[i];
                }

                Loggable.Info($"Read KEY__TEST_IMPLEMENTATIONS from context with {listTestImpls.Count} implementations.");
            }
        }
        #endregion

        #region Extra functions
        private void checkIfTestKeyInForcedExitButNotNotifiedTestKeyList(string i_testKey, out bool i_found, out int i_foundIndex)
        {
            i_found = false;
            i_foundIndex = 0;

            if (this.abTestServiceConfigData != null && this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList != null && this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList.Count > 0)
            {
                foreach (string testKeyInList in this.abTestServiceConfigData.ForcedExitButNotNotifiedTestKeyList)
                {
                    if (testKeyInList == i_testKey)
                    {
                        i_found = true;
                        break;
                    }
                    else
                    {
                        i_foundIndex++;
                    }
                }
            }
        }
        #endregion

    }
}
