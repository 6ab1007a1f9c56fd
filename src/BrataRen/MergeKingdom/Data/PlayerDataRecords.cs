/*
 * The smaller records inside PlayerData.
 */
using System.Collections.Generic;
using BrataRen.MergeKingdom.Components;

namespace BrataRen.MergeKingdom.Data
{
    public class CummulativeHeroStone
    {
        public string stoneId;
        public int amount;
    }

    /// <summary>
    /// A hero quest the player has: questState is "idle", "in_progress" or "completed".
    /// </summary>
    public class PlayerHeroQuestObject
    {
        public const string STATE_IDLE = "idle";
        public const string STATE_IN_PROGRESS = "in_progress";
        public const string STATE_COMPLETED = "completed";

        public string id;
        public string questState = STATE_IDLE;
        public List<GameObjectType> heroTypes = new List<GameObjectType>();
        public float remainingTime;
    }

    /// <summary>
    /// An item being crafted in a forge slot; the last three fields are filled for the panel.
    /// </summary>
    public class PlayerCraftingObject
    {
        public string id;
        public float remainingTime;
        public float totalTime;
        public string remainTimeFriendly;
        public string imagePath;
        public float lerpTime;
    }

    public class TimedShopSlotData
    {
        public int slotNumber;
        public string shopItemId;
        public int numRemaining;
    }

    public class PlayerDungeonCampaignData
    {
        public List<string> dungeonTeamHeroes = new List<string>();
        public List<DungeonCampaingHeroeHp> dungeonCampaingHeroeHps = new List<DungeonCampaingHeroeHp>();
    }

    /// <summary>
    /// A hero's health left in the dungeon, in percent.
    /// </summary>
    public class DungeonCampaingHeroeHp
    {
        public string heroId;
        public float hpPercentage;
    }

    public class PlayerSagaCampaignData
    {
        public int currentStamina;
        public int staminaCap;
        public List<string> sagaTeamHeroes = new List<string>();
    }

    /// <summary>
    /// A grid cell that is not plain living land: void (typeId below 0), dead (deadHP above 0) or
    /// locked. Cells not listed are living land of type 0.
    /// </summary>
    public class CellData
    {
        public int row;
        public int column;
        public int typeId;
        public float deadHP;
        public int deadLevel;
    }

    /// <summary>
    /// A mission's progress.
    /// </summary>
    public class MissionRecord
    {
        public string id;
        public MissionState currentState;
        public int currentGoalCount;
        public float cooldownTime;
        public float progressDuration;
    }
}
