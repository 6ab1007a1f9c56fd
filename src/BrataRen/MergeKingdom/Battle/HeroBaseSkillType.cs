/*
 * Base attack styles for heroes, either melee or ranged.
 */
namespace BrataRen.MergeKingdom.Battle
{
    public enum HeroBaseSkillType
    {
        MELEE,
        RANGED
    }
}
