/*
 * Configurator for the device described by FireflyDeviceInstance. The constructor registers the
 * feature ids and device instance with the base class and links the feature implementation back to
 * this configurator. DoCommand hands each command that implementation, cast to the resolver
 * interface for the command's feature type.
 */
using Common.Configurator;
using Common.DeviceDetection;
using Common.Internal;
using Common.ProfileLib;
using Contract.Feature.Mode;

namespace Configurator.Firefly
{
    public class Firefly : BaseConfigurator
    {
        private readonly FireflyFeatureImpl _implementation;

        public Firefly(ITextLogger logger,
                       IThreadSafeList<ConnectedDevice> connectedDevices,
                       FireflyDeviceInstance instance,
                       FireflyFeatureList features,
                       FireflyFeatureImpl implementation)
            : base(logger, connectedDevices)
        {
            Features.AddRange(features);
            DeviceInstance = instance;

            _implementation = implementation;
            _implementation.Configurator = this;
        }

        public override bool DoCommand<TFeature, TResult>(IConfiguratorCommand<TFeature, TResult> command)
        {
            if (command.CanExecute(this))
            {
                // The as cast yields null when the implementation does not implement
                // IFeatureResolver<TFeature>.
                command.Execute(_implementation as IFeatureResolver<TFeature>);
            }
            // Success depends only on command.Error being null or empty, so a command that
            // CanExecute rejects still returns true unless it has set an error.
            return string.IsNullOrEmpty(command.Error);
        }
    }
}
