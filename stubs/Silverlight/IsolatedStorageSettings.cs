// Stand-in for the Silverlight 4 runtime: the application's settings, saved in the user's isolated
// storage (Mono's IsolatedStorageFile), or in the folder the host names, in a form that reads back
// the stored types at the next start.
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using SilverlightStandIn;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings _applicationSettings;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return _applicationSettings ?? (_applicationSettings = Load()); }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public bool Contains(string key) { return _values.ContainsKey(key); }
        public bool Remove(string key) { return _values.Remove(key); }
        public int Count { get { return _values.Count; } }

        /// <summary>False when the key is missing; a stored value of another type throws
        /// InvalidCastException, as Silverlight's does.</summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            if (!_values.TryGetValue(key, out stored)) { value = default(T); return false; }
            value = (T)stored;
            return true;
        }

        public void Save()
        {
            var root = new XElement("Settings");
            foreach (var pair in _values)
            {
                if (pair.Value == null) continue;
                var type = pair.Value.GetType();
                // Each value is stored as invariant text, so after a Load only types that
                // Convert.ChangeType, Enum.Parse or Base64 can read back come back, whereas
                // Silverlight serializes data contract types.
                string text = type == typeof(byte[]) ? Convert.ToBase64String((byte[])pair.Value)
                    : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                if (type == typeof(double)) text = ((double)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                string typeName = type.Assembly == typeof(object).Assembly ? type.FullName : type.AssemblyQualifiedName;
                root.Add(new XElement("Value", new XAttribute("Key", pair.Key), new XAttribute("Type", typeName), text));
            }
            using (var stream = Open(FileMode.Create)) root.Save(stream);
        }

        /// <summary>What the plug-in does when the application closes: the settings it has used are saved.</summary>
        internal static void SaveOnClose() { _applicationSettings?.Save(); }

        private static IsolatedStorageSettings Load()
        {
            var settings = new IsolatedStorageSettings();
            using (var stream = Open(FileMode.OpenOrCreate))
            {
                if (stream.Length == 0) return settings;
                foreach (var e in XElement.Load(stream).Elements("Value"))
                {
                    var type = Type.GetType((string)e.Attribute("Type"), false);
                    if (type == null) continue;
                    object value = type == typeof(byte[]) ? Convert.FromBase64String(e.Value)
                        : type.IsEnum ? Enum.Parse(type, e.Value)
                        : Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
                    settings._values[(string)e.Attribute("Key")] = value;
                }
            }
            return settings;
        }

        private static Stream Open(FileMode mode)
        {
            if (PluginHost.StorageFolder != null)
            {
                Directory.CreateDirectory(PluginHost.StorageFolder);
                return new FileStream(Path.Combine(PluginHost.StorageFolder, FileName), mode);
            }
            return new IsolatedStorageFileStream(FileName, mode, IsolatedStorageFile.GetUserStoreForAssembly());
        }
    }
}
