/*
 * Loads a device's active profile from the data store and writes that profile's LED brightness to
 * the device. Returns false only when a collaborator is missing or the active profile cannot be
 * read. Later failures are logged and the method still returns true.
 */
using Common.Internal;
using Contract.Common;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;

namespace Configurator.Firefly
{
    public class FireflyProfileToDevice
    {
        private readonly ITextLogger _logger;
        private readonly DeviceFireflyFeatureImpl _deviceImpl;
        private readonly DataFireflyFeatureImpl _dataImpl;

        public FireflyProfileToDevice(ITextLogger logger,DeviceFireflyFeatureImpl deviceImpl, DataFireflyFeatureImpl dataImpl)
        {
            _logger = logger;
            _deviceImpl = deviceImpl;
            _dataImpl = dataImpl;
        }

        public bool SetActiveProfileToDevice(Device device)
        {
            if (_deviceImpl == null || _dataImpl == null)
            {
                return false;
            }
            //Get active profile
            var activeProfile = new Profile();
            // Get receives a profile that carries only the device and returns the active profile
            // through the ref argument. A null result counts as a failure.
            activeProfile.Device = device;

            if (!_dataImpl.Get(ref activeProfile) || activeProfile == null)
            {
                _logger.Error("Data - Failed to get active profile.");
                return false;
            }

            //ledbrightness
            var ledBrightness = new LedBrightness();
            ledBrightness.Profile = activeProfile;
            // Because || short-circuits, the device write is skipped when the brightness read
            // fails. Either failure is only logged.
            if (!_dataImpl.Get(ref ledBrightness) || !_deviceImpl.Set(ledBrightness))
            {
                _logger.Error("Failed to set active ledbrightness.");
            }

            //ledpowersettings
            var ledPowerSettings = new LedPowerSettings
            {
                Device = device,
                Profile = activeProfile
            };
            if (!_dataImpl.Get(ref ledPowerSettings))
            {
                _logger.Error("Failed to get active ledpowersettings.");
            }

            // Reaching this line means the active profile was read, so true is returned even if
            // the brightness or power-settings steps failed.
            return true;
        }
    }
}
