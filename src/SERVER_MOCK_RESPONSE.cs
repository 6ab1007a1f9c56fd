/*
 * Holds canned server replies as JSON text in verbatim string constants, so code that parses team,
 * map-member, attack and tower replies can run without a live backend. Inside each @-string a
 * doubled quote stands for one quote character, so each value reads as plain JSON.
 */
using UnityEngine;
using UnityEngine.UI;


public static class SERVER_MOCK_RESPONSE
{
    /// <summary>
    /// The owner's id is the same as the first member's id, and teamName holds that same id string.
    /// </summary>
    public const string TEAM = @"
        {
          ""members"": [
            {
              ""externalIds"": {},
              ""id"": ""59e5d22b7d830d0aabccb6d5"",
              ""online"": false
            },
            {
              ""externalIds"": {},
              ""id"": ""59e5d2757d830d0aabccb6d6"",
              ""online"": false
            },
            {
              ""externalIds"": {},
              ""id"": ""59e5d2b87d830d0aabccb6d7"",
              ""online"": true
            }
          ],
          ""owner"": {
            ""externalIds"": {},
            ""id"": ""59e5d22b7d830d0aabccb6d5"",
            ""online"": false
          },
          ""teamId"": ""59e5d22dc5b51e04d4720b22"",
          ""teamName"": ""59e5d22b7d830d0aabccb6d5"",
          ""teamType"": ""ALLIANCE""
        }
    ";

    public const string MAP_MEMBER = @"
    {
        ""name"" : ""BOT"",
        ""trophiesReward"" : 100,
        ""protectionTime"" : 120,
        ""slot"" : 1,
        ""objectId"" : ""keep_0""
    }
    ";

    public const string ATTACK_MEMBER = @"
	{
		""name"" : ""BOT"",
		""trophies"" : 100,
		""trophiesReward"" : 10,
		""protectionTime"" : 100,
		""defence"" : 100
 	}
	";

    /// <summary>
    /// castle_piece_0 is listed twice, so a parser given this reply receives a repeated entry.
    /// </summary>
    public const string DESTROYED_TOWERS = @"
	{
		""destroyedTowers"" : [ ""castle_piece_0"", ""castle_piece_0"", ""castle_piece_1"" ]
	}
	";

    public const string MEMBER_ATTACK_DETAILS = @"
		{
			""units"" : [""knight_0"", ""knight_1""],
			""towers"" : [ ""castle_piece_0"", ""castle_piece_2"" ],
			""keepId"" : ""keep_1""
		}
	";
}
