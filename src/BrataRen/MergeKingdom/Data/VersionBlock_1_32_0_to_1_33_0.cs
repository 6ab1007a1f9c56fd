/*
 * For saves older than toVersion, resets tutorials, requests a server trophy reset, saves combat
 * data and reports a reset, with no condition.
 */
using BrataRen.Framework.Logger;
using BrataRen.MergeKingdom.Controllers;

namespace BrataRen.MergeKingdom.Data {
	public class VersionBlock_1_32_0_to_1_33_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(toVersion, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			Framework.Tutorial.TutorialSystem.ResetAllTutorials();
			RemoteMessageController.ResetPlayerTrophyCount(data => {
				GGLogger.GetLogWriter("Global").Info("Success: trophies reset.");
				persistenceManager.LoadServerTrophyDataDebug();

			}, exception => {
			});
			// Called outside the callbacks, so it runs whether or not the trophy request succeeds;
			// the failure callback does nothing.
			persistenceManager.SavePlayerCombatData();
			didReset = true;
		}
	}
}
