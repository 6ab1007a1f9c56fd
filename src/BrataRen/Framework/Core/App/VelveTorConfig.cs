/*
 * Holds the settings an app passes in at startup: an app ID, an optional mode, A/B test callbacks
 * for registration success, registration failure, test exit and boot-flow completion, and a
 * callback for deleting data from the device. Every property has a private setter, so the values
 * are fixed by the public constructor and cannot change afterwards. Validate then checks only the
 * ID before the config is used.
 */
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.DataPolicy;

namespace BrataRen.Framework.Core.App
{
    public class VelveTorConfig
    {
        /// <summary>
        /// Being private, this stops outside code from building a config without going through the
        /// public constructor.
        /// </summary>
        private VelveTorConfig()
        {
        }

        // Constructor
        public VelveTorConfig(string i_velveTorId, ABTestService.RegisterSuccessCallback i_onABTestRegisterSuccessCallback, ABTestService.RegisterErrorCallback i_onABTestRegisterFailCallback, ABTestService.ExitTestCallback i_onABTestExitTestCallback, ABTestService.ABTestBootFlowCompletedCallback i_onABTestBootFlowCompletedCallback, GDPRClientServiceConsts.DeleteDataFromDevice i_onDeleteDataFromDeviceCallback, GGMode? i_mode = null)
        {
            VelveTorID = i_velveTorId;
            OnABTestRegisterSuccessCallback = i_onABTestRegisterSuccessCallback;
            OnABTestRegisterFailCallback = i_onABTestRegisterFailCallback;
            OnABTestExitTestCallback = i_onABTestExitTestCallback;
            OnABTestBootFlowCompletedCallback = i_onABTestBootFlowCompletedCallback;
            OnDeleteDataFromDeviceCallback = i_onDeleteDataFromDeviceCallback;
            Mode = i_mode;
        }

        // App ID
        public string VelveTorID { get; private set; }

        /// <summary>
        /// Null when the constructor's optional mode argument is left out.
        /// </summary>
        public GGMode? Mode { get; private set; }

        public ABTestService.RegisterSuccessCallback OnABTestRegisterSuccessCallback { get; private set; }

        public ABTestService.RegisterErrorCallback OnABTestRegisterFailCallback { get; private set; }

        public ABTestService.ExitTestCallback OnABTestExitTestCallback { get; private set; }

        public ABTestService.ABTestBootFlowCompletedCallback OnABTestBootFlowCompletedCallback { get; private set; }

        public GDPRClientServiceConsts.DeleteDataFromDevice OnDeleteDataFromDeviceCallback  { get; private set; }
        
        public bool Validate()
        {
            // Fails for a null or empty ID; the mode and all five callbacks go unchecked, so a
            // config with null callbacks still passes.
            return !string.IsNullOrEmpty(VelveTorID);
        }
    }
}
