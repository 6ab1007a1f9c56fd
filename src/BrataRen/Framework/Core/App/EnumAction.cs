using BrataRen.Framework.Logger;

namespace BrataRen.Framework.Core.App
{
    /// <summary>
    /// Application action states.
    /// </summary>
    public enum EnumAction
    {
        /// <summary>
        /// Install.
        /// </summary>
        INSTALL,

        /// <summary>
        /// Update.
        /// </summary>
        UPDATE
    }
}
