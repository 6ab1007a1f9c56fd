/*
 * Repairs hut objects' gear slots for saves from a fixed list of versions, and for the oldest of
 * them also runs the gem award. ShouldExecute must run before Execute, since it stores the save
 * version that Execute later compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeKingdom.Data.SQLite;
using BrataRen.MergeKingdom.Components;
using BrataRen.Framework.Logger;

namespace BrataRen.MergeKingdom.Data {
	public class GearUpdateBlock : VersionUpdateBlock {
		private string currSaveVersion;
		public List<string> validVersion = new List<string>{"1.17.0", "1.17.1", "1.17.2", "1.18.0", "1.18.1" };

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			this.currSaveVersion = currSaveVersion;
			if (validVersion.Contains(currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			var playerMapObjects = persistenceManager.GetPlayerMapObjects();
			foreach (var pmo in playerMapObjects) {
				if (pmo.gearSlots != null) {
					ObjectDataVO objectData = dataProvider.GetObject(pmo.id);
					// hotfix for incorrect gears
					if (objectData.isHutObject) {
						var hero = dataProvider.GetCombatData(objectData.hutHarvesterId);
						var index = 0;
						foreach (string gearId in hero.promotionReqGear) {
							// Required gears past the last slot are ignored: a hero with 4
							// required gears and 3 slots updates slots 0 to 2 only.
							if (index < pmo.gearSlots.Count) {
								string defaultGearId = pmo.gearSlots[index].gearId;
								GearData gearData = dataProvider.GetGearData(gearId);
								// Keeps the slot's own gear id in both positions and takes only
								// minHeroLevel from the hero's required gear at the same index.
								pmo.gearSlots[index] = new GearSlot(defaultGearId, defaultGearId, gearData.minHeroLevel);
							}
							index++;
						}
					}
				}
			}
			
			// Of the listed versions only "1.17.0" is older than 1.17.1, so only that save gets
			// the gem award, and didReset then comes from GiveGemsUpdate.
			if (SaveVersionIsLessThan("1.17.1", currSaveVersion)) {
				var gemUpdate = new GiveGemsUpdate();
				gemUpdate.Execute(dataProvider, persistenceManager, out didReset);
			} else {
				didReset = false;
			}
		}
	}
}
