/*
 * Holds the game's contexts; sharedInstance is created on first use.
 */
public sealed partial class Contexts
{
    private static Contexts _sharedInstance;

    public static Contexts sharedInstance
    {
        get
        {
            if (_sharedInstance == null)
            {
                _sharedInstance = new Contexts();
            }
            return _sharedInstance;
        }
    }

    public GameContext game;

    public Contexts()
    {
        game = new GameContext();
    }
}
