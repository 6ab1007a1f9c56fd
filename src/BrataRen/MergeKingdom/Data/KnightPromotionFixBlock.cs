/*
 * Migrates saves older than 1.20.0 in two steps. First it syncs each hero hut's promotion level to
 * its data-defined level. Then it either wipes and reloads a low-level player's save or queues
 * spawn actions for missing heroes. The synced map objects are written back before the second
 * step, and didReset reports whether the wipe happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeKingdom.Data.SQLite;
using BrataRen.MergeKingdom.Components;
using BrataRen.Framework.Logger;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data {
	public class KnightPromotionFixBlock : VersionUpdateBlock {
		public const string PROMOTION_FIX_VERSION = "1.20.0";
		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(PROMOTION_FIX_VERSION, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			List<string> knightPlaceHolderIds = new List<string>() { 
				"knight_hut", 
				"wizard_hut", 
				"giant_hut", 
				"archer_hut", 
				"bard_hut", 
				"berzerker_hut" 
			};

			// Works on a copy of the list, which SetPlayerMapObjects writes back below.
			List<PlayerMapObject> pmoList = new List<PlayerMapObject>(persistenceManager.GetPlayerMapObjects());

			// Sweep through available knight pedestals in player map objects and sync their promotion level
			foreach(string pedestal in knightPlaceHolderIds) {
				// Walks indices from Count-1 down to 0: with 3 objects, i becomes 2, 1, 0, then
				// the test 0 > 0 ends the loop.
				var i = pmoList.Count;
				while(i-- > 0) {
					var pmo = pmoList[i];
					// Substring match, so an id such as "knight_hut_0" matches "knight_hut".
					if(pmo.id.Contains(pedestal)) {
						var pmoData = dataProvider.GetObject(pmo.id);
						if (pmoData.level != pmo.promotionLevel) {
							pmo.promotionLevel = pmoData.level;
						}
					}
				}
			}
			// Always false at this point, so the reset branch below depends only on player level.
			didReset = false;
			persistenceManager.SetPlayerMapObjects(pmoList);
			// The caller learns the outcome through the ref flag, not the returned bool.
			ExecuteMissingKnightsFix(dataProvider, persistenceManager, ref didReset);
		}
		/// <summary>
		/// True when the data-provider entry for pko.id has object type got.
		/// </summary>
		private bool IsWarriorType(DataProvider dataProvider, PlayerKnightObject pko, GameObjectType got) {
			if (dataProvider.GetObject(pko.id).objectType == got) {
				return true;
			}
			return false;
		}
		
		private bool IsPedestalType(DataProvider dataProvider, PlayerMapObject pmo, GameObjectType got) {
			if (dataProvider.GetObject(pmo.id).objectType == got) {
				return true;
			}
			return false;
		}
		
		private bool ExecuteMissingKnightsFix(DataProvider dataProvider, PersistenceManager persistenceManager, ref bool didReset) {
			// backup sql data and start fresh if low level user
			int playerLevel = dataProvider.GetPlayerLevelForUI();
			// For example, level 2 triggers backup, delete, clear and reload, while level 3 falls
			// through to the spawn checks.
			if (playerLevel <= 2 && !didReset) {
				MKSqliteWrapper.BackupDatabase();
				persistenceManager.DeletePlayerSave();
				dataProvider.ClearData();
				persistenceManager.LoadPlayerData();
				didReset = true;
				return true;
			}
			
			PlayerData player = persistenceManager.PlayerData;
            // Find returns the first hero object of each type, or null when none exists; only
            // KNIGHT, BARD and WIZARD are checked.
            PlayerKnightObject knightObj =
                player.GetPlayerKnightObjects().Find(o => IsWarriorType(dataProvider, o, GameObjectType.KNIGHT));
            PlayerKnightObject bardObj =
	            player.GetPlayerKnightObjects().Find(o => IsWarriorType(dataProvider, o, GameObjectType.BARD));
            PlayerKnightObject wizObj        =
	            player.GetPlayerKnightObjects().Find(o => IsWarriorType(dataProvider, o, GameObjectType.WIZARD));
			
            if (knightObj == null) {
                // Queues one SPAWN of "knight_hut_0"; id comes from the data lookup while resultId
                // is the literal string.
                player.storedActionData.Add(new ActionData() {
                    id = dataProvider.GetObject("knight_hut_0").id,
                    resultCount = 1,
                    resultId = ("knight_hut_0"),
                    type = ActionType.SPAWN
                });
            }
            if (bardObj == null) {
                player.storedActionData.Add(new ActionData() {
	                id = dataProvider.GetObject("bard_hut_0").id,
	                resultCount = 1,
	                resultId = ("bard_hut_0"),
	                type = ActionType.SPAWN
                });
            }
            if (wizObj == null) {
                player.storedActionData.Add(new ActionData() {
                    id = dataProvider.GetObject("wizard_hut_0").id,
                    resultCount = 1,
                    resultId = ("wizard_hut_0"),
                    type = ActionType.SPAWN
                });
            }

            return false;
		}
	}
}
