/*
 * One entry of the GUI's back stack: a state or a panel opened by GUINodeSystem.
 */
namespace BrataRen.Framework.GUI
{
    public class GUINode
    {
        public readonly string id;
        public readonly GUINodeType type;
        public readonly string data;

        public GUINode(string i_id, GUINodeType i_type, string i_data)
        {
            id = i_id;
            type = i_type;
            data = i_data;
        }
    }
}
