/*
 * Drives each feature through the host container and the configurator's DoCommand, then checks the
 * stores and the Mat afterwards. Run wraps an item in a Command, sends it, and copies the Result
 * back. The Add, Get, Set, Delete, Count, AddProfile, ActiveProfile and Stored helpers are all
 * built on Run. Profile tests also check side effects the configurator is expected to perform
 * beyond a single store call: default profiles, records copied on duplicate, and reselection after
 * delete.
 */
using System.Linq;

using Common.Configurator;
using Common.ProfileLib;
using Contract.ChromaSDKLib;
using Contract.Common;
using Contract.Feature.Mode;
using Contract.LedBrightnessLib;
using Contract.LedPowerSettingsLib;
using Contract.LedPowerStateLib;
using Contract.UISettingsLib;
using Host;
using SimpleInjector;
using SimpleInjector.Advanced;
using Xunit;

namespace Configurator.Firefly.Tests
{
    /// <summary>
    /// Each job through the host's container and DoCommand, as the example runs them.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// container, stores and Mat, and no state carries over between tests.
        /// </summary>
        private readonly Container _container = HostContainer.Build(new FireflyPackage());
        /// <summary>
        /// 0xC00 matches the product id that PackageTests expects of the Firefly device instance.
        /// </summary>
        private readonly Device _device = new Device { Product_ID = 0xC00 };

        private Mat Mat
        {
            // This resolves the singleton Mat, the object behind the three device collections, so
            // it shows what was last sent to the device.
            get { return _container.GetInstance<Mat>(); }
        }

        #region Commands

        /// <summary>
        /// Sends the item through the single configurator, copies the command's Result back into
        /// item and returns DoCommand's own result. The item is written back even when DoCommand
        /// returns false.
        /// </summary>
        private bool Run<TFeature, T>(ref T item, ResolverCall<T> call)
        {
            var command = new Command<TFeature, T>(item, call);
            var done = _container.GetAllInstances<BaseConfigurator>().Single().DoCommand(command);
            item = command.Result;
            return done;
        }

        private bool Add<T>(ref T item)
        {
            return Run<T, T>(ref item, (dynamic resolver, ref T i) => resolver.Add(ref i));
        }

        private bool Get<T>(ref T item)
        {
            return Run<T, T>(ref item, (dynamic resolver, ref T i) => resolver.Get(ref i));
        }

        private bool Set<T>(T item)
        {
            return Run<T, T>(ref item, (dynamic resolver, ref T i) => resolver.Set(i));
        }

        private bool Delete<T>(T item)
        {
            return Run<T, T>(ref item, (dynamic resolver, ref T i) => resolver.Delete(i));
        }

        private int Count()
        {
            // The count starts at -1 so an untouched value would show, and the call itself must
            // succeed.
            var count = -1;
            Assert.True(Run<Profile, int>(ref count, (dynamic resolver, ref int i) => resolver.Count(_device, ref i)));
            return count;
        }

        private Profile AddProfile(string name)
        {
            var profile = new Profile { Device = _device, Name = name };
            Assert.True(Add(ref profile));
            return profile;
        }

        private Profile ActiveProfile()
        {
            var profile = new Profile { Device = _device };
            Assert.True(Get(ref profile));
            return profile;
        }

        private T Stored<T>(T item)
        {
            // Finds the record by its store key and returns the stored copy. The assertion fails
            // the test if no record exists.
            Assert.True(Get(ref item));
            return item;
        }

        #endregion

        [Fact]
        public void FeatureMode_TwoAddsOneDefaultProfile_ThreeAndFourReachTheMat()
        {
            // Setting mode 2 twice is expected to leave one profile, whose brightness record
            // exists and is 0.
            Assert.True(Set(new FeatureMode { Device = _device, Mode = 2 }));
            Assert.True(Set(new FeatureMode { Device = _device, Mode = 2 }));
            Assert.Equal(1, Count());
            Assert.Equal(0u, Stored(new LedBrightness { Profile = ActiveProfile() }).Brightness);

            Assert.True(Set(new FeatureMode { Device = _device, Mode = 3 }));
            Assert.Equal(3u, Mat.Mode);
            Assert.True(Set(new FeatureMode { Device = _device, Mode = 4 }));
            Assert.Equal(4u, Mat.Mode);
            // A FireflyFeatureImpl built with null resolvers is expected to refuse mode 3.
            Assert.False(new FireflyFeatureImpl(new ConsoleLogger(), null, null, null).Set(new FeatureMode { Device = _device, Mode = 3 }));
            // Modes 1 and 9 are accepted, but neither is expected to reach the Mat, which stays at
            // 4.
            Assert.True(Set(new FeatureMode { Device = _device, Mode = 1 }));
            Assert.True(Set(new FeatureMode { Device = _device, Mode = 9 }));
            Assert.Equal(4u, Mat.Mode);
        }

