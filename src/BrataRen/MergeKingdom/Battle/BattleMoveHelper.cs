/*
 * Static helpers for moving a hero entity between battle grid cells. SetMovement records the from
 * and to cells on the entity's battleMovement and marks it active. UpdateMovement is then called
 * repeatedly to advance progress and place the entity between the cells until it arrives. IsMoving
 * and ClearMovement read and reset the same state. The file also holds easing curves and a squared
 * cell distance.
 */
using BrataRen.Framework.RandomNumberService;
using BrataRen.Framework.Services;

using UnityEngine;
using BrataRen.Framework.Services.GameBackend;

namespace BrataRen.MergeKingdom.Battle{
	public class BattleMoveHelper {
		public static void SetMovement (GameEntity heroEntity, CellPos fromCell, CellPos toCell) {
			if (fromCell == null || toCell == null) {
				Debug.Log ("We have a null cell being passed into SetMovement");
			}
			heroEntity.battleMovement.fromCell = fromCell;
			heroEntity.battleMovement.toCell = toCell;
			heroEntity.battleMovement.bActive = true;
			
			// Only the column difference sets the speed, so longer moves take proportionally
			// longer: a move of 2 columns gives 0.5, and progress needs twice as many increments
			// to reach 1.
			heroEntity.battleMovement.fSpeedScale = 1f / Mathf.Abs(toCell.x - fromCell.x);

			// The grid occupancy is moved at the start, so the target cell is taken while the hero
			// is still travelling to it.
			BattleGridSystem.GetInstance().SetEntityAtCell(fromCell, null);
			BattleGridSystem.GetInstance().SetEntityAtCell(toCell, heroEntity);
		}

		public static MovementResult UpdateMovement(GameEntity heroEntity, float fIncrement){
			MovementResult result = MovementResult.Invalid;

			heroEntity.battleMovement.fProgress += fIncrement * heroEntity.battleMovement.fSpeedScale;
			
			if (heroEntity.battleMovement.fProgress >= 1f) {
				//Can wrap here
				heroEntity.battleMovement.fProgress -= 1;
				result = MovementResult.Arrived;
				heroEntity.SetPosition (BattleGridSystem.GetInstance ().GetWorldPosition (heroEntity.battleMovement.toCell));
				heroEntity.battleMovement.toCell = null;
				heroEntity.battleMovement.bActive = false;
				
			}else {
				heroEntity.SetPosition (BattleGridSystem.GetInstance ().GetWorldPosition (heroEntity.battleMovement.fromCell, heroEntity.battleMovement.toCell, heroEntity.battleMovement.fProgress));
				result = MovementResult.StillMoving;
			}
			
			return result;
		}
		
		/// <summary>
		/// Only progress and the active flag are reset; the cells and the grid occupancy are left
		/// as SetMovement set them.
		/// </summary>
		public static void ClearMovement(GameEntity heroEntity){
			var entityMove = heroEntity.battleMovement;
			entityMove.fProgress = 0;
			entityMove.bActive = false;
		}

		public static bool IsMoving(GameEntity heroEntity){
			return heroEntity.battleMovement.bActive;
		}

        public static Vector3 SmoothStep(Vector3 startPos, Vector3 endPos, float fLerpVal){
            // Smoothstep 3t²-2t³: t=0.25 gives 0.15625, and t=0.5 gives 0.5.
            float lerp = fLerpVal * fLerpVal * (3.0f - 2.0f * fLerpVal);

			return Vector3.Lerp(startPos, endPos, lerp);
		}
		
		public static Vector3 SmootherStep(Vector3 startPos, Vector3 endPos, float fLerpVal){
            // Smootherstep 6t⁵-15t⁴+10t³ has flat start and end slopes: t=0.25 gives about 0.1035.
            float lerp = fLerpVal * fLerpVal * fLerpVal * (fLerpVal * (fLerpVal * 6f - 15f) + 10f);

			return Vector3.Lerp(startPos, endPos, lerp);
		}
        
        /// <summary>
        /// Squared distance avoids a square root when comparing distances: (1,2) to (4,6) gives
        /// 9+16=25.
        /// </summary>
        public static int GetDistanceSquared(CellPos p1, CellPos p2){
            int distX = p1.x - p2.x;
            int distY = p1.y - p2.y;
            return (distX*distX) + (distY*distY);
        }
	}
}
