/*
 * Bundles a pool's name with its component name and type arrays, and defines the errors raised
 * when a destroyed entity is changed or a component index is added twice or read when absent.
 */
using System;

namespace Entitas
{
    /// <summary>
    /// PoolMetaData holds all meta data that was used to create a pool.
    /// </summary>
    public class PoolMetaData
    {
        public readonly string poolName;
        public readonly string[] componentNames;
        public readonly Type[] componentTypes;

        /// <summary>
        /// Keeps the caller's arrays by reference, so later changes to their elements show through
        /// this object.
        /// </summary>
        public PoolMetaData(string poolName, string[] componentNames, Type[] componentTypes)
        {
            this.poolName = poolName;
            this.componentNames = componentNames;
            this.componentTypes = componentTypes;
        }
    }

    public class EntityIsNotEnabledException : EntitasException
    {
        /// <summary>
        /// Both texts are fixed apart from the caller's message, which gets the not-enabled line
        /// appended on a new line.
        /// </summary>
        public EntityIsNotEnabledException(string message) : base(message + "\nEntity is not enabled!",
            "The entity has already been destroyed. You cannot modify destroyed entities.")
        {
        }
    }

    public class EntityAlreadyHasComponentException : EntitasException
    {
        /// <summary>
        /// Appends the index to the caller's message on a new line; for index 33 it adds "Entity
        /// already has a component at index 33!", and the hint is passed through unchanged.
        /// </summary>
        public EntityAlreadyHasComponentException(int index, string message, string hint)
            : base(
                message + "\nEntity already has a component at index " + index + "!",
                hint)
        {
        }
    }

    public class EntityDoesNotHaveComponentException : EntitasException
    {
        public EntityDoesNotHaveComponentException(int index, string message, string hint)
            : base(
                message + "\nEntity does not have a component at index " + index + "!",
                hint)
        {
        }
    }
}
