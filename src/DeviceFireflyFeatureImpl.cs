/*
 * Forwards FeatureMode, LedPowerState and LedBrightness writes for one device to device resolvers
 * chosen once in the constructor. Each resolver is the first whose Id equals the device's
 * Product_ID, or else the first with Id 0. If neither exists, the field stays null and the error
 * is logged with the Product_ID, and every later Set for that feature then logs and returns false.
 * Each feature is handled by a Set overload picked by the argument type.
 */
using System.Collections.Generic;
using System.Linq;

using Common.Configurator;
using Common.Internal;

using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerStateLib;

namespace Configurator.Firefly
{
    public partial class DeviceFireflyFeatureImpl : IFeatureResolver<FeatureMode>,
                                                    IFeatureResolver<LedPowerState>,
                                                    IFeatureResolver<LedBrightness>
    {
        private readonly ITextLogger _logger;

        /// <summary>
        /// Null when no resolver matched, in which case Set(FeatureMode) logs and returns false on
        /// every call.
        /// </summary>
        private readonly IDeviceFeatureResolver<FeatureMode> _featureModeResolver;

        private readonly IDeviceFeatureResolver<LedPowerState> _ledPowerStateResolver;

        private readonly IDeviceFeatureResolver<LedBrightness> _ledBrightnessResolver;

        public DeviceFireflyFeatureImpl(ITextLogger logger,
                                       FireflyDeviceInstance device,
                                       IEnumerable<IDeviceFeatureResolver<FeatureMode>> featureModeResolvers,
                                       IEnumerable<IDeviceFeatureResolver<LedPowerState>> ledPowerStateResolvers,
                                       IEnumerable<IDeviceFeatureResolver<LedBrightness>> ledBrightnessResolvers)
        {
            _logger = logger;
            // The ?? searches again for a generic resolver with Id 0 only when none matches
            // Product_ID; among resolvers with the same Id, FirstOrDefault keeps the first in
            // enumeration order.
            _featureModeResolver = featureModeResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                   featureModeResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            _ledPowerStateResolver = ledPowerStateResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                     ledPowerStateResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            _ledBrightnessResolver = ledBrightnessResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                     ledBrightnessResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            if (_featureModeResolver == null)
            {
                logger.Error("Device feature mode resolver unavailable for device {0}.", device.Product_ID);
            }

            if (_ledPowerStateResolver == null)
            {
                logger.Error("Device led power state resolver unavailable for device {0}.", device.Product_ID);
            }

            if (_ledBrightnessResolver == null)
            {
                logger.Error("Device led brightness resolver unavailable for device {0}.", device.Product_ID);
            }
        }

        /// <summary>
        /// A null item is not sent to the resolver and counts as success. Otherwise the resolver's
        /// result is returned, with an error logged on failure. The LedPowerState and LedBrightness
        /// overloads below follow the same rule.
        /// </summary>
        public bool Set(FeatureMode item)
        {
            if (_featureModeResolver != null)
            {
                if ((item != null) && (!_featureModeResolver.Set(item)))
                {
                    _logger.Error("Failed to set using device _featureModeResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("device _featureModeResolver is null");
            return false;
        }

        public bool Set(LedPowerState item)
        {
            if (_ledPowerStateResolver != null)
            {
                if ((item != null) && (!_ledPowerStateResolver.Set(item)))
                {
                    _logger.Error("Failed to set using device _ledPowerState: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("device _ledPowerState is null");
            return false;
        }

        public bool Set(LedBrightness item)
        {
            if (_ledBrightnessResolver != null)
            {
                if ((item != null) && (!_ledBrightnessResolver.Set(item)))
                {
                    _logger.Error("Failed to set using device _ledBrightnessResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("device _ledBrightnessResolver is null");
            return false;
        }
    }
}
