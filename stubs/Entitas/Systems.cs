// Stand-in for the Entitas ECS library (not on NuGet): the system interfaces and the ordered list
// of systems the game's start runs once at start and then every frame.
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem
    {
    }

    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }

    /// <summary>
    /// Runs its systems in the order they were added. A system is an initialize system, an execute
    /// system or both, and each call reaches only the systems of that kind.
    /// </summary>
    public class Systems : IInitializeSystem, IExecuteSystem
    {
        readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();

        public Systems Add(ISystem system)
        {
            var initializeSystem = system as IInitializeSystem;
            if (initializeSystem != null)
                _initializeSystems.Add(initializeSystem);

            var executeSystem = system as IExecuteSystem;
            if (executeSystem != null)
                _executeSystems.Add(executeSystem);

            return this;
        }

        public void Initialize()
        {
            for (int i = 0; i < _initializeSystems.Count; i++)
                _initializeSystems[i].Initialize();
        }

        public void Execute()
        {
            for (int i = 0; i < _executeSystems.Count; i++)
                _executeSystems[i].Execute();
        }
    }
}
