// Stand-in for Android (Mono.Android) and the YouTube player binding: graphics, logging, the runtime,
// Java's clock and calendar, and the YouTube player, each doing the plain work that a device does.
using System;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android
{
    /// <summary>
    /// These types keep only the members the app uses, and Java's time sources read Device.Now
    /// rather than the machine clock.
    /// </summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Message = 16908299;
            public const int Title = 16908310;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a = 255) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }

        public byte A, R, G, B;

        public static Color White { get { return new Color(255, 255, 255); } }

        /// <summary>Reads #RRGGBB or #AARRGGBB.</summary>
        public static Color ParseColor(string text)
        {
            // Only hex forms are read. A colour name such as red, which Android's parseColor
            // accepts, throws FormatException here.
            uint v = Convert.ToUInt32(text.TrimStart('#'), 16);
            return new Color((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, text.Length > 7 ? (int)(v >> 24) : 255);
        }

        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2 }

    public class Typeface : Java.Lang.Object
    {
        public string AssetPath { get; private set; }

        /// <summary>Opens the asset, so a missing font fails as on a device.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            try
            {
                mgr.Open(path).Dispose();
            }
            catch (System.IO.IOException)
            {
                throw new Java.Lang.RuntimeException("native typeface cannot be made: " + path);
            }
            return new Typeface { AssetPath = path };
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object { }
}

namespace Android.Hardware
{
    public class Sensor : Java.Lang.Object { }
}

namespace Android.Webkit
{
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceUri, string name);
    }

    /// <summary>The attributes of one element of a layout or menu file.</summary>
    class AttributeSet : IAttributeSet
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly XElement mElement;

        public AttributeSet(XElement element) { mElement = element; }

        public string GetAttributeValue(string namespaceUri, string name)
        {
            var a = mElement.Attribute(XName.Get(name, namespaceUri));
            return a == null ? null : a.Value;
        }
    }

    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            Console.Error.WriteLine("D/" + tag + ": " + msg);
            // Always returns 0, where Android's Log.d returns the number of bytes written.
            return 0;
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public static class ResourceIdManager
    {
        static bool sUpdating;

        /// <summary>Calls the app's Resource.UpdateIdValues, as a device does.</summary>
        public static void UpdateIdValues()
        {
            var resource = Device.AppResource;
            if (sUpdating || resource == null) return;
            sUpdating = true;
            try
            {
                var update = resource.GetMethod("UpdateIdValues");
                if (update != null) update.Invoke(null, null);
            }
            finally
            {
                sUpdating = false;
            }
        }
    }
}

namespace Java.Lang
{
    public class Object { }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() { return Android.Device.ToMillis(Android.Device.Now); }
    }
}

namespace Java.Util
{
    public enum CalendarField { DayOfWeek = 7 }

    /// <summary>Reads the device clock, in the machine's time zone.</summary>
    public abstract class Calendar : Java.Lang.Object
    {
        public const int Sunday = 1;
        public const int Saturday = 7;

        protected DateTime mTime = Android.Device.Now;

        public long TimeInMillis
        {
            get { return Android.Device.ToMillis(mTime); }
        }

        /// <summary>DayOfWeek counts from Sunday = 1.</summary>
        public int Get(CalendarField field)
        {
            // The field is ignored and the day of the week is always returned, unlike Java's
            // Calendar.get, which returns the field asked for.
            return (int)mTime.DayOfWeek + 1;
        }
    }

    public class GregorianCalendar : Calendar { }
}

namespace Com.Google.Android.Youtube.Player
{
    public class YouTubeBaseActivity : global::Android.App.Activity { }

    public interface IYouTubePlayerProvider { }

    public interface IYouTubePlayer
    {
        void CueVideo(string videoId);
    }

    public interface IYouTubePlayerOnInitializedListener
    {
        void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult result);
        void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored);
    }

    public class YouTubeInitializationResult : Java.Lang.Object
    {
        public static readonly YouTubeInitializationResult ServiceMissing = new YouTubeInitializationResult();

        public bool IsUserRecoverableError { get { return true; } }

        public global::Android.App.Dialog GetErrorDialog(global::Android.App.Activity activity, int requestCode)
        {
            return new global::Android.App.AlertDialog.Builder(activity)
                .SetMessage("This app won't run without the YouTube app, which is missing from your device")
                .SetPositiveButton("Get YouTube App", null).Create();
        }
    }

    /// <summary>
    /// Answers Initialize later, never inside the call; the cued video id is kept for the screen.
    /// </summary>
    public class YouTubePlayerView : global::Android.Views.ViewGroup, IYouTubePlayerProvider, IYouTubePlayer
    {
        public YouTubePlayerView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs) { }

        public string CuedVideoId { get; private set; }

        public void Initialize(string developerKey, IYouTubePlayerOnInitializedListener listener)
        {
            global::Android.Device.Post(() =>
            {
                if (global::Android.Device.YouTubeAvailable)
                    listener.OnInitializationSuccess(this, this, false);
                else
                    listener.OnInitializationFailure(this, YouTubeInitializationResult.ServiceMissing);
            });
        }

        public void CueVideo(string videoId) { CuedVideoId = videoId; }
    }
}
