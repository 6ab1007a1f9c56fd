namespace BrataRen.MergeKingdom.States
{
    /// <summary>
    /// The state machine an entity's State component holds. The states it ran belong to the old
    /// slot battle, which is out of the build, so nothing in the build drives one.
    /// </summary>
    public class StateMachine
    {
    }
}
