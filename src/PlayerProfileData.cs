/*
 * Read-only holder for a player's profile fields, filled once through the constructor.
 */
using System.Collections.Generic;

public class PlayerProfileData {
    /// <summary>
    /// Stores the dictionaries by reference, so later changes the caller makes to them show through
    /// IDMappings and Segments.
    /// </summary>
    public PlayerProfileData(string displayName, string country, Dictionary<string, string> idMappings, Dictionary<string, string> segments) {
        DisplayName = displayName;
        Country = country;
        IDMappings = idMappings;
        Segments = segments;
    }

    public string DisplayName { get; private set; }
    public string Country { get; private set; }
    public Dictionary<string, string> IDMappings { get; private set; }
    public Dictionary<string, string> Segments { get; private set; }
}
