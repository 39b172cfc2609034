/*
 * Routes each feature request for one device family to a data store, to the device, or to both,
 * and reports success as a bool. Reads, UI settings and LED power settings go only to the data
 * store, LED power state and modes 3 and 4 go only to the device, and LED brightness is written to
 * both. Adding, changing or deleting a profile, and switching to mode 2, is followed by pushing
 * the active profile to the device through the profile-to-device helper. When a collaborator is
 * absent, its calls are skipped or return false.
 */
using System;
using Contract.Common;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;
using Contract.LedPowerStateLib;
using Contract.UISettingsLib;
using Common.Internal;
using Common.Configurator;
using Common.ProfileLib;

namespace Configurator.Firefly
{
    /// <summary>
    /// A single object implements every feature interface, so callers of any of them reach the same
    /// three collaborators.
    /// </summary>
    public class FireflyFeatureImpl : IConfiguratorImpl,
        IFeatureResolver<FeatureMode>,
        IFeatureResolver<UISettings>,
        IFeatureResolver<LedPowerState>,
        IProfileResolver,
        IFeatureResolver<Profile>,
        IFeatureResolver<LedBrightness>,
        IFeatureResolver<LedPowerSettings>
    {
        private readonly ITextLogger _logger;
        private readonly DataFireflyFeatureImpl _dataImpl;
        private readonly DeviceFireflyFeatureImpl _deviceImpl;
        private readonly FireflyProfileToDevice _p2d;

        public FireflyFeatureImpl(ITextLogger logger, DeviceFireflyFeatureImpl deviceImpl, DataFireflyFeatureImpl dataImpl, FireflyProfileToDevice
            p2d)
        {
            _logger = logger;
            _deviceImpl = deviceImpl;
            _dataImpl = dataImpl;
            _p2d = p2d;
        }

        public BaseConfigurator Configurator { get; set; }

        #region IFeatureResolver<FeatureMode>

        /// <summary>
        /// Only modes 2, 3 and 4 do any work. Mode 1 and any unsupported mode return true, and an
        /// unsupported mode logs a warning first.
        /// </summary>
        public bool Set(FeatureMode item)
        {
            var ret = true;
            switch (item.Mode)
            {
                case 2:
                    //add a default profile if none
                    int count = 0;
                    // If counting fails or no data store is present, mode 2 stops here and returns
                    // false without touching the device.
                    ret = _dataImpl?.Count(item.Device, ref count) == true;
                    if (!ret)
                        break;
                    if (count <= 0)
                    {
                        // A profile carrying only the device is stored so the device has at least
                        // one profile before the active one is pushed.
                        var defaultProfile = new Profile{ Device = item.Device};
                        ret = (_dataImpl.Add(ref defaultProfile) && defaultProfile != null);
                        if (ret)
                            _logger.Info("Default profile added");
                        else
                            _logger.Error("Failed to add default profile.");
                    }

                    //fix all ledpowersettings and ledbrightness using active profile
                    ret = _p2d?.SetActiveProfileToDevice(item.Device) == true;
                    // Here ret holds only the result of the push. A failed default-profile add
                    // above is logged but does not change the return value.
                    if (!ret)
                        _logger.Error("Failed active profile to device.");
                    break;
                case 3:
                case 4:
                    // Modes 3 and 4 go only to the device; a device failure is logged and returns false.
                    if (_deviceImpl?.Set(item) != true)
                    {
                        ret = false;
                        _logger.Error($"Failed to set FeatureMode {item} to device");
                    }
                    else
                    {
                        // Mode 3 is logged as driver mode and mode 4 as firmware mode.
                        _logger.Debug($"Device pid : {item.Device.Product_ID} now in {(item.Mode == 3u ? "driver":"firmware")} mode");
                    }
                    break;
                case 1:
                    break;
                default:
                    _logger.Warn($"Mode {item.Mode} unsupported by device.");
                    break;
            }
            return ret;
        }
        #endregion
 
        #region IFeatureResolver<UISettings>
        /// <summary>
        /// UI settings live only in the data store and are never sent to the device.
        /// </summary>
        public bool Add(ref UISettings item)
        {
            return _dataImpl != null && _dataImpl.Add(ref item);
        }

        public bool Delete(UISettings item)
        {
            return _dataImpl != null && _dataImpl.Delete(item);
        }

        public bool Get(ref UISettings item)
        {
            return _dataImpl != null && _dataImpl.Get(ref item);
        }

        public bool Set(UISettings item)
        {
            return _dataImpl != null && _dataImpl.Set(item);
        }
        #endregion

        #region IFeatureResolver<LedPowerState>
        /// <summary>
        /// LED power state is written straight to the device and not stored.
        /// </summary>
        public bool Set(LedPowerState item)
        {
            return _deviceImpl != null && _deviceImpl.Set(item);
        }
        #endregion

        #region IProfileResolver
        /// <summary>
        /// Counting, indexed lookup and renaming use the data store only. A rename does not push
        /// anything to the device.
        /// </summary>
        public bool Count(Device device, ref int item)
        {
            return _dataImpl != null && _dataImpl.Count(device, ref item);
        }
        public bool GetAt(int index, ref Profile item)
        {
            return _dataImpl != null && _dataImpl.GetAt(index, ref item);
        }

        public bool Rename(Profile item)
        {
           return _dataImpl != null && _dataImpl.Rename(item);
        }
        #endregion

        #region IFeatureResolver<Profile>
        /// <summary>
        /// The push runs even if the add failed, and either success yields true. For example, a
        /// failed add and a successful push give false | true = true.
        /// </summary>
        public bool Add(ref Profile item)
        {
            var ret = false;
            if (_dataImpl != null)
            {
                ret = _dataImpl.Add(ref item);
            }
            if (_p2d != null)
            {
                ret |= _p2d.SetActiveProfileToDevice(item.Device);
            }
            return ret;
        }

        public bool Delete(Profile item)
        {
            var ret = false;
            if (_dataImpl != null)
            {
                // Because ret starts false, a missing data store makes Delete return false even
                // when the push succeeds.
                ret = _dataImpl.Delete(item);
            }
            if (_p2d != null)
            {
                // Unlike Add and Set, both the delete and the device push must succeed.
                ret &= _p2d.SetActiveProfileToDevice(item.Device);
            }
            return ret;
        }

        public bool Get(ref Profile item)
        {
            return _dataImpl != null && _dataImpl.Get(ref item);
        }

        public bool Set(Profile item)
        {
            var ret = false;
            if (_dataImpl != null)
            {
                ret = _dataImpl.Set(item);
            }
            if (_p2d != null)
            {
                // The non-short-circuit | makes the push run whatever the store result was, and
                // either success yields true.
                ret = _p2d.SetActiveProfileToDevice(item.Device) | ret;
            }
            return ret;
        }

        /// <summary>
        /// Duplicate and Import only change the data store. The active profile is not pushed to the
        /// device afterwards.
        /// </summary>
        public bool Duplicate(ref Profile item)
        {
            var ret = false;
            if (_dataImpl != null)
            {
                ret = _dataImpl.Duplicate(ref item);
            }
            return ret;
        }

        public bool Import(ref Profile item)
        {
            return _dataImpl != null && _dataImpl.Import(ref item);
        }
        #endregion

        #region IFeatureResolver<LedBrightness>
        public bool Get(ref LedBrightness item)
        {
            return _dataImpl != null && _dataImpl.Get(ref item);
        }

        /// <summary>
        /// The device write comes first and the store write second. Both always run because | does
        /// not short-circuit, and either success returns true.
        /// </summary>
        public bool Set(LedBrightness item)
        {
            var ret = false;
            if (_deviceImpl != null)
            {
                ret = _deviceImpl.Set(item);
            }
            if (_dataImpl != null)
            {
                ret = _dataImpl.Set(item) | ret;
            }
            return ret;
        }
        #endregion

        #region IFeatureResolver<LedPowerSettings>
        public bool Get(ref LedPowerSettings item)
        {
            return _dataImpl != null && _dataImpl.Get(ref item);

        }

        /// <summary>
        /// LED power settings are only stored here. They reach the device only through whatever the
        /// data store holds when an active-profile push reads them.
        /// </summary>
        public bool Set(LedPowerSettings item)
        {
            return _dataImpl != null && _dataImpl.Set(item);

        }
        #endregion

    }
}
