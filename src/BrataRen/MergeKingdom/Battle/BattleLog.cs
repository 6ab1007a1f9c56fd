/*
 * Holds per-category battle log settings: a tag, plus flags for writing to file and to console.
 * These are indexed by LogType, alongside a static writer and a file path in Unity's persistent
 * data folder. As shown, Initialise, Cleanup and Add take no action.
 */
using System.IO;
using BrataRen.Framework.Services;
using UnityEngine;

using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Data;

namespace BrataRen.MergeKingdom.Battle{
	public class BattleLog{
		public enum LogType{ Info, Setup, State, Hero, Damage, Skills, kNumLogTypes };

		class LogData{
			public string name;
			public bool bLogToFile, bLogToConsole;

			public LogData(string name, bool bLogToFile, bool bLogToConsole){
				this.name = name;
				this.bLogToFile = bLogToFile;
				this.bLogToConsole = bLogToConsole;
			}
		}

		/// <summary>
		/// Entries follow LogType order, one for each value before kNumLogTypes, so (int)logType
		/// selects the matching tag; a new LogType needs a new entry at the same position.
		/// </summary>
		static LogData[] typeData = new LogData[]{
				new LogData("[INFO]", false, false),
				new LogData("[SETUP]", true, true),
				new LogData("[STATE]", false, false),
				new LogData("[HERO]", true, false),
				new LogData("[DAMAGE]", true, true),
				new LogData("[SKILLS]", true, true)
			};

		static StreamWriter streamWriter;
		static bool bInitialised = false;

		static string filePath = Application.persistentDataPath + "/" + "BattleLog.txt";

		public static void Initialise(){
		}

		public static void Cleanup(){
		}

		public static void Add(LogType logType, string msg){
		}
	}

}//namespace
