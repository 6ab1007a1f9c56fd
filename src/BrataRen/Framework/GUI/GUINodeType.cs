/*
 * Kinds of GUI node, STATE or PANEL; STATE is the zero default.
 */
namespace BrataRen.Framework.GUI
{
    public enum GUINodeType
    {
        STATE,
        PANEL
    }
}
