/*
 * View contract for GUI nodes: an initialisation step and an identifier for the instance.
 */
namespace BrataRen.Framework.GUI
{
    /// <summary>
    /// IGramView Interface. It is required for every GUI Nodes.
    /// </summary>
    public interface IGramView
    {
        void Init();

        /// <summary>
        /// Id of the instance.
        /// </summary>
        /// <returns></returns>
        string GetId();
    }
}
