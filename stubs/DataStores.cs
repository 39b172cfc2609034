// Stand-in for the host program's data store: the profile store and the record store that the
// plug-in reaches through IDataProfileResolver and IDataFeatureResolver<T>. Both keep their data
// in memory, and take and hand out copies, never the caller's objects or their own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

using Common.Configurator;
using Common.ProfileLib;
using Contract.Common;

namespace Host
{
    internal static class StoreCopy
    {
        public static T Of<T>(T item)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(item));
        }
    }

    /// <summary>
    /// Profiles of each device (by Device.Product_ID) in the order added, and one active profile
    /// per device.
    /// </summary>
    public class ProfileStore : IDataProfileResolver
    {
        private readonly List<Profile> _profiles = new List<Profile>();
        private readonly Dictionary<uint, Guid> _activeProfiles = new Dictionary<uint, Guid>();

        public uint Id { get; set; }

        public bool Add(ref Profile item)
        {
            Duplicate(ref item);
            _activeProfiles[item.Device.Product_ID] = item.Id;
            return true;
        }

        public bool Import(ref Profile item)
        {
            return Add(ref item);
        }

        public bool Get(ref Profile item)
        {
            Guid id;
            var active = _activeProfiles.TryGetValue(item.Device.Product_ID, out id) ? Find(id) : null;
            if (active == null)
            {
                return false;
            }
            item = StoreCopy.Of(active);
            return true;
        }

        public bool Set(Profile item)
        {
            var index = _profiles.FindIndex(profile => profile.Id == item.Id);
            if (index < 0)
            {
                return false;
            }
            _profiles[index] = StoreCopy.Of(item);
            _activeProfiles[item.Device.Product_ID] = item.Id;
            return true;
        }

        public bool Count(Device device, ref int count)
        {
            count = ProfilesOf(device).Count;
            return true;
        }

        public bool GetAt(int index, ref Profile item)
        {
            var profiles = ProfilesOf(item.Device);
            if (index < 0 || index >= profiles.Count)
            {
                return false;
            }
            item = StoreCopy.Of(profiles[index]);
            return true;
        }

        public bool Rename(Profile item)
        {
            var stored = Find(item.Id);
            if (stored == null)
            {
                return false;
            }
            stored.Name = item.Name;
            return true;
        }

        public bool Delete(Profile item)
        {
            return _profiles.RemoveAll(profile => profile.Id == item.Id) > 0;
        }

        /// <summary>
        /// Stores a copy under a new Id and hands it back; the active profile stays as it is.
        /// </summary>
        public bool Duplicate(ref Profile item)
        {
            var copy = StoreCopy.Of(item);
            copy.Id = Guid.NewGuid();
            _profiles.Add(copy);
            item = StoreCopy.Of(copy);
            return true;
        }

        private Profile Find(Guid id)
        {
            return _profiles.FirstOrDefault(profile => profile.Id == id);
        }

        private List<Profile> ProfilesOf(Device device)
        {
            return _profiles.Where(profile => profile.Device.Product_ID == device.Product_ID).ToList();
        }
    }

    /// <summary>
    /// One record a key, the key taken from the record by the function it is built with.
    /// </summary>
    public class RecordStore<T> : IDataFeatureResolver<T>
    {
        private readonly Func<T, object> _key;
        private readonly Dictionary<object, T> _records = new Dictionary<object, T>();

        public RecordStore(Func<T, object> key)
        {
            _key = key;
        }

        public uint Id { get; set; }

        public bool Add(ref T item)
        {
            var key = _key(item);
            if (_records.ContainsKey(key))
            {
                return false;
            }
            _records[key] = StoreCopy.Of(item);
            return true;
        }

        public bool Delete(T item)
        {
            return _records.Remove(_key(item));
        }

        public bool Get(ref T item)
        {
            T stored;
            if (!_records.TryGetValue(_key(item), out stored))
            {
                return false;
            }
            item = StoreCopy.Of(stored);
            return true;
        }

        public bool Set(T item)
        {
            _records[_key(item)] = StoreCopy.Of(item);
            return true;
        }
    }
}
