/*
 * Keeps a fixed width-by-height grid of cell entities, maps cell coordinates to world positions
 * and tracks which entity occupies each cell. It also chooses attack targets and one-column moves
 * for battle entities. A single shared instance reads its dimensions and scoring factors from the
 * BattleConfig supplied by the DataProvider service when it is built, and Initialize must fill the
 * grid before any lookup. Targeting scans the cells within attack range for live enemies and picks
 * the lowest weighted distance. When none is in range, the nearest enemy column gives a direction
 * for a one-column step, which overwrites the entity's grid cell and hands the start and end cells
 * to BattleMoveHelper.
 */
using UnityEngine;
using BrataRen.Framework.Services;
using System.Collections.Generic;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Battle.Components;

namespace BrataRen.MergeKingdom.Battle
{
    /// <summary>
    /// Pairs a candidate target with its weighted distance score; GetTarget keeps the lowest.
    /// </summary>
    public class TargetHero
    {
        public float score;
        public GameEntity targetEntity;
        public TargetHero(float score, GameEntity target)
        {
            this.score = score;
            targetEntity = target;
        }
    }

    /// <summary>
    /// The constructor of the shared instance looks up services, so DataProvider and ObjectFactory
    /// must be registered before that instance is created.
    /// </summary>
    public class BattleGridSystem
    {
        /// <summary>
        /// Public and not assigned within this class; BattleEntityHelper.NoteEntityDead reads it.
        /// </summary>
        public BattleSystem battleSystem;

        ObjectFactory objectFactory;
        private static readonly BattleGridSystem Instance = new BattleGridSystem();

        UnityEngine.Vector3 topLeftPos;
        /// <summary>
        /// Row-major: the cell at column c, row r lives at index c + r * width.
        /// </summary>
        GameEntity[] gridEntities;

        readonly int width, height;
        readonly float fCellWidth, fCellHeight;
        private BattleConfig config;

        /// <summary>
        /// Added to every world position; set through SetCameraPosition.
        /// </summary>
        private Vector3 cameraOffset = new Vector3();

        public BattleGridSystem()
        {
            var dataProvider = ServiceLocator.Instance.GetService<DataProvider>();
            objectFactory = ServiceLocator.Instance.GetService<ObjectFactory>();
            topLeftPos = new Vector3();

            config = dataProvider.GetBattleConfig();
            width = config.width;
            height = config.height;

            fCellWidth = config.cellWidth;
            fCellHeight = config.cellHeight;

            gridEntities = new GameEntity[width * height];

            // Width 10 and cell width 1 put column 0 at x = -4 and column 9 at x = 5; height 6 and
            // cell height 1 put row 0 at y = 2 plus battleGridYOffset, with rows going downward.
            topLeftPos.x = -(width - 2) * 0.5f * fCellWidth;
            topLeftPos.y = ((height - 2) * 0.5f * fCellHeight) + config.battleGridYOffset;
        }

        public static BattleGridSystem GetInstance()
        {
            return Instance;
        }

        public void Initialize()
        {
            UnityEngine.Debug.Log("[BattleGrid] >>>>>> Init");
            int i, j;
            int k = 0;
            // Rows outer and columns inner, so k matches the column + row * width index used by
            // the lookups.
            for (j = 0; j < height; j++)
            {
                for (i = 0; i < width; i++)
                {
                    gridEntities[k] = objectFactory.CreateBattleGridCell(i, j);
                    ++k;
                }
            }
        }

        public void SetCameraPosition(Vector3 cameraPos)
        {
            cameraOffset = cameraPos;
            // The configured z offset is applied once here, on top of the camera's z.
            cameraOffset.z += config.viewZOffset;
        }

        public void Cleanup()
        {
            // Queries the game context for battle-cell entities rather than walking the array, so
            // every BattleCell entity in the context is destroyed.
            var gridEntities = Contexts.sharedInstance.game.GetEntities(GameMatcher.BattleCell);
            foreach (var entity in gridEntities)
            {
                objectFactory.DestroyGameEntity(entity);
            }
        }

        public GameEntity GetCellAtPosition(int column, int row)
        {
            GameEntity result = null;
            // An out-of-range column or row returns null instead of throwing.
            if (column >= 0 && column < width && row >= 0 && row < height)
            {
                int index = column + (row * width);
                result = gridEntities[index];
            }

            return result;
        }

