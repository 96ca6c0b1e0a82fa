// Stand-in for Android (Mono.Android): contexts, intents, broadcast receivers, shared preferences,
// assets and resources, doing on this machine the plain work that a device does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// Unlike Android, Context here hands out a fresh asset manager, resources object, system
    /// service or preferences object on every call, and StartActivity always goes to the single
    /// activity stack kept by Device.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";

        public AssetManager Assets { get { return new AssetManager(); } }
        public Resources Resources { get { return new Resources(); } }

        /// <summary>
        /// Each call builds a new object that reads the file afresh, and the mode is ignored.
        /// Android instead keeps one shared instance per name within a process. So values put but
        /// not committed through one object are not seen through another.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(Path.Combine(Device.DataDir, "shared_prefs", name + ".xml"));
        }

        public Java.Lang.Object GetSystemService(string name)
        {
            if (name == AlarmService) return new AlarmManager();
            if (name == NotificationService) return new NotificationManager();
            if (name == LayoutInflaterService) return new Android.Views.LayoutInflater(this);
            return null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.StartActivity(intent);
        }
    }

    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> mExtras = new Dictionary<string, object>();

        public Intent(Context context, Type type) { ComponentType = type; }

        public Type ComponentType { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent PutExtra(string name, int value) { mExtras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { mExtras[name] = value; return this; }
        public Intent PutExtra(string name, long value) { mExtras[name] = value; return this; }
        public Intent PutExtra(string name, string value) { mExtras[name] = value; return this; }

        T Extra<T>(string name, T defaultValue)
        {
            object value;
            return mExtras.TryGetValue(name, out value) && value is T ? (T)value : defaultValue;
        }

        public int GetIntExtra(string name, int defaultValue) { return Extra(name, defaultValue); }
        public bool GetBooleanExtra(string name, bool defaultValue) { return Extra(name, defaultValue); }
        public long GetLongExtra(string name, long defaultValue) { return Extra(name, defaultValue); }
        public string GetStringExtra(string name) { return Extra<string>(name, null); }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; private set; }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }

    /// <summary>
    /// Keeps typed values in an XML file under the device's data folder, one element a value named
    /// after its type. A typed getter on a key of another type throws, as on a device.
    /// </summary>
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string mPath;
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

        public SharedPreferences(string path)
        {
            mPath = path;
            if (!File.Exists(path)) return;
            foreach (var e in XDocument.Load(path).Root.Elements())
            {
                string v = (string)e.Attribute("value") ?? e.Value;
                switch (e.Name.LocalName)
                {
                    case "boolean": mValues[(string)e.Attribute("name")] = bool.Parse(v); break;
                    case "int": mValues[(string)e.Attribute("name")] = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "long": mValues[(string)e.Attribute("name")] = long.Parse(v, CultureInfo.InvariantCulture); break;
                    case "float": mValues[(string)e.Attribute("name")] = float.Parse(v, CultureInfo.InvariantCulture); break;
                    default: mValues[(string)e.Attribute("name")] = v; break;
                }
            }
        }

        T Get<T>(string key, T defValue)
        {
            object value;
            if (!mValues.TryGetValue(key, out value) || value == null) return defValue;
            if (!(value is T)) throw new InvalidCastException(value.GetType().Name + " cannot be cast to " + typeof(T).Name);
            return (T)value;
        }

        public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }
        public int GetInt(string key, int defValue) { return Get(key, defValue); }
        public long GetLong(string key, long defValue) { return Get(key, defValue); }
        public float GetFloat(string key, float defValue) { return Get(key, defValue); }
        public string GetString(string key, string defValue) { return Get(key, defValue); }
        /// <summary>
        /// Edit returns this same object, so a put is seen by the getters at once, before Commit.
        /// On Android an editor holds its changes apart until commit or apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() { return this; }

        ISharedPreferencesEditor Put(string key, object value) { mValues[key] = value; return this; }
        public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }
        public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
        public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
        public ISharedPreferencesEditor PutFloat(string key, float value) { return Put(key, value); }
        public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }

        public bool Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(mPath));
            var names = new Dictionary<Type, string> { { typeof(bool), "boolean" }, { typeof(int), "int" }, { typeof(long), "long" }, { typeof(float), "float" } };
            new XElement("map", mValues.Where(p => p.Value != null).Select(p => p.Value is string
                ? new XElement("string", new XAttribute("name", p.Key), p.Value)
                : new XElement(names[p.Value.GetType()], new XAttribute("name", p.Key),
                    new XAttribute("value", Convert.ToString(p.Value, CultureInfo.InvariantCulture))))).Save(mPath);
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
}

namespace Android.Content.Res
{
    /// <summary>Reads the app's Assets folder beside its assembly.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public string[] List(string path)
        {
            var dir = Path.Combine(Device.AppDir, "Assets", path);
            return Directory.Exists(dir) ? Directory.GetFileSystemEntries(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(Device.AppDir, "Assets", fileName));
        }
    }

    /// <summary>Reads the colours in the app's Resources/values/*.xml.</summary>
    public class Resources : Java.Lang.Object
    {
        public Android.Graphics.Color GetColor(int id)
        {
            var name = Device.ResourceName("Color", id);
            var dir = Path.Combine(Device.AppDir, "Resources", "values");
            var colour = Directory.GetFiles(dir, "*.xml").SelectMany(f => XDocument.Load(f).Root.Elements("color"))
                .FirstOrDefault(e => (string)e.Attribute("name") == name);
            // A missing colour throws a plain Exception that carries the Java name in its message,
            // not a Resources.NotFoundException as on Android. Only literal color elements are
            // read, so a value that refers to another resource, such as @color/other, fails in
            // ParseColor.
            if (colour == null) throw new Exception("Resources$NotFoundException: colour " + id);
            return Android.Graphics.Color.ParseColor(colour.Value.Trim());
        }
    }
}
