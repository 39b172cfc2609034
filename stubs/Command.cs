// Stand-in for the host program's configurator commands: a command makes one call on the
// resolver that the configurator hands it, and keeps the item that call leaves.
using System;

using Common.Configurator;

namespace Host
{
    public delegate bool ResolverCall<T>(dynamic resolver, ref T item);

    public class Command<TFeature, TResult> : IConfiguratorCommand<TFeature, TResult>
    {
        private readonly ResolverCall<TResult> _call;

        public Command(TResult item, ResolverCall<TResult> call)
        {
            Result = item;
            _call = call;
        }

        public TResult Result { get; private set; }

        public string Error { get; private set; }

        public bool CanExecute(BaseConfigurator configurator)
        {
            return configurator.Features.Contains((Guid) typeof(TFeature).GetField("_id").GetValue(null));
        }

        public void Execute(IFeatureResolver<TFeature> resolver)
        {
            if (resolver == null)
            {
                Error = "No resolver for " + typeof(TFeature).Name;
                return;
            }
            var item = Result;
            if (!_call(resolver, ref item))
            {
                Error = typeof(TFeature).Name + " command failed";
            }
            Result = item;
        }
    }
}
