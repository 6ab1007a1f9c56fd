// Stand-in for the Entitas ECS library (not on NuGet): the base error of the library and the two
// errors an entity raises when its owners retain or release it out of turn.
using System;

namespace Entitas
{
    public class EntitasException : Exception
    {
        /// <summary>
        /// The hint, when given, follows the message on a new line.
        /// </summary>
        public EntitasException(string message, string hint)
            : base(hint != null ? message + "\n" + hint : message)
        {
        }
    }

    public class EntityIsAlreadyRetainedByOwnerException : EntitasException
    {
        public EntityIsAlreadyRetainedByOwnerException(object entity, object owner)
            : base("'" + owner + "' cannot retain " + entity + "!\nEntity is already retained by this object!",
                "The entity must be released by this object first.")
        {
        }
    }

    public class EntityIsNotRetainedByOwnerException : EntitasException
    {
        public EntityIsNotRetainedByOwnerException(object entity, object owner)
            : base("'" + owner + "' cannot release " + entity + "!\nEntity is not retained by this object!",
                "An entity can only be released from objects that retain it.")
        {
        }
    }
}