        public GameEntity GetCellAtPosition(CellPos cellPos)
        {
            GameEntity result = null;
            // Uses the same row-major index and returns null when it falls outside the array.
            int index = cellPos.x + (cellPos.y * width);
            if (index >= 0 && index < (width * height))
            {
                result = gridEntities[index];
            }
            return result;
        }

        public GameEntity GetEntityAtCell(CellPos pos)
        {
            GameEntity result = null;
            // Null for an off-grid position or an empty cell.
            var cellEntity = GetCellAtPosition(pos.x, pos.y);
            if (cellEntity != null)
            {
                result = cellEntity.battleCell.occupant;
            }
            return result;
        }

        public void SetEntityAtCell(CellPos cellPos, GameEntity entityToSet = null)
        {
            //warning: if are allowing 2 characters on same cell. In the move to cell end we should remove the resposible cell
            GameEntity cellEntity = GetCellAtPosition(cellPos);
            // Passing null clears the cell; setting an entity also points its battle component
            // back at this cell, while the cell it came from keeps its occupant unless cleared
            // separately.
            if(cellEntity != null)
            {
                cellEntity.battleCell.occupant = entityToSet;

                if (entityToSet != null)
                {
                    entityToSet.battleEntity.gridEntity = cellEntity;
                }
            }
        }

        public UnityEngine.Vector3 GetWorldPosition(CellPos pos)
        {
            UnityEngine.Vector3 vpos = topLeftPos + cameraOffset;
            if (pos == null)
            {
                UnityEngine.Debug.Log("Oh!");
            }
            // Column adds to x and row subtracts from y: with top-left (-4, 2), cell width and
            // height 1 and no camera offset, cell (2,1) maps to (-2, 1).
            vpos.x += (pos.x * fCellWidth);
            vpos.y -= (pos.y * fCellHeight);
            return vpos;
        }

        public UnityEngine.Vector3 GetWorldPosition(CellPos fromPos, CellPos toPos, float fAmount)
        {
            // fAmount 0 gives the start cell's position and 1 the end cell's; Vector3.Lerp clamps
            // values outside [0,1].
            return UnityEngine.Vector3.Lerp(GetWorldPosition(fromPos), GetWorldPosition(toPos), fAmount);
        }

        public bool InRangeOfTarget(GameEntity heroEntity)
        {
            bool bInRange = false;

            GameEntity attackTargetEntity = null;
            // The chosen target is discarded; only whether any enemy is in range matters.
            bInRange = GetTarget(heroEntity, ref attackTargetEntity);

            return bInRange;
        }

        public bool GetTarget(GameEntity heroEntity, ref GameEntity targetEntity)
        {
            bool bInRange = false;
            int x, y, columnDist, nRowDist;
            float score;

            var range = heroEntity.characterStats.Controller.GetAttackRange();

            List<TargetHero> targets = new List<TargetHero>();
            int basex = heroEntity.battleEntity.gridEntity.battleCell.pos.x;
            int basey = heroEntity.battleEntity.gridEntity.battleCell.pos.y;
            // Columns are clamped to the grid and limited to attack range, but every row is
            // scanned, so row distance affects only the score, not eligibility.
            int minx = UnityEngine.Mathf.Max(basex - range, 0);
            int maxx = UnityEngine.Mathf.Min(basex + range, config.width - 1);
            for (y = 0; y < height; y++)
            {
                //different for a movement grid!
                nRowDist = UnityEngine.Mathf.Abs(basey - y);
                for (x = minx; x <= maxx; x++)
                {
                    columnDist = UnityEngine.Mathf.Abs(basex - x);
                    var entity = GetEntityAtCell(new CellPos(x, y));
                    if (entity != null)
                    {
                        if (BattleEntityHelper.CanBeTargetted(entity))
                        {
                            if (BattleEntityHelper.IsMyEnemy(heroEntity, entity))
                            {
                                // Lower is better: with targetColumnFactor 1 and targetRowFactor
                                // 2, an enemy two columns away on the same row scores 2 and beats
                                // one a column and a row away, which scores 3.
                                score = (columnDist * config.targetColumnFactor) + (nRowDist * config.targetRowFactor);
                                targets.Add(new TargetHero(score, entity));
                            }
                        }
                    }
                }
            }

            // Reset even when nothing is found, so callers get null alongside a false result.
            targetEntity = null;
            if (targets.Count > 0)
            {
                float closestScore = float.MaxValue;
                foreach (TargetHero hero in targets)
                {
                    // Strict comparison keeps the first of equal scores, in scan order of row 0
                    // first and then left to right.
                    if (hero.score < closestScore)
                    {
                        closestScore = hero.score;
                        targetEntity = hero.targetEntity;
                    }
                }
                bInRange = true;
            }
            return bInRange;
        }

