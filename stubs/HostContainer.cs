// Stand-in for the host program's container setup: registers the host's parts and the mat, then
// lets the plug-in's package register its services.
using System;

using Common.Configurator;
using Common.DeviceDetection;
using Common.Internal;
using Common.ProfileLib;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;
using Contract.LedPowerStateLib;
using Contract.UISettingsLib;
using SimpleInjector;
using SimpleInjector.Advanced;
using SimpleInjector.Packaging;

namespace Host
{
    public static class HostContainer
    {
        public static Container Build(IPackage package)
        {
            var container = new Container();
            container.RegisterSingleton<ITextLogger>(new ConsoleLogger());
            container.RegisterSingleton<IThreadSafeList<ConnectedDevice>>(new ThreadSafeList<ConnectedDevice>());

            container.AppendToCollection(typeof(IDataProfileResolver),
                Lifestyle.Singleton.CreateRegistration<ProfileStore>(container));
            AppendStore<UISettings>(container, item => item.Device.Product_ID);
            AppendStore<LedBrightness>(container, item => item.Profile.Id);
            AppendStore<LedPowerSettings>(container, item => item.Profile.Id);

            // One mat behind all three device collections, readable by the host as Mat.
            var matReg = Lifestyle.Singleton.CreateRegistration<Mat>(container);
            container.AddRegistration(typeof(Mat), matReg);
            container.AppendToCollection(typeof(IDeviceFeatureResolver<FeatureMode>), matReg);
            container.AppendToCollection(typeof(IDeviceFeatureResolver<LedPowerState>), matReg);
            container.AppendToCollection(typeof(IDeviceFeatureResolver<LedBrightness>), matReg);

            package.RegisterServices(container);
            return container;
        }

        private static void AppendStore<T>(Container container, Func<T, object> key)
        {
            container.AppendToCollection(typeof(IDataFeatureResolver<T>),
                Lifestyle.Singleton.CreateRegistration(() => new RecordStore<T>(key), container));
        }
    }
}
