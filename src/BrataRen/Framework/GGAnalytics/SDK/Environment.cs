/*
 * Target environment for analytics, Sandbox or Production; Sandbox is the zero default.
 */
using System;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public enum Environment
    {
        Sandbox,
        Production
    }

}
