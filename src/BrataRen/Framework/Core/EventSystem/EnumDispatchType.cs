namespace BrataRen.Framework.Core.EventSystem
{
    /// <summary>
    /// Event dispatch type.
    /// </summary>
    public enum EnumDispatchType
    {
        /// <summary>
        /// Only once.
        /// </summary>
        ONCE,

        /// <summary>
        /// Continues.
        /// </summary>
        CONTINIOUS
    }
}
