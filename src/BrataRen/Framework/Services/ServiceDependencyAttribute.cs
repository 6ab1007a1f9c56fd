using System;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Marks a service field that ServiceLocator fills with the registered service of the given
    /// type before the service's Awake.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ServiceDependencyAttribute : Attribute
    {
        public Type ServiceType { get; private set; }

        public ServiceDependencyAttribute(Type i_serviceType)
        {
            ServiceType = i_serviceType;
        }
    }
}