        public DestinationResult FindDestination(GameEntity heroEntity, ref GameEntity destCell)
        {
            DestinationResult destResult = DestinationResult.CantFindTarget;
            // When in range, destCell is left untouched; when out of range and no enemy column
            // exists, it is also left untouched and CantFindTarget is returned.
            if (InRangeOfTarget(heroEntity))
            {
                destResult = DestinationResult.InRange;
            }
            else
            {
                int nDirection = FindNearestEnemyColumnDirection(heroEntity);
                if (nDirection != 0)
                {
                    // One column toward the nearest enemy column on the current row; the chosen
                    // cell is not checked for an occupant.
                    destCell = GetCellAtPosition(heroEntity.battleEntity.gridEntity.battleCell.pos.x + nDirection, heroEntity.battleEntity.gridEntity.battleCell.pos.y);
                    destResult = DestinationResult.FoundTarget;
                }
            }
            return destResult;
        }

        public DestinationResult FindDestinationRegardlessOfExistingTargets(GameEntity hero, ref GameEntity destcell)
        {
            DestinationResult destResult = DestinationResult.CantFindTarget;

            // Skips the in-range check, so the entity steps toward the nearest enemy column even
            // when a target is already reachable.
            int nDirection = FindNearestEnemyColumnDirection(hero);
            if (nDirection != 0)
            {
                var heropos = hero.battleEntity.gridEntity.battleCell.pos;
                destcell = GetCellAtPosition(heropos.x + nDirection, heropos.y);
                destResult = DestinationResult.FoundTarget;
            }
            return destResult;
        }

        /// <summary>
        /// Searches outwards column by column from the source hero and returns the direction (+1 or -1)
        /// of the nearest column holding an enemy that can be targetted, or 0 if there is none.
        /// </summary>
        public int FindNearestEnemyColumnDirection(GameEntity heroEntity)
        {
            int nDirection = 0;
            bool bFound = false;
            int sourceColumn = heroEntity.battleEntity.gridEntity.battleCell.pos.x;
            int offset = 1;
            // Each pass widens the offset by one and checks the column to the right, then the
            // column to the left. If both hold a valid enemy at the same offset, the left check
            // runs last and -1 wins.
            while (!bFound)
            {
                CellPos pos = new CellPos();
                pos.x = sourceColumn + offset;
                if (pos.x < width)
                {
                    for (int j = 0; j < height; j++)
                    {
                        pos.y = j;
                        GameEntity testEntity = GetEntityAtCell(pos);
                        if (IsValidEnemy(heroEntity, testEntity))
                        {
                            bFound = true;
                            nDirection = +1;
                            break;
                        }
                    }
                }

                pos.x = sourceColumn - offset;
                if (pos.x >= 0)
                {
                    for (int j = 0; j < height; j++)
                    {
                        pos.y = j;
                        GameEntity testEntity = GetEntityAtCell(pos);
                        if (IsValidEnemy(heroEntity, testEntity))
                        {
                            bFound = true;
                            nDirection = -1;
                            break;
                        }
                    }
                }

                // Stops once both columns lie off the grid: width 5 and source column 1 give up at
                // offset 4, when column 5 and column -3 are both outside.
                if ((sourceColumn + offset >= width) && ((sourceColumn - offset) < 0))
                {
                    bFound = true; //we have given up, will start moving toward heart in direction of d=0
                }

                offset += 1;
            }
            return nDirection;
        }

        public bool IsValidEnemy(GameEntity heroEntity, GameEntity testEntity)
        {
            bool bResult = false;

            // Empty cells yield false before the targetability and side checks, which read the
            // entity's components.
            if (testEntity != null)
            {
                if (BattleEntityHelper.CanBeTargetted(testEntity))
                {
                    if (BattleEntityHelper.IsMyEnemy(heroEntity, testEntity))
                    {
                        bResult = true;
                    }
                }
            }

            return bResult;
        }