        [Fact]
        public void UISettings_AddGetSetDelete()
        {
            var settings = new UISettings { Device = _device, Value = "dark" };
            Assert.True(Add(ref settings));
            // The UISettings store keeps one record per Device.Product_ID, so a second Add for the
            // same device is refused.
            Assert.False(Add(ref settings));
            // A record is found by its key alone, so an item holding only the device is enough.
            Assert.Equal("dark", Stored(new UISettings { Device = _device }).Value);

            Assert.True(Set(new UISettings { Device = _device, Value = "light" }));
            Assert.Equal("light", Stored(new UISettings { Device = _device }).Value);

            Assert.True(Delete(new UISettings { Device = _device }));
            var gone = new UISettings { Device = _device };
            Assert.False(Get(ref gone));
        }

        [Fact]
        public void LedPowerState_ReachesTheMat()
        {
            Assert.True(Set(new LedPowerState { Device = _device, On = true }));
            Assert.True(Mat.On);
        }

        [Fact]
        public void Profiles_CountGetAtRenameDuplicateImport()
        {
            var first = AddProfile("First");
            AddProfile("Second");
            Assert.Equal(2, Count());
            var second = new Profile { Device = _device };
            // GetAt counts profiles in the order they were added, so index 1 is Second.
            // ProfileStore.Add also makes each added profile active.
            Assert.True(Run<Profile, Profile>(ref second, (dynamic resolver, ref Profile p) => resolver.GetAt(1, ref p)));
            Assert.Equal("Second", second.Name);
            Assert.Equal("Second", ActiveProfile().Name);

            Assert.True(Set(new LedBrightness { Profile = first, Brightness = 30 }));
            Assert.True(Set(new LedPowerSettings { Device = _device, Profile = first, Timeout = 60 }));

            first.Name = "Renamed";
            // The record stores keep copies, so the profile inside the brightness and power
            // records would keep its old name unless the rename rewrites them. The assertions
            // below expect those records to be rewritten.
            Assert.True(Run<Profile, Profile>(ref first, (dynamic resolver, ref Profile p) => resolver.Rename(p)));
            var firstAgain = new Profile { Device = _device };
            Assert.True(Run<Profile, Profile>(ref firstAgain, (dynamic resolver, ref Profile p) => resolver.GetAt(0, ref p)));
            Assert.Equal("Renamed", firstAgain.Name);
            Assert.Equal("Renamed", Stored(new LedBrightness { Profile = first }).Profile.Name);
            Assert.Equal("Renamed", Stored(new LedPowerSettings { Profile = first }).Profile.Name);

            // copy starts as the same reference as first, but Duplicate replaces the object behind
            // the ref, so first keeps its old Id for the comparison.
            var copy = first;
            Assert.True(Run<Profile, Profile>(ref copy, (dynamic resolver, ref Profile p) => resolver.Duplicate(ref p)));
            Assert.NotEqual(first.Id, copy.Id);
            Assert.Equal("Renamed", copy.Name);
            // Both records are keyed by Profile.Id, so finding 30 and 60 under the new Id shows
            // they were copied to the duplicate. ProfileStore.Duplicate leaves the active profile
            // alone, so Second stays active.
            Assert.Equal(30u, Stored(new LedBrightness { Profile = copy }).Brightness);
            Assert.Equal(60u, Stored(new LedPowerSettings { Profile = copy }).Timeout);
            Assert.Equal("Second", ActiveProfile().Name);

            var imported = new Profile { Device = _device, Name = "Imported" };
            // ProfileStore.Import goes through Add, so the imported profile becomes active. It is
            // also expected to get a brightness record of 0.
            Assert.True(Run<Profile, Profile>(ref imported, (dynamic resolver, ref Profile p) => resolver.Import(ref p)));
            Assert.Equal(4, Count());
            Assert.Equal("Imported", ActiveProfile().Name);
            Assert.Equal(0u, Stored(new LedBrightness { Profile = imported }).Brightness);
        }

        [Fact]
        public void Profiles_DeleteReselectsTheFirstAndPushesIt()
        {
            var first = AddProfile("First");
            Assert.True(Set(new LedBrightness { Profile = first, Brightness = 30 }));
            var second = AddProfile("Second");
            Assert.True(Set(new LedBrightness { Profile = second, Brightness = 70 }));
            Assert.Equal(70u, Mat.Brightness);

            // ProfileStore.Delete leaves the active entry pointing at the removed Id, so Get alone
            // would then fail. The test expects the configurator to make the first profile active
            // again and send its 30 to the Mat.
            Assert.True(Delete(second));
            Assert.Equal(1, Count());
            Assert.Equal(first.Id, ActiveProfile().Id);
            Assert.Equal(30u, Mat.Brightness);
        }

