// Stand-in for the host program's SDK: the contract types that the host stores and sends, each
// with the fixed feature id (_id) that a configurator advertises.
using System;

namespace Contract.Common
{
    public class Device
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000001");

        public uint Product_ID { get; set; }
    }

    public class Profile
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000002");

        public Guid Id { get; set; }

        public Device Device { get; set; }

        public string Name { get; set; }
    }
}

namespace Contract.Feature.Mode
{
    using Contract.Common;

    public class FeatureMode
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000003");

        public Device Device { get; set; }

        public uint Mode { get; set; }
    }
}

namespace Contract.UISettingsLib
{
    using Contract.Common;

    public class UISettings
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000004");

        public Device Device { get; set; }

        public string Value { get; set; }
    }
}

namespace Contract.LedPowerStateLib
{
    using Contract.Common;

    public class LedPowerState
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000005");

        public Device Device { get; set; }

        public bool On { get; set; }
    }
}

namespace Contract.LedBrightnessLib
{
    using Contract.Common;

    public class LedBrightness
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000006");

        public Profile Profile { get; set; }

        public uint Brightness { get; set; }
    }
}

namespace Contract.LedPowerSettingsLib
{
    using Contract.Common;

    public class LedPowerSettings
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000007");

        public Device Device { get; set; }

        public Profile Profile { get; set; }

        public uint Timeout { get; set; }
    }
}

namespace Contract.ChromaSDKLib
{
    public class ChromaSDK
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000008");
    }
}

namespace Contract.LightingEffectsLib
{
    public class LightingEffects
    {
        public static readonly Guid _id = new Guid("6f1c2a40-0000-4000-8000-000000000009");
    }
}
