using System;
using System.Collections.Generic;
using System.Linq;
using BrataRen.MergeKingdom.Data.SQLite;
using BrataRen.MergeKingdom.Components;
using BrataRen.Framework.Logger;
using UnityEngine;

namespace BrataRen.MergeKingdom.Data {
	public class KnightUpdateBlock : VersionUpdateBlock {
		public const string KNIGHT_UPDATE_VERSION = "1.17.0";
		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			if (SaveVersionIsLessThan(KNIGHT_UPDATE_VERSION, currSaveVersion)) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			PlayerData player = persistenceManager.PlayerData;
			List<string> knightIds = new List<string>() { "knight", "wizard", "giant", "archer", "bard", "berzerker" };
			List<string> knightPlaceHolderIds = new List<string>() { "knight_hut", "wizard_hut", "giant_hut", "archer_hut", "bard_hut", "berzerker_hut" };
			List<PlayerKnightObject> keptList = new List<PlayerKnightObject>();
			List<PlayerKnightObject> pkoList = persistenceManager.GetPlayerKnightObjects();
			List<PlayerMapObject> pmoList = new List<PlayerMapObject>(persistenceManager.GetPlayerMapObjects());

			int levelHolder = int.MaxValue;
			string lowestHeroId = string.Empty;
			foreach(string heroString in knightIds) {
				List<PlayerKnightObject> heroList = pkoList.FindAll(o => o.id.Contains(heroString));
				// goes through available heroes in save data, determines lowest level
				foreach(PlayerKnightObject pko in heroList) {
					ObjectDataVO obj = dataProvider.GetObject(pko.id);
					if(obj.level < levelHolder) {
						levelHolder = obj.level;
						lowestHeroId = obj.id;
					}
				}
				// now all heroes up to that level should exist, add the right corresponding objects to the keptList based on heroId
				if(levelHolder >= 0 && levelHolder != int.MaxValue) {
					List<PlayerKnightObject>foundHeroes = pkoList.FindAll(o => o.id.Contains(lowestHeroId));
					if(foundHeroes.Count > 0) {
						// eg: we add only one id from knight ids list to the keptList, all duplicates thereafter are ignorable
						keptList.Add(foundHeroes[0]);
						Debug.Log("Saving Knight with home id: " + foundHeroes[0].homeUniqueId);
					}
				}
				levelHolder = int.MaxValue;
			}

			// Sweep through available knight pedestals in player map objects and remove the unnecessary if any
			foreach(string pedestal in knightPlaceHolderIds) {
				var i = pmoList.Count;
				while(i-- > 0) {
					var pmo = pmoList[i];
					if(pmo.id.Contains(pedestal) && keptList.Find(o => o.homeUniqueId == pmo.uniqueId) == null) {
						Debug.Log("DELETING uniqueid: " + pmo.uniqueId);
						pmoList.Remove(pmo);
					}
				}
			}

			persistenceManager.SetPlayerMapObjects(pmoList);
			persistenceManager.SetPlayerKnightObjects(keptList);
			didReset = false;
		}
	}
}
