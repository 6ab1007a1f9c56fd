/*
 * Effector subtype that only runs the base start logic.
 */
namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class ReduceDamage : Effector
    {
        public override void OnStart()
        {
            base.OnStart();
        }
    }
}
