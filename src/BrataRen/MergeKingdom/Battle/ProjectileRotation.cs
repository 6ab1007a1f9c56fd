/*
 * Projectile rotation modes: NoRotation is 0 and the default, and RotateToFacing is 1.
 */
namespace BrataRen.MergeKingdom.Battle
{
	public enum ProjectileRotation
	{
		NoRotation,
		RotateToFacing,
	}
}
