/*
 * The GUI's current state: the id of the state whose panels are shown.
 */
namespace BrataRen.Framework.GUI
{
    public class GramGUIState
    {
        public readonly string state;

        public GramGUIState(string i_state)
        {
            state = i_state;
        }
    }
}
