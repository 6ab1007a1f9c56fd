using BrataRen.Framework.Context;
using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Base of the second-generation services: keeps the service's sub-context definition (which
    /// may be null) and a logger named after the concrete service type.
    /// </summary>
    public abstract class AbstractService
    {
        protected readonly ISubContextDef subContextDef;

        protected LogWriter Loggable { get; private set; }

        protected AbstractService(ISubContextDef i_subContextDef)
        {
            subContextDef = i_subContextDef;
            Loggable = GGLogger.GetLogWriter(GetType().FullName);
        }
    }
}