        public DestinationResult RequestSetDestination(GameEntity heroEntity)
        {
            // The start cell is saved first because FindDestination writes the new cell straight
            // into the entity's gridEntity through the ref argument.
            GameEntity basestartCell = heroEntity.battleEntity.gridEntity;
            DestinationResult result = FindDestination(heroEntity, ref heroEntity.battleEntity.gridEntity);

            // Only a real step sets up movement; InRange and CantFindTarget leave the entity where
            // it is.
            if (result == DestinationResult.FoundTarget)
            {
                BattleMoveHelper.SetMovement(heroEntity, basestartCell.battleCell.pos, heroEntity.battleEntity.gridEntity.battleCell.pos);
            }
            return result;
        }

        //this just simulates an approach to get to our target, rather than having them wait patiently around!
        //it is possible they don't get their own row if all occupied so to make them seem more responsive we make them just head towards
        //the column (if anyone is on that col- otherwise they only head towards the right center (def column)) 
        //regardless of the row!
        public DestinationResult InsistSetDestination(GameEntity hero)
        {
            // The start position is captured before the ref call overwrites gridEntity with the
            // destination cell.
            var ogstartpos = hero.battleEntity.gridEntity.battleCell.pos;
            var result = FindDestinationRegardlessOfExistingTargets(hero, ref hero.battleEntity.gridEntity);
            if(result == DestinationResult.FoundTarget)
            {
                BattleMoveHelper.SetMovement(hero, ogstartpos, hero.battleEntity.gridEntity.battleCell.pos);
            }
            return result;
        }

        //moves to the start pos, we bypass jump on this feature
        public DestinationResult SetupMoveToStartPos(GameEntity heroEntity)
        {
            DestinationResult result;
            // Both points get the same column and row, so SetMovement receives identical start and
            // end cells at the deploy position.
            CellPos pointA = new CellPos(), pointB = new CellPos();
            BattleEntityComponent battleEntity = heroEntity.battleEntity;

            //clone calculation is slightly different as we deploy from back rather than front
            if (battleEntity.side == Side.Ally)
            {
                pointB.x = heroEntity.battleMovement.initialDeployPos;
                pointA.x = pointB.x;
            }
            else
            {
                // Enemy deploy columns are mirrored from the right edge: width 10 with
                // initialDeployPos 0 gives column 9, and 2 gives column 7.
                pointB.x = width - (heroEntity.battleMovement.initialDeployPos + 1);
                pointA.x = pointB.x;
            }
            pointB.y = heroEntity.battleMovement.initialRow;
            pointA.y = heroEntity.battleMovement.initialRow;
            BattleMoveHelper.SetMovement(heroEntity, pointA, pointB);
            result = DestinationResult.FoundTarget;

            return result;
        }

        public DestinationResult SetupMoveBack(GameEntity heroEntity, int moveamount)
        {
            CellPos startpos = heroEntity.battleEntity.gridEntity.battleCell.pos;
            // Moving back decreases x for allies and increases it for enemies.
            int newx = startpos.x + ((heroEntity.battleEntity.side == Side.Ally) ? -moveamount : moveamount);
            int firstX = this.config.heroStartOffset;
            int lastX = width - (this.config.heroStartOffset + 1);
            // Clamps to the start columns: width 10 with heroStartOffset 1 allows columns 1 to 8,
            // so an ally at column 2 moving back 3 stops at 1.
            if (newx < firstX)
            {
                newx = firstX;
            }
            else if (newx > lastX)
            {
                newx = lastX;
            }

            CellPos destpos = new CellPos(newx, startpos.y);
            BattleMoveHelper.SetMovement(heroEntity, startpos, destpos);

            return DestinationResult.FoundTarget;
        }

        /// <summary>
        /// The player start column equals the offset, while GetEnemyStartX mirrors it from the
        /// right edge, so width 10 with offset 1 gives 1 and 8.
        /// </summary>
        public int GetPlayerStartX(int offset)
        {
            return offset;
        }

        public int GetEnemyStartX(int offset)
        {
            return width - (offset + 1);
        }

        public void ClearOccupancy()
        {
            // Requires Initialize to have filled every slot; the cell entities remain, and only
            // their occupants are cleared.
            for (int i = 0; i < (width * height); i++)
            {
                gridEntities[i].battleCell.occupant = null;
            }
        }
    }
}