        [Fact]
        public void LedBrightness_ReachesTheMatAndTheStore()
        {
            var profile = AddProfile("Gaming");
            Assert.True(Set(new LedBrightness { Profile = profile, Brightness = 55 }));
            Assert.Equal(55u, Mat.Brightness);
            Assert.Equal(55u, Stored(new LedBrightness { Profile = profile }).Brightness);
        }

        [Fact]
        public void LedPowerSettings_AreOnlyStored()
        {
            var profile = AddProfile("Gaming");
            Assert.True(Set(new LedPowerSettings { Device = _device, Profile = profile, Timeout = 120 }));
            Assert.Equal(120u, Stored(new LedPowerSettings { Profile = profile }).Timeout);
            // Power settings only go to the record store, so the Mat's fields keep their defaults.
            Assert.False(Mat.On);
            Assert.Equal(0u, Mat.Brightness);
        }

        [Fact]
        public void Commands_AdvertisedWithoutResolverFail_NotAdvertisedAreSkipped()
        {
            var chroma = new ChromaSDK();
            // ChromaSDK is advertised, as PackageTests shows, but no resolver is registered for
            // it, so Execute receives null and DoCommand is expected to return false.
            Assert.False(Run<ChromaSDK, ChromaSDK>(ref chroma, (dynamic resolver, ref ChromaSDK c) => true));

            var called = false;
            var device = _device;
            // Device._id is not among the advertised features, so CanExecute is false. DoCommand
            // is expected to return true without ever making the call.
            Assert.True(Run<Device, Device>(ref device, (dynamic resolver, ref Device d) => called = true));
            Assert.False(called);
        }

        [Fact]
        public void Resolvers_UnderTheProductIdWinOverIdZero()
        {
            // The stores and Mat that HostContainer registers keep the default Id of 0, while
            // these two carry the product id.
            var preferredStore = new RecordStore<UISettings>(item => item.Device.Product_ID) { Id = 0xC00 };
            var preferredMat = new Mat { Id = 0xC00 };
            // These registrations are appended before anything is resolved from _container in this
            // test. SimpleInjector locks a container on its first resolve and rejects later
            // registrations.
            _container.AppendToCollection(typeof(IDataFeatureResolver<UISettings>),
                Lifestyle.Singleton.CreateRegistration(() => preferredStore, _container));
            _container.AppendToCollection(typeof(IDeviceFeatureResolver<LedPowerState>),
                Lifestyle.Singleton.CreateRegistration(() => preferredMat, _container));

            Assert.True(Set(new UISettings { Device = _device, Value = "dark" }));
            Assert.True(Set(new LedPowerState { Device = _device, On = true }));

            var settings = new UISettings { Device = _device };
            Assert.True(preferredStore.Get(ref settings));
            // Collections keep their append order, so First is HostContainer's Id-0 store, which
            // never received the record.
            Assert.False(_container.GetAllInstances<IDataFeatureResolver<UISettings>>().First().Get(ref settings));
            Assert.True(preferredMat.On);
            Assert.False(Mat.On);
        }

        [Fact]
        public void Implementations_WithNoResolverReturnFalseForEveryCall()
        {
            var logger = new ConsoleLogger();
            var instance = new FireflyDeviceInstance();
            // The resolver arrays are empty rather than null, and every data and device call below
            // is expected to return false.
            var data = new DataFireflyFeatureImpl(logger, instance, new IDataFeatureResolver<UISettings>[0],
                new IDataProfileResolver[0], new IDataFeatureResolver<LedBrightness>[0],
                new IDataFeatureResolver<LedPowerSettings>[0]);
            var device = new DeviceFireflyFeatureImpl(logger, instance, new IDeviceFeatureResolver<FeatureMode>[0],
                new IDeviceFeatureResolver<LedPowerState>[0], new IDeviceFeatureResolver<LedBrightness>[0]);

            var settings = new UISettings { Device = _device };
            var profile = new Profile { Device = _device };
            var brightness = new LedBrightness { Profile = profile };
            var power = new LedPowerSettings { Device = _device, Profile = profile };
            var count = 0;
            Assert.All(new[]
                {
                    data.Add(ref settings), data.Get(ref settings), data.Set(settings), data.Delete(settings),
                    data.Count(_device, ref count), data.GetAt(0, ref profile), data.Rename(profile),
                    data.Add(ref profile), data.Get(ref profile), data.Set(profile), data.Delete(profile),
                    data.Duplicate(ref profile), data.Import(ref profile),
                    data.Add(ref brightness), data.Get(ref brightness), data.Set(brightness), data.Delete(brightness),
                    data.Add(ref power), data.Get(ref power), data.Set(power), data.Delete(power),
                    device.Set(new FeatureMode()), device.Set(new LedPowerState()), device.Set(brightness)
                },
                Assert.False);
        }
    }
}
