/*
 * Gives old saves a one-off hard-currency award and clears purchase counts for six early ids, then
 * reports a reset. It runs on its own for saves older than 1.17.1 and is also called directly by
 * GearUpdateBlock.
 */
using System.Collections.Generic;
using BrataRen.MergeKingdom.Data.SQLite;
using BrataRen.MergeKingdom.Components;
using BrataRen.Framework.Logger;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data {
	public class GiveGemsUpdate : VersionUpdateBlock {
		public const string KNIGHT_UPDATE_HOTFIX_VERSION = "1.17.1";
		public const double HARD_CURR_AWARD = 2000;

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(KNIGHT_UPDATE_HOTFIX_VERSION, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			List<string> earlySaplingIds = new List<string>() {
							"summoning_stone_0",
							"wizard_summoning_stone_0",
							"giant_summoning_stone_0",
							"archer_summoning_stone_0",
							"bard_summoning_stone_0",
							"berzerker_summoning_stone_0"
					};

			PlayerData player = persistenceManager.PlayerData;
			// Adds 2000 to whatever balance the save holds, so running it twice would add 4000.
			player.playerHardCurrency += HARD_CURR_AWARD;
			// Make Knights available for purchased on timer
			if (player.objectPurchaseCount != null) {
				foreach (string id in earlySaplingIds) {
					// Ids missing from the dictionary are not added; only existing counts are
					// zeroed.
					if (player.objectPurchaseCount.ContainsKey(id)) {
						player.objectPurchaseCount[id] = 0;
					}
				}
			}

			didReset = true;
		}
	}
}
