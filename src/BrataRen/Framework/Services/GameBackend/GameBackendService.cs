/*
 * Defines the backend service contract, which adds, looks up and removes modules by type and
 * reports authentication and availability. It also defines the lifecycle and logger hooks that
 * each module exposes.
 */
using System;
using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services.GameBackend
{
    public interface IGameBackendService : IService
    {
        /// <summary>
        /// The new() constraint means every module type needs a public parameterless constructor,
        /// so the service can create the instance itself.
        /// </summary>
        void AddModule<T>() where T : IGameBackendServiceModule, new();
        /// <summary>
        /// Only the class constraint applies here, so a lookup can ask for an interface type rather
        /// than the concrete module type used in AddModule.
        /// </summary>
        T GetModule<T>() where T : class;
        void RemoveModule<T>();
        Boolean IsAuthenticated {get;}
        Boolean IsAvailable {get;}
    }

    public interface IGameBackendServiceModule
    {
        void Awake();
        void Start();
        void Destroy();
        void SetLogger( LogWriter i_logger );
    }

    /// <summary>
    /// Line logger of the backend layer: Log for its messages, LogMock for the use of a mock adapter.
    /// </summary>
    public static class GameBackendService
    {
        private const string LOG_CATEGORY = "GameBackendService";

        public static void Log( string i_message )
        {
            // The writer is fetched by category on every call rather than kept in a field.
            GGLogger.GetLogWriter( LOG_CATEGORY ).Info( i_message );
        }

        public static void LogMock( string i_message )
        {
            // Mock messages go out at the Custom level with the logger's default mock colour, so
            // they stand apart from ordinary Info lines.
            GGLogger.GetLogWriter( LOG_CATEGORY ).Log( LogLevel.Custom, i_message, GGLogger.DEFAULT_MOCK_LOG_COLOR );
        }
    }
}
