/// <summary>
/// Plain data holders: a player record with id and flags, nesting trophy, combat and player data
/// strings.
/// </summary>
internal class UserData
{
    public bool isActive;
    public string playerId;
    public GameData gameData;
    public bool isBot;
}

internal class GameData
{
    public string playerData;
    public int numTrophy;
    public string trophyData;
    public string combatData;
}
