/*
 * Tags a component class, struct or interface with its pool. Repeating the attribute assigns
 * several pools, and leaving out the name gives "Pool".
 */
using System;

namespace Entitas.CodeGenerator
{
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Interface,
        AllowMultiple = true)]
    public class PoolAttribute : Attribute
    {
        public readonly string poolName;

        public PoolAttribute(string poolName = "Pool")
        {
            this.poolName = poolName;
        }
    }
}
