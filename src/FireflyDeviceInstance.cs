/*
 * Describes the device with fixed values: a wired mousemat-type device with a constant Product_ID,
 * zero edition and base product ids, an empty SKU, the vendor id from Constants, and the names of
 * the basic effects it supports.
 */
using System.Collections.Generic;

using Common.Internal;

namespace Configurator.Firefly
{
    public class FireflyDeviceInstance : IDeviceInstance, ISupportedBasicEffectInstance
    {
        public FireflyDeviceInstance()
        {
            SupportedBasicEffects = new List<string>() { "static", "breathing", "spectrum", "wave", "audiometer" };
        }

        public uint Edition_ID
        {
            get
            {
                return 0;
            }
        }

        public uint Product_ID
        {
            get
            {
                // Both feature-impl constructors compare resolver Ids against this value, so a
                // resolver registered with this Id takes precedence over the Id 0 fallback.
                return 0xC00;
            }
        }

        public string SKU_ID
        {
            get
            {
                return string.Empty;
            }
        }

        public uint Vendor_ID
        {
            get
            {
                return Constants.IXTELIN_VID;
            }
        }

        public uint Base_Product_ID
        {
            get
            {
                return 0;
            }
        }

        public string Name
        {
            get
            {
                return "Ixtelin Firefly Hard Edition";
            }
        }

        public uint Type
        {
            get
            {
                return (uint) DeviceType.Mousemat;
            }
        }

        public bool IsWireless
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Filled once in the constructor; the setter is private, but callers that hold the List
        /// can still change its contents.
        /// </summary>
        public List<string> SupportedBasicEffects { get; private set; }
    }
}
