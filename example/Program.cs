/*
 * Runs the host's side of one session with the Firefly plug-in. It builds the host container,
 * takes its single configurator and sends it commands in order: mode 2, then a new profile named
 * by the first argument, then that profile's brightness. It then reads back the profile count, the
 * active profile and its brightness, and prints them beside what the Mat last received.
 */
using System;
using System.Linq;

using Common.Configurator;
using Configurator.Firefly;
using Contract.Common;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Host;

namespace Example
{
    /// <summary>
    /// Does the host's part: loads the plug-in, then adds a profile named by the first argument
    /// and sets its brightness to the second.
    /// Usage: dotnet run --project example -- NAME BRIGHTNESS
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Any argument count other than two prints the usage and exits with 1 before the
            // container is built.
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: dotnet run --project example -- NAME BRIGHTNESS");
                return 1;
            }

            var container = HostContainer.Build(new FireflyPackage());
            // Single throws unless exactly one BaseConfigurator is registered.
            var configurator = container.GetAllInstances<BaseConfigurator>().Single();
            // Commands name the device only by its product id, copied from the configurator's own
            // device instance.
            var device = new Device { Product_ID = configurator.DeviceInstance.Product_ID };
            Console.WriteLine(configurator.DeviceInstance.Name + ": " + configurator.Features.Count + " features");

            configurator.DoCommand(new Command<FeatureMode, FeatureMode>(new FeatureMode { Device = device, Mode = 2 },
                (dynamic resolver, ref FeatureMode item) => resolver.Set(item)));

            var add = new Command<Profile, Profile>(new Profile { Device = device, Name = args[0] },
                (dynamic resolver, ref Profile item) => resolver.Add(ref item));
            configurator.DoCommand(add);

            // add.Result is the profile the resolver's Add handed back, so it carries the Id the
            // store gave it, and the brightness record is tied to that Id. uint.Parse throws on
            // text that is not a whole number from 0 to 4294967295, such as "-1" or "abc".
            configurator.DoCommand(new Command<LedBrightness, LedBrightness>(
                new LedBrightness { Profile = add.Result, Brightness = uint.Parse(args[1]) },
                (dynamic resolver, ref LedBrightness item) => resolver.Set(item)));

            // The count starts at 0, and the profile resolver's Count overwrites it with the
            // number of profiles under this product id.
            var count = new Command<Profile, int>(0, (dynamic resolver, ref int item) => resolver.Count(device, ref item));
            configurator.DoCommand(count);
            // Only Device is filled in, because the active profile is looked up by product id.
            var active = new Command<Profile, Profile>(new Profile { Device = device },
                (dynamic resolver, ref Profile item) => resolver.Get(ref item));
            configurator.DoCommand(active);
            var brightness = new Command<LedBrightness, LedBrightness>(new LedBrightness { Profile = active.Result },
                (dynamic resolver, ref LedBrightness item) => resolver.Get(ref item));
            configurator.DoCommand(brightness);

            // Mat is registered as a singleton, so this is the same object that sits in the three
            // device-resolver collections.
            var mat = container.GetInstance<Mat>();
            Console.WriteLine("Profiles: " + count.Result);
            Console.WriteLine("Active profile: " + active.Result.Name + ", brightness " + brightness.Result.Brightness);
            Console.WriteLine("Mat: mode " + mat.Mode + ", " + (mat.On ? "on" : "off") + ", brightness " + mat.Brightness);
            return 0;
        }
    }
}
