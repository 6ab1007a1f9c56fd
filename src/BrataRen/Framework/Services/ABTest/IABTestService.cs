/*
 * Contracts for A/B testing. A test implementation, identified by its slug, receives the
 * registered test data and is called back when a test is exited. The service exposes the
 * registered test, checks for loading and loaded states, and a forced exit that returns whether it
 * succeeded.
 */
using UnityEngine;

using BrataRen.Framework.Context;
using BrataRen.Framework.Http;
using BrataRen.Framework.Logger;

using BrataRen.Framework.Core;
using BrataRen.Framework.Core.EventSystem;


using static BrataRen.Framework.Services.ABTest.ABTestServiceConsts;
using BrataRen.Framework.Services.DataPolicy;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.ABTest
{
    public interface ITestImpl
    {
        string TestSlug { get; }

        void RegisterSuccessHandler(ABTestInstanceData i_testInstanceData);
        void ExitTestHandler(string i_testKey);
    }


    public interface IABTestService : IService
    {
        ABTestInstanceData GetRegisteredTest();

        bool IsInABTest();
        bool IsABTestLoading();
        bool IsABTestLoaded();

        bool ForceToExitCurrentTest();
    }
}
