/*
 * Collects per-battle statistics: the winner, a duration limit, elapsed time, a quit flag and
 * per-team hero records. Teams holds one SummaryTeamData for Player and one for Opponent, indexed
 * by enum value, and the outer methods forward to them by team. Each team identifies heroes by
 * internal ID, counts adds, survivors and deaths, and counts attacks, ultimates and kills only for
 * heroes still alive.
 */
using BrataRen.MergeKingdom.Data;
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Battle{
	public class BattleSummaryData
	{
		/// <summary>
		/// None has the value -1, which is not a Teams index; GetTeamData(None) throws, and
		/// TeamIsValid can be checked first.
		/// </summary>
		public enum TeamType { None=-1, Player=0, Opponent=1, kNumTeams };
		public class SummaryHeroData
		{
			public long InternalID;
			public GameObjectType ObjType;
			public HeroBattleData DataReceivedFromCamp;
			public string HeroID;
			
			public bool Alive;
			public int NumAutoAttacks;
			public int NumUltimates;
			public int NumKills;
			
			public SummaryHeroData(long id, GameObjectType objtype, HeroBattleData battledata)
			{
				InternalID = id;
				ObjType = objtype;
				DataReceivedFromCamp = battledata;
				// HeroID stays null when either the battle data or its calculation data is
				// missing.
				if (DataReceivedFromCamp != null && DataReceivedFromCamp.heroCalculationData != null) {
					HeroID = DataReceivedFromCamp.heroCalculationData.heroId;
				}
				Alive = true;
				NumAutoAttacks = 0;
				NumUltimates = 0;
				NumKills = 0;
			}
		}
		
		public class SummaryTeamData
		{
			public TeamType Type;
			public int NumAdded;
			public int NumSurvivors;
			public int NumDeaths;
			public List<SummaryHeroData> Heroes;
			
			public SummaryTeamData(TeamType ttype)
			{
				Type = ttype;
				NumAdded = 0;
				NumSurvivors = 0;
				NumDeaths = 0;
				Heroes = new List<SummaryHeroData>();
			}
			
			/// <summary>
			/// A repeated ID is ignored and returns false, so NumAdded counts distinct heroes, and
			/// NumAdded always equals NumSurvivors plus NumDeaths.
			/// </summary>
			public bool AddHero(long id, GameObjectType objtype, HeroBattleData battledata)
			{
				bool bAdded = false;
				SummaryHeroData herodata = FindHero(id);
				if (herodata == null) {
					herodata = new SummaryHeroData(id, objtype, battledata);
					Heroes.Add(herodata);
					NumAdded++;
					NumSurvivors++;
					bAdded = true;
				}
				return bAdded;
			}

			/// <summary>
			/// Returns false for unknown or already dead heroes, so each hero can be counted dead
			/// only once.
			/// </summary>
			public bool KillHero(long id)
			{
				bool bKilled = false;
				SummaryHeroData herodata = FindHero(id);
				if (herodata != null) {
					if (herodata.Alive) {
						herodata.Alive = false;
						NumSurvivors--;
						NumDeaths++;
						bKilled = true;
					}
				}
				return bKilled;
			}

			/// <summary>
			/// Does nothing for unknown or dead heroes.
			/// </summary>
			public void TrackAutoAttack(long id)
			{
				SummaryHeroData herodata = FindHero(id);
				if (herodata != null) {
					if (herodata.Alive) {
						herodata.NumAutoAttacks++;
					}
				}
			}

			public void TrackUltimate(long id)
			{
				SummaryHeroData herodata = FindHero(id);
				if (herodata != null) {
					if (herodata.Alive) {
						herodata.NumUltimates++;
					}
				}
			}

			public void TrackKill(long id)
			{
				SummaryHeroData herodata = FindHero(id);
				if (herodata != null) {
					if (herodata.Alive) {
						herodata.NumKills++;
					}
				}
			}

			private SummaryHeroData FindHero(long id)
			{
				// A linear search that returns the first hero with the ID, or null.
				return Heroes.Find((SummaryHeroData element) => element.InternalID == id);
			}
		}
		
		TeamType			WinningTeam;

		float 				BattleDurationLimit;
		float				BattleTimeElapsed;
        bool                didQuitBattle;

		SummaryTeamData[]	Teams = new SummaryTeamData[(int)TeamType.kNumTeams];
		
		public BattleSummaryData()
		{
            // i is fixed at kNumTeams (2), so teams 0 (Player) and 1 (Opponent) are created.
            for (int i=(int)TeamType.kNumTeams, j=0; j < i; j++){
				Teams[j] = new SummaryTeamData((TeamType)j);
			}

			WinningTeam = TeamType.None;
			didQuitBattle = false;
			BattleDurationLimit = 0f;
			BattleTimeElapsed = 0f;
		}

        public void SetDidQuitBattle(bool didQuitBattle)
        {
            this.didQuitBattle = didQuitBattle;
        }

        public bool GetDidQuitBattle()
        {
            return didQuitBattle;
        }

		public void SetWinner(TeamType winner)
		{
			WinningTeam = winner;
		}

		public TeamType GetWinner()
		{
			return WinningTeam;
		}

		public void SetDuration (float fDuration)
		{
			BattleDurationLimit = fDuration;
		}
		
		public float GetDuration ()
		{
			return BattleDurationLimit;
		}

		public void SetTimeElapsed (float fElapsed)
		{
			BattleTimeElapsed = fElapsed;
		}

		/// <summary>
		/// Adds each frame's delta, whereas SetTimeElapsed overwrites the total.
		/// </summary>
		public void UpdateTimeElapsed (float fDelta)
		{
			BattleTimeElapsed += fDelta;
		}

		public float GetTimeElapsed ()
		{
			return BattleTimeElapsed;
		}
		
		public bool AddHero(TeamType team, long heroid, GameObjectType objtype, HeroBattleData battledata)
		{
			return GetTeamData(team).AddHero(heroid, objtype, battledata);
		}
		
		public bool KillHero(TeamType team, long heroid)
		{
			return GetTeamData(team).KillHero(heroid);
		}

		public void TrackAutoAttack(TeamType team, long heroid)
		{
			GetTeamData(team).TrackAutoAttack(heroid);
		}

		public void TrackUltimate(TeamType team, long heroid)
		{
			GetTeamData(team).TrackUltimate(heroid);
		}

		public void TrackKill(TeamType team, long heroid)
		{
			GetTeamData(team).TrackKill(heroid);
		}

		public SummaryTeamData GetTeamData(TeamType team)
		{
			return Teams[(int)team];
		}
		
		public bool TeamIsValid(TeamType team)
		{
			// True only for Player (0) and Opponent (1).
			return ((int)team > (int)TeamType.None && (int)team < (int)TeamType.kNumTeams);
		}
	}

}//namespace
