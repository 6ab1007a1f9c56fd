/*
 * Specialises the factory to string keys and singleton instances, filling itself during Init from
 * the initializer given to the constructor.
 */
namespace BrataRen.Framework.Factory
{
    public class SingletonFactory : AbstractFactory<string, ISingletonInstance>
    {
        public SingletonFactory(IFactoryInitalizer<ISingletonInstance> i_initializer)
        {
            this.initializer = i_initializer;
            this.instanceFactory = true;
        }

        public override bool Init(bool i_storeAsSingleton = false)
        {
            bool initialized = base.Init(i_storeAsSingleton);

            // Instances are loaded only after the base map exists, since Add before Init would be
            // ignored.
            if (initialized == true)
            {
                System.Collections.Generic.List<ISingletonInstance> instanceList = this.initializer.GetAllData();
                foreach (ISingletonInstance instance in instanceList)
                {
                    // Each instance is stored under its own key; in singleton mode a repeated key
                    // keeps the first instance.
                    this.Add(instance.GetSingletonKey(), instance);
                }
            }
            return initialized;
        }
    }
}
