/// <summary>
/// Reports zero components with empty name and type arrays, so any loop over its indices runs no
/// times.
/// </summary>
public static class StatesComponentIds {
    public const int TotalComponents = 0;

    public static readonly string[] componentNames = { };

    public static readonly System.Type[] componentTypes = { };
}
