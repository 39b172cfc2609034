// Stand-in for the Firefly mat on USB: it keeps what was last sent to it for the host to read.
using Common.Configurator;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerStateLib;

namespace Host
{
    public class Mat : IDeviceFeatureResolver<FeatureMode>,
                       IDeviceFeatureResolver<LedPowerState>,
                       IDeviceFeatureResolver<LedBrightness>
    {
        public uint Id { get; set; }

        public uint Mode { get; private set; }

        public bool On { get; private set; }

        public uint Brightness { get; private set; }

        public bool Set(FeatureMode item)
        {
            Mode = item.Mode;
            return true;
        }

        public bool Set(LedPowerState item)
        {
            On = item.On;
            return true;
        }

        public bool Set(LedBrightness item)
        {
            Brightness = item.Brightness;
            return true;
        }
    }
}
