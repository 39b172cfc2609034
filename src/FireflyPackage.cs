/*
 * Registers the device family's types as singletons in a SimpleInjector container. The device
 * instance and the feature list each get one shared registration that is also appended to
 * collections, so resolving the concrete type or any of those collections yields the same
 * instance.
 */
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Packaging;
using Common.Internal;
using Common.Configurator;

namespace Configurator.Firefly
{
    public class FireflyPackage : IPackage
    {
        public void RegisterServices(Container container)
        {
            // Reusing this one registration for the concrete type and both collections keeps a
            // single instance behind all three. Separate registrations would create separate
            // singletons.
            var deviceInstanceReg = Lifestyle.Singleton.CreateRegistration<FireflyDeviceInstance>(container);
            container.AddRegistration(typeof (FireflyDeviceInstance), deviceInstanceReg);

            container.AppendToCollection(typeof(IDeviceInstance), deviceInstanceReg);
            container.AppendToCollection(typeof(ISupportedBasicEffectInstance), deviceInstanceReg);

            var featureListReg = Lifestyle.Singleton.CreateRegistration<FireflyFeatureList>(container);
            container.AddRegistration(typeof(FireflyFeatureList), featureListReg);
            container.AppendToCollection(typeof(IConfiguratorFeatures), featureListReg);

            container.Register<FireflyFeatureImpl>(Lifestyle.Singleton);
            container.Register<FireflyProfileToDevice>(Lifestyle.Singleton);
            container.Register<DeviceFireflyFeatureImpl>(Lifestyle.Singleton);
            container.Register<DataFireflyFeatureImpl>(Lifestyle.Singleton);
            // The configurator is reachable only through the BaseConfigurator collection.
            container.AppendToCollection(typeof(BaseConfigurator), 
                Lifestyle.Singleton.CreateRegistration<Firefly>(container));
        }
    }
}
