/*
 * Recomputes the player's cached trophy count and rank id for saves older than toVersion, which
 * must be set by whoever creates the block.
 */
using BrataRen.MergeKingdom.Components;

namespace BrataRen.MergeKingdom.Data {
	public class VersionBlock_1_20_0_to_1_21_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(toVersion, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			persistenceManager.PlayerData.cachedTrophies = persistenceManager.GetNumPlayerTrophies();
			// Reads the cached value stored just above, so the two assignments must stay in this
			// order.
			RankData rankData = dataProvider.GetCurrentRank(persistenceManager.PlayerData.cachedTrophies);
			persistenceManager.PlayerData.rankId = rankData.rankId;
			didReset = false;
		}
	}
}
