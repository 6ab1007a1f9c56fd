using System;
using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Services.GameBackend
{
    public interface IGameBackendService : IService
    {
        void AddModule<T>() where T : IGameBackendServiceModule, new();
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
}
