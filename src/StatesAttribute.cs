/*
 * Tags a component with the "States" pool without the pool name having to be passed.
 */
using Entitas.CodeGenerator;

public class StatesAttribute : PoolAttribute
{
    public StatesAttribute() : base("States")
    {
    }
}
