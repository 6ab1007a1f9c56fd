/*
 * Rebuilds the player's hero team from owned knight objects when the saved team is missing or has
 * fewer than five entries.
 */
using System;
using System.Collections.Generic;
using BrataRen.MergeKingdom.Components;

namespace BrataRen.MergeKingdom.Data {
	public class VersionBlock_1_23_0_to_1_24_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(toVersion, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
            PlayerData player = persistenceManager.PlayerData;
			// A team of 3 is discarded and rebuilt, not topped up; five or more entries are left
			// as they are.
			if (player.teamHeroes == null || player.teamHeroes.Count == 0 || player.teamHeroes.Count < 5) {
                player.teamHeroes = new List<string>();
                foreach (PlayerKnightObject knight in persistenceManager.GetPlayerKnightObjects()) {
                    // Keeps the first five distinct ids in list order; with fewer knights, the
                    // team stays short.
                    if (player.teamHeroes.Count < 5 && !player.teamHeroes.Contains(knight.id)) {
                        player.teamHeroes.Add(knight.id);
                    }
                }
			}

			didReset = false;
		}
	}
}
