/*
 * For saves older than toVersion, any test variant other than "campaign" gets all tutorials reset
 * and a server trophy reset requested, and the block reports a reset.
 */
using BrataRen.Framework.Logger;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom.Components;
using BrataRen.MergeKingdom.Controllers;
using BrataRen.MergeKingdom.Helpers;

namespace BrataRen.MergeKingdom.Data {
	public class VersionBlock_1_31_2_to_1_32_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(toVersion, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			string aBSegment = ABTestHelpers.GetABTestVariantDataKey();
			// didReset is set before the server call, so it does not depend on the request
			// succeeding.
			didReset = (aBSegment != "campaign");
			if(didReset) {
				Framework.Tutorial.TutorialSystem.ResetAllTutorials();
				RemoteMessageController.ResetPlayerTrophyCount(data => {
					GGLogger.GetLogWriter("Global").Info("Success: trophies reset.");
					persistenceManager.LoadServerTrophyDataDebug();

				}, exception => {
				});
			}
		}
	}
}
