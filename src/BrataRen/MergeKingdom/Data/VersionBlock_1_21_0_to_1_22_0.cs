/*
 * For saves older than toVersion, blanks the ids of wizard and bard pedestal map objects unless
 * the hero unlock tutorial flag is stored as true.
 */
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.MergeKingdom.Components;

namespace BrataRen.MergeKingdom.Data {
	public class VersionBlock_1_21_0_to_1_22_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(toVersion, currSaveVersion)) {
				return true;
			}
			
			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
            IPersistencyService persistency = ServiceLocator.Instance.GetService<IPersistencyService>();
            
			// A missing flag reads as false, so saves without the flag get those pedestal ids
			// cleared.
			if (!persistency.GetBool("hero_unlock_tutorial", false)) {
				foreach(var pmo in persistenceManager.GetPlayerMapObjects()) {
					if (pmo.id == "wizard_pedestal" || pmo.id == "bard_pedestal") {
						pmo.id = string.Empty;
					}
				}
			}
			didReset = false;
		}
	}
}
