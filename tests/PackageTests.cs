/*
 * Registers only the Firefly package into an empty container and checks what it contributes. There
 * must be one device instance that also supplies the supported effects, with the expected name,
 * vendor, product id 0xC00, mousemat type and wired flag. There must also be one feature set
 * pointing at that same instance. The feature ids are compared as an ordered sequence, so
 * reordering them in the package fails this test.
 */
using System.Linq;

using Common.Configurator;
using Common.Internal;
using Contract.ChromaSDKLib;
using Contract.Common;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;
using Contract.LedPowerStateLib;
using Contract.LightingEffectsLib;
using Contract.UISettingsLib;
using SimpleInjector;
using Xunit;

namespace Configurator.Firefly.Tests
{
    public class PackageTests
    {
        [Fact]
        public void RegisterServices_AppendsTheMatAndItsFeatures()
        {
            var container = new Container();
            new FireflyPackage().RegisterServices(container);

            var device = Assert.Single(container.GetAllInstances<IDeviceInstance>());
            // Assert.Single fails unless exactly one is registered, and Assert.Same shows that
            // both interfaces come from one object.
            Assert.Same(device, Assert.Single(container.GetAllInstances<ISupportedBasicEffectInstance>()));
            Assert.Equal("Ixtelin Firefly Hard Edition", device.Name);
            Assert.Equal(Constants.IXTELIN_VID, device.Vendor_ID);
            Assert.Equal(0xC00u, device.Product_ID);
            Assert.Equal((uint) DeviceType.Mousemat, device.Type);
            Assert.False(device.IsWireless);
            Assert.Equal(new[] { "static", "breathing", "spectrum", "wave", "audiometer" },
                         ((ISupportedBasicEffectInstance) device).SupportedBasicEffects);

            var features = Assert.Single(container.GetAllInstances<IConfiguratorFeatures>());
            Assert.Same(device, features.DeviceInstance);
            // Device._id is missing from this list, which is why JobTests expects Device commands
            // to be skipped.
            Assert.Equal(new[] { FeatureMode._id, UISettings._id, LedPowerState._id, ChromaSDK._id, LightingEffects._id,
                                 Profile._id, LedBrightness._id, LedPowerSettings._id },
                         features.Features.ToArray());
        }
    }
}
