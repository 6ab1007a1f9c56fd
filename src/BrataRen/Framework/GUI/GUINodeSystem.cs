/*
 * The GUI's back stack, as the game's controllers drive it: a state node changes the GUI's state,
 * a panel node opens a popup over it; popping goes back one node. Every instance works on the one
 * stack of the GramGUI registered with the ServiceLocator.
 */
using BrataRen.Framework.Services;

namespace BrataRen.Framework.GUI
{
    public class GUINodeSystem
    {
        private static GramGUI gramGUI
        {
            get { return ServiceLocator.Instance.GetService<GramGUI>(); }
        }

        /// <summary>
        /// Opens a popup; i_keepOpenPanels keeps the popups already open under it.
        /// </summary>
        public void AddPanelNode(string i_panelId, bool i_keepOpenPanels = false)
        {
            gramGUI.PushPanelNode(i_panelId, i_keepOpenPanels);
        }

        /// <summary>
        /// Changes to a state; i_data is kept on its node.
        /// </summary>
        public void AddStateNode(string i_stateId, string i_data = null)
        {
            gramGUI.PushStateNode(i_stateId, i_data);
        }

        public bool PopNode()
        {
            return gramGUI.PopNode();
        }
    }
}
