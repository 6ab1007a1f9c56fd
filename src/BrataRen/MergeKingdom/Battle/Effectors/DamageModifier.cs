/*
 * Effector subtype that adds no behaviour of its own.
 */
namespace BrataRen.MergeKingdom.Battle.Effectors
{
    public class DamageModifier : Effector
    {

    }
}
