namespace BrataRen.Framework.Tutorial
{
    /// <summary>
    /// One step of a tutorial, handed to a TutorialActionHandler. No step data is read in the
    /// build.
    /// </summary>
    public class TutorialStep
    {
    }
}
