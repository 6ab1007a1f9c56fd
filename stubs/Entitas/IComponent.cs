// Stand-in for the Entitas ECS library (not on NuGet): the marker interface every component
// class implements.
namespace Entitas
{
    public interface IComponent
    {
    }
}
