/*
 * Configuration step that reports success or failure as a bool.
 */
using BrataRen.Framework.Context;

namespace BrataRen.Framework.Services
{
    public delegate bool ConfigurationFunction();
}
