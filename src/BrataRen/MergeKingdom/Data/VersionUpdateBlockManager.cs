/*
 * Defines the contract every save migration follows and the list of migrations now in use. Each
 * block is asked ShouldExecute with the save and app version strings. If it agrees, Execute
 * changes player data and reports through didReset whether the save was wiped. The base class
 * compares versions numerically with System.Version, so blocks can gate on exact, older or newer
 * versions. The Version_ classes match a save exactly at fromVersion when the app is newer; most
 * then back up the database and wipe and reload the save.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Logger;
using BrataRen.MergeKingdom.Data.SQLite;

namespace BrataRen.MergeKingdom.Data {
	public static class VersionUpdateBlockManager {

		public static readonly double RESET_HARD_CURR_AWARD = 50000;

		/// <summary>
		/// Returns a new list on each call holding one block, with fromVersion and toVersion filled
		/// in so its ShouldExecute can use them.
		/// </summary>
		public static List<VersionUpdateBlock> GetVersionUpdateBlocks() {
			return new List<VersionUpdateBlock> {
					new VersionBlock_1_33_0_to_1_35_0 {
						fromVersion = "1.33.0",
						toVersion = "1.35.0"
					}
			};
		}
	}

	public abstract class VersionUpdateBlock {
		/// <summary>
		/// Both must be parseable by System.Version, such as "1.33.0"; a null or malformed value
		/// throws when a comparison helper parses it.
		/// </summary>
		public string fromVersion;
		public string toVersion;

		public abstract bool ShouldExecute(string currSaveVersion, string currAppVersion);
		/// <summary>
		/// didReset is an out parameter, so every implementation must assign it on all paths.
		/// </summary>
		public abstract void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset);

		/// <summary>
		/// True only when the save version equals fromVersion numerically; "1.33" and "1.33.0" are
		/// not equal, because a missing build part is -1.
		/// </summary>
		public bool AppIsFromVersion(string saveVersion) {
			Version fromVersion = new Version(this.fromVersion);
            Version currVer = new Version(saveVersion);
            
			return currVer.CompareTo(fromVersion) == 0;
		}

		/// <summary>
		/// True when the save is older than targetVersion: target "1.20.0" with save "1.9.5" gives
		/// true because 20 &gt; 9 numerically, while save "1.20.0" gives false.
		/// </summary>
		public bool SaveVersionIsLessThan(string targetVersion, string currSaveVersion) {
			Version compareTo = new Version(targetVersion);
			Version currVer = new Version(currSaveVersion);

			return compareTo.CompareTo(currVer) > 0;
		}

		/// <summary>
		/// Mirror of SaveVersionIsLessThan: true only when the save is newer than targetVersion,
		/// and equal versions give false for both.
		/// </summary>
		public bool SaveVersionIsGreaterThan(string targetVersion, string currSaveVersion) {
			Version compareTo = new Version(targetVersion);
			Version currVer = new Version(currSaveVersion);

			return compareTo.CompareTo(currVer) < 0;
		}

		/// <summary>
		/// Compares against VersionManager.APP_VERSION instead of a save version passed in.
		/// </summary>
		public bool VersionEqualToo(string targetVersion) {
			Version compareTo = new Version(targetVersion);
			Version currVer = new Version(VersionManager.APP_VERSION);

			return compareTo.CompareTo(currVer) == 0;
		}
	}

	public class Version_1_0_0to_1_1_0 : VersionUpdateBlock {
		/// <summary>
		/// Runs only for a save exactly at fromVersion that is older than the app, so each block of
		/// this kind handles a single starting version.
		/// </summary>
		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			// The database is backed up first, then the save is deleted and player data reloaded,
			// and the block reports a reset.
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_1_0to_1_2_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_2_0to_1_3_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			// Unlike the two blocks above, ClearData runs between deleting the save and reloading
			// it.
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_3_0to_1_4_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_4_0to_1_5_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_5_0to_1_6_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			// Only backs up the database; the save is kept and no reset is reported.
			MKSqliteWrapper.BackupDatabase();
			didReset = false;
		}
	}

	public class Version_1_6_0to_1_7_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			// Same as Version_1_5_0to_1_6_0: backup only, no reset.
			MKSqliteWrapper.BackupDatabase();
			didReset = false;
		}
	}

	public class Version_1_6_0to_1_8_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			// Unlike Version_1_6_0to_1_7_0, this block wipes and reloads the save.
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_7_0to_1_8_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			PlayerData player = persistenceManager.PlayerData;
			// AddResource with 0 runs on the current player data before the backup and wipe.
			player.AddResource(GameObjectType.WOOD_PILE, 0);
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}

	public class Version_1_8_0to_1_9_0 : VersionUpdateBlock {

		public override bool ShouldExecute(string currSaveVersion, string currAppVersion) {
			Version saveVer = new Version(currSaveVersion);
			Version appVer = new Version(currAppVersion);

			if(AppIsFromVersion(currSaveVersion) && saveVer.CompareTo(appVer) < 0) {
				return true;
			}

			return false;
		}

		public override void Execute(DataProvider dataProvider, PersistenceManager persistenceManager, out bool didReset) {
			// Same wipe sequence as Version_1_2_0to_1_3_0 through Version_1_4_0to_1_5_0.
			MKSqliteWrapper.BackupDatabase();
			persistenceManager.DeletePlayerSave();
			dataProvider.ClearData();
			persistenceManager.LoadPlayerData();

			didReset = true;
		}
	}
}
