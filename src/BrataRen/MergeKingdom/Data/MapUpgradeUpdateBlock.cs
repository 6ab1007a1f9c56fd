/*
 * Runs the map upgrade service on the player data whenever the save is older than the running app,
 * whatever the versions are, and never reports a reset.
 */
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Building;

namespace BrataRen.MergeKingdom.Data {
	public class MapUpgradeUpdateBlock : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			// For example, save "1.33.0" with app "1.35.0" runs, while equal versions do not.
			if (SaveVersionIsLessThan(currAppVersion, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			global::Game.Scripts.Data.MapUpgradeService upgradeService = ServiceLocator.Instance.GetService<global::Game.Scripts.Data.MapUpgradeService>();
			PlayerData player = persistenceManager.PlayerData;
			upgradeService.UpgradeMap(player);
			didReset = false;
		}
	}
}
