/*
 * Lifecycle states of a backend module: not started, awake, started and destroyed.
 */
using UnityEngine;

using BrataRen.Framework.Context;
using BrataRen.Framework.Http;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.DataPolicy;

using BrataRen.Framework.Core;

using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Logger;
using GameSparks.Api.Responses;
using BrataRen.Framework.Services.Analytics;

namespace BrataRen.Framework.Services.GameBackend
{
    /// <summary>
    /// Unlike EnumServiceStatus, it has no AWAKING, STARTING or DESTROYING states in between;
    /// NOT_STARTED is the zero default.
    /// </summary>
    public enum EnumModuleStatus
    {
        NOT_STARTED,
        AWAKE,
        STARTED,
        DESTROYED
    }
}
