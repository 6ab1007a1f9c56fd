/*
 * End states of an A/B flow, with NONE as the zero default, and whether a test implementation
 * policy is weak or strict.
 */
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.Http;
using BrataRen.Framework.Services.Database;
using UnityEngine;

namespace BrataRen.Framework.Services.ABTest
{
    public enum EnumABFlowEndStatus
    {
        NONE,

        SUCCESS,
        FAIL,

        IN_TEST
    }

    public enum EnumTestImplPolicy
    {
        WEAK,
        STRICT,
    }
}
