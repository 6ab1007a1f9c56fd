/*
 * Service lifecycle states, in the order awake, start, destroy.
 */
namespace BrataRen.Framework.Services
{
    public enum EnumServiceStatus
    {
        NOT_STARTED,
        AWAKING,
        AWAKE,
        STARTING,
        STARTED,
        DESTROYING,
        DESTROYED
    }
}
