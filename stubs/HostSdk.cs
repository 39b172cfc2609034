// Stand-in for the host program's SDK: the interfaces and base class that the plug-in takes from
// the host, with the members the plug-in calls. The host program itself is not to be had.
using System;
using System.Collections.Generic;

using Common.DeviceDetection;
using Common.Internal;
using Contract.Common;

namespace Common.Internal
{
    public interface ITextLogger
    {
        void Error(string format, params object[] args);

        void Warn(string message);

        void Info(string message);

        void Debug(string message);
    }

    /// <summary>
    /// The host's list of connected devices; the plug-in only hands it on to BaseConfigurator.
    /// </summary>
    public interface IThreadSafeList<T>
    {
    }

    public interface IDeviceInstance
    {
        uint Edition_ID { get; }

        uint Product_ID { get; }

        string SKU_ID { get; }

        uint Vendor_ID { get; }

        uint Base_Product_ID { get; }

        string Name { get; }

        uint Type { get; }

        bool IsWireless { get; }
    }

    public interface ISupportedBasicEffectInstance
    {
        List<string> SupportedBasicEffects { get; }
    }

    public static class Constants
    {
        public const uint IXTELIN_VID = 0x1209;
    }

    public enum DeviceType : uint
    {
        Mousemat = 1
    }
}

namespace Common.DeviceDetection
{
    public class ConnectedDevice
    {
    }
}

namespace Common.Configurator
{
    public abstract class BaseConfigurator
    {
        protected BaseConfigurator(ITextLogger logger, IThreadSafeList<ConnectedDevice> connectedDevices)
        {
        }

        public List<Guid> Features { get; } = new List<Guid>();

        public IDeviceInstance DeviceInstance { get; protected set; }

        public abstract bool DoCommand<TFeature, TResult>(IConfiguratorCommand<TFeature, TResult> command);
    }

    public interface IConfiguratorCommand<TFeature, TResult>
    {
        string Error { get; }

        bool CanExecute(BaseConfigurator configurator);

        void Execute(IFeatureResolver<TFeature> resolver);
    }

    /// <summary>
    /// Marks an object that resolves feature T; each feature has its own set of calls.
    /// </summary>
    public interface IFeatureResolver<T>
    {
    }

    public interface IConfiguratorImpl
    {
        BaseConfigurator Configurator { get; set; }
    }

    public interface IConfiguratorFeatures
    {
        IDeviceInstance DeviceInstance { get; }

        IEnumerable<Guid> Features { get; }
    }

    public interface IDataFeatureResolver<T>
    {
        uint Id { get; }

        bool Add(ref T item);

        bool Delete(T item);

        bool Get(ref T item);

        bool Set(T item);
    }

    public interface IDeviceFeatureResolver<T>
    {
        uint Id { get; }

        bool Set(T item);
    }
}

namespace Common.ProfileLib
{
    public interface IProfileResolver
    {
        bool Count(Device device, ref int count);

        bool GetAt(int index, ref Profile item);

        bool Rename(Profile item);
    }

    public interface IDataProfileResolver : IProfileResolver
    {
        uint Id { get; }

        bool Add(ref Profile item);

        bool Delete(Profile item);

        bool Get(ref Profile item);

        bool Set(Profile item);

        bool Duplicate(ref Profile item);

        bool Import(ref Profile item);
    }
}
