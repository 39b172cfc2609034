/*
 * Lists the Guid of each feature the device supports and exposes that list through
 * IConfiguratorFeatures; Firefly's constructor copies these ids into its own Features.
 */
using System;
using System.Collections.Generic;

using Common.Configurator;
using Common.Internal;
using Contract.ChromaSDKLib;
using Contract.Common;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerStateLib;
using Contract.LedPowerSettingsLib;
using Contract.LightingEffectsLib;
using Contract.UISettingsLib;

namespace Configurator.Firefly
{
    public class FireflyFeatureList : List<Guid>, IConfiguratorFeatures
    {
        public FireflyFeatureList(FireflyDeviceInstance instance)
        {
            Add(FeatureMode._id);
            Add(UISettings._id);
            Add(LedPowerState._id);
            Add(ChromaSDK._id);
            Add(LightingEffects._id);
            Add(Contract.Common.Profile._id);
            Add(LedBrightness._id);
			Add(LedPowerSettings._id);

            DeviceInstance = instance;

            // Features refers to this list itself, not a copy, so enumerating it yields the eight
            // ids added above in the same order, plus any added later.
            Features = this;
        }

        public IDeviceInstance DeviceInstance { get; set; }

        public IEnumerable<Guid> Features { get; set; }
    }
}
