/*
 * Routes UI-settings, profile, LED-brightness and LED-power-settings requests for one device to
 * data resolvers that are picked once in the constructor, and keeps the per-profile LED records in
 * step with profile changes. For each feature the constructor takes the resolver whose Id equals
 * the device's Product_ID, falling back to one with Id 0. A missing resolver is logged and left
 * null, and every later call on that feature then logs and returns false. Add, Import, Duplicate
 * and Rename for profiles call this class's own LedBrightness and LedPowerSettings methods so
 * those records follow the profile, while Delete passes the device's profile at index 0 to Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Configurator;
using Common.Internal;
using Common.ProfileLib;

using Contract.Common;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;
using Contract.UISettingsLib;

namespace Configurator.Firefly
{
    /// <summary>
    /// One instance implements IProfileResolver and four IFeatureResolver interfaces, so it can be
    /// cast to whichever resolver type a caller needs; the overloads below are chosen by argument
    /// type.
    /// </summary>
    public class DataFireflyFeatureImpl : IFeatureResolver<UISettings>,
                                          IProfileResolver,
                                          IFeatureResolver<Contract.Common.Profile>,
                                          IFeatureResolver<LedBrightness>,
                                          IFeatureResolver<LedPowerSettings>
    {
        private readonly ITextLogger _logger;
        /// <summary>
        /// Each resolver field is set only in the constructor and may be null; every method checks
        /// its own field before use.
        /// </summary>
        private readonly IDataFeatureResolver<UISettings> _uiSettingsResolver;
        private readonly IDataProfileResolver _profileResolver;
        private readonly IDataFeatureResolver<LedBrightness> _ledBrightnessResolver;
        private readonly IDataFeatureResolver<LedPowerSettings> _ledPowerSettingsResolver;

        public DataFireflyFeatureImpl(ITextLogger logger,
                                     FireflyDeviceInstance device,
                                     IEnumerable<IDataFeatureResolver<UISettings>> uiSettingsResolvers,
                                     IEnumerable<IDataProfileResolver> profileResolvers,
                                     IEnumerable<IDataFeatureResolver<LedBrightness>> ledBrightnessResolvers,
									 IEnumerable<IDataFeatureResolver<LedPowerSettings>> ledPowerSettingsResolvers)
        {
            _logger = logger;
            // FirstOrDefault scans in enumeration order, so among resolvers with the same Id the
            // first registered wins; the ?? runs a second scan for Id 0 only when none matches
            // Product_ID. With Ids {0, Product_ID} the exact match is used, with {0} the generic
            // one, and with neither the field is null.
            _uiSettingsResolver = uiSettingsResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                  uiSettingsResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            _profileResolver = profileResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                               profileResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            _ledBrightnessResolver = ledBrightnessResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                     ledBrightnessResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            _ledPowerSettingsResolver = ledPowerSettingsResolvers.FirstOrDefault(resolver => resolver.Id == device.Product_ID) ??
                                        ledPowerSettingsResolvers.FirstOrDefault(resolver => resolver.Id == 0);

            // A null resolver does not stop construction; the error is logged here and each method
            // for that feature fails later with its own log line.
            if (_uiSettingsResolver == null)
            {
                logger.Error("Data uiSettings resolver unavailable.");
            }

            if (_profileResolver == null)
            {
                logger.Error("Data profile resolver unavailable.");
            }

            if (_ledBrightnessResolver == null)
            {
                logger.Error("Data led brightness resolver unavailable.");
            }

            if (_ledPowerSettingsResolver == null)
            {
                logger.Error("Data led power settings resolver unavailable.");
            }
        }

        /// <summary>
        /// The UISettings methods return the resolver's result directly and log nothing on failure;
        /// only a null resolver is logged.
        /// </summary>
        public bool Add(ref UISettings item)
        {
            if (_uiSettingsResolver != null)
            {
                return _uiSettingsResolver.Add(ref item);
            }
            _logger.Error("_uiSettingsResolver is null");
            return false;
        }

        public bool Delete(UISettings item)
        {
            if (_uiSettingsResolver != null)
            {
                return _uiSettingsResolver.Delete(item);
            }
            _logger.Error("_uiSettingsResolver is null");
            return false;
        }

        public bool Get(ref UISettings item)
        {
            if (_uiSettingsResolver != null)
            {
                return _uiSettingsResolver.Get(ref item);
            }
            _logger.Error("_uiSettingsResolver is null");
            return false;
        }

        public bool Set(UISettings item)
        {
            if (_uiSettingsResolver != null)
            {
                return _uiSettingsResolver.Set(item);
            }
            _logger.Error("_uiSettingsResolver is null");
            return false;
        }

        /// <summary>
        /// Count, GetAt, Get and Set for profiles return the resolver's result and add a log line
        /// when it fails; item is changed only by the resolver through ref.
        /// </summary>
        public bool Count(Device device, ref int item)
        {
            if (_profileResolver != null)
            {
                if (!_profileResolver.Count(device, ref item))
                {
                    _logger.Error("Failed to get count using data _profileResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        public bool GetAt(int index, ref Contract.Common.Profile item)
        {
            if (_profileResolver != null)
            {
                if (!_profileResolver.GetAt(index, ref item))
                {
                    _logger.Error("Failed to getAt using data _profileResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        /// <summary>
        /// Before renaming the profile, loads the brightness and power-settings records for this
        /// profile, writes the new name into their Profile and stores them back. The results of
        /// those Get and Set calls are not checked, so the return value depends only on
        /// _profileResolver.Rename. A null item ends in the same log line and false as a null
        /// resolver.
        /// </summary>
        public bool Rename(Contract.Common.Profile item)
        {
            if ((item != null) && (_profileResolver != null))
            {
                var ledBrightness = new LedBrightness {Profile = item};
                Get(ref ledBrightness);
                // Get takes ledBrightness by ref and can replace it, so the name is assigned on
                // whatever Profile it holds after the call.
                ledBrightness.Profile.Name = item.Name;
                Set(ledBrightness);

                var ledPowerSettings = new LedPowerSettings { Profile = item };
                Get(ref ledPowerSettings);
                ledPowerSettings.Profile.Name = item.Name;
                Set(ledPowerSettings);

                if (!_profileResolver.Rename(item))
                {
                    _logger.Error("Failed to rename using data _profileResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        /// <summary>
        /// The LED records are created only after the profile resolver's Add succeeds, using item
        /// as that call left it. Their Add results are ignored, so true means only that the profile
        /// was added. A failed profile Add and a null resolver both end in the same log line and
        /// false.
        /// </summary>
        public bool Add(ref Contract.Common.Profile item)
        {
            if ((_profileResolver != null) && (_profileResolver.Add(ref item)))
            {
                var ledBrightness = new LedBrightness { Profile = item };
                Add(ref ledBrightness);

                var ledPowerSettings = new LedPowerSettings { Profile = item };
                Add(ref ledPowerSettings);
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        /// <summary>
        /// A failed resolver Delete is logged but does not end the method: it then reads profile
        /// index 0 for the deleted item's Device and returns the result of Set on it. It returns
        /// false when GetAt fails or yields null.
        /// </summary>
        public bool Delete(Contract.Common.Profile item)
        {
            if (_profileResolver != null)
            {
                if(!_profileResolver.Delete(item))
                {
                    _logger.Error("Failed to delete using data _profileResolver: " + item);
                }
                // The lookup profile carries only the deleted item's Device; GetAt fills it in by
                // ref.
                var profile = new Contract.Common.Profile {Device = item.Device};
                if (GetAt(0, ref profile))
                {
                    if (profile != null)
                    {
                        return Set(profile);
                    }
                }
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        public bool Get(ref Contract.Common.Profile item)
        {
            if (_profileResolver != null)
            {
                if (!_profileResolver.Get(ref item))
                {
                    _logger.Error("Failed to get using data _profileResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        public bool Set(Contract.Common.Profile item)
        {
            if (_profileResolver != null)
            {
                if (!_profileResolver.Set(item))
                {
                    _logger.Error("Failed to set using data _profileResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        /// <summary>
        /// Copies the LED records of the source profile onto the duplicate. Their Get and Set
        /// results are ignored, so the outcome depends only on _profileResolver.Duplicate.
        /// </summary>
        public bool Duplicate(ref Contract.Common.Profile item)
        {
            if (_profileResolver != null)
            {
                // Kept because _profileResolver.Duplicate takes item by ref and can replace it,
                // after which the source profile would no longer be reachable.
                var oldProfile = item;

                if (_profileResolver.Duplicate(ref item))
                {
                    var ledBrightness = new LedBrightness {Profile = oldProfile};
                    Get(ref ledBrightness);
                    // Reassigning Profile after reading under oldProfile is what moves the record
                    // to the duplicate; Set then stores it under item.
                    ledBrightness.Profile = item;
                    Set(ledBrightness);

                    var ledPowerSettings = new LedPowerSettings { Profile = oldProfile };
                    Get(ref ledPowerSettings);
                    ledPowerSettings.Profile = item;
                    Set(ledPowerSettings);
                    return true;
                }
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        /// <summary>
        /// Same sequence as Add: LED records are added for the imported profile only when Import
        /// succeeds, and their results are ignored.
        /// </summary>
        public bool Import(ref Contract.Common.Profile item)
        {
            if ((_profileResolver != null) && (_profileResolver.Import(ref item)))
            {
                var ledBrightness = new LedBrightness {Profile = item};
                Add(ref ledBrightness);

                var ledPowerSettings = new LedPowerSettings { Profile = item };
                Add(ref ledPowerSettings);
                return true;
            }
            _logger.Error("data _profileResolver is null");
            return false;
        }

        public bool Add(ref LedBrightness item)
        {
            if (_ledBrightnessResolver != null)
            {
                if (!_ledBrightnessResolver.Add(ref item))
                {
                    _logger.Error("Failed to add using data _ledBrightnessResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledBrightnessResolver is null");
            return false;
        }

        /// <summary>
        /// A null item skips the resolver and returns true, as Set does for the LED types; Add and
        /// Get pass item to the resolver without checking it.
        /// </summary>
        public bool Delete(LedBrightness item)
        {
            if (_ledBrightnessResolver != null)
            {
                if ((item != null) && (!_ledBrightnessResolver.Delete(item)))
                {
                    _logger.Error("Failed to delete using data _ledBrightnessResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledBrightnessResolver is null");
            return false;
        }

        public bool Get(ref LedBrightness item)
        {
            if (_ledBrightnessResolver != null)
            {
                if (!_ledBrightnessResolver.Get(ref item))
                {
                    _logger.Error("Failed to get using data _ledBrightnessResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledBrightnessResolver is null");
            return false;
        }

        public bool Set(LedBrightness item)
        {
            if (_ledBrightnessResolver != null)
            {
                if ((item != null) && (!_ledBrightnessResolver.Set(item)))
                {
                    _logger.Error("Failed to set using data _ledBrightnessResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledBrightnessResolver is null");
            return false;
        }

        /// <summary>
        /// The LedPowerSettings methods follow the same rules as the LedBrightness ones, using
        /// _ledPowerSettingsResolver.
        /// </summary>
        public bool Add(ref LedPowerSettings item)
        {
            if (_ledPowerSettingsResolver != null)
            {
                if (!_ledPowerSettingsResolver.Add(ref item))
                {
                    _logger.Error("Failed to add using data _ledPowerSettingsResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledPowerSettingsResolver is null");
            return false;
        }

        public bool Delete(LedPowerSettings item)
        {
            if (_ledPowerSettingsResolver != null)
            {
                if ((item != null) && (!_ledPowerSettingsResolver.Delete(item)))
                {
                    _logger.Error("Failed to delete using data _ledPowerSettingsResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledPowerSettingsResolver is null");
            return false;
        }

        public bool Get(ref LedPowerSettings item)
        {
            if (_ledPowerSettingsResolver != null)
            {
                if (!_ledPowerSettingsResolver.Get(ref item))
                {
                    _logger.Error("Failed to get using data _ledPowerSettingsResolver");
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledPowerSettingsResolver is null");
            return false;
        }

        public bool Set(LedPowerSettings item)
        {
            if (_ledPowerSettingsResolver != null)
            {
                if ((item != null) && (!_ledPowerSettingsResolver.Set(item)))
                {
                    _logger.Error("Failed to set using data _ledPowerSettingsResolver: " + item);
                    return false;
                }
                return true;
            }
            _logger.Error("data _ledPowerSettingsResolver is null");
            return false;
        }
    }
}
