// Stand-in for Android: the device itself. It starts the app, keeps the activity stack, dialogs,
// clock, alarms and notifications, and answers the launcher's and the tests' actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android
{
    /// <summary>
    /// Device state is static and shared by everything in the process, and Boot clears it before
    /// starting an app. Unlike on a device, queued UI work runs only when a test calls RunPending
    /// or an action that ends with it. The clock moves only through Wait or a direct write to Now.
    /// </summary>
    public static class Device
    {
        public class Alarm
        {
            public long TriggerAtMillis;
            public long IntervalMillis;
            public PendingIntent Operation;
        }

        static readonly Dictionary<int, string> cSystemIds = new Dictionary<int, string> {
            { Resource.Id.Title, "title" }, { Resource.Id.Message, "message" },
            { Resource.Id.Button1, "positive" }, { Resource.Id.Button2, "negative" }, { Resource.Id.Button3, "neutral" } };
        static readonly Queue<Action> sQueue = new Queue<Action>();
        static Thread sUiThread;
        static Activity sResumed;
        static Type sAppResource;
        static string sDataDir;

        public static readonly List<Activity> Stack = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly SortedDictionary<int, Notification> Notifications = new SortedDictionary<int, Notification>();
        public static readonly List<Alarm> Alarms = new List<Alarm>();

        public static Application App { get; private set; }
        public static int DisplayWidth = 720;
        public static bool YouTubeAvailable = true;
        public static DateTime Now = DateTime.Now;
        public static Action<string> Output = Console.WriteLine;

        /// <summary>The device's data folder: a new empty one unless one is given.</summary>
        public static string DataDir
        {
            get
            {
                if (sDataDir == null)
                    sDataDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N"))).FullName;
                return sDataDir;
            }
            set { sDataDir = value; }
        }

        /// <summary>The app's Resource class (the one holding Layout), found among the loaded assemblies.</summary>
        public static Type AppResource
        {
            get
            {
                if (sAppResource == null)
                    sAppResource = AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(Device).Assembly && !a.IsDynamic)
                        .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
                        .FirstOrDefault(IsAppResource);
                return sAppResource;
            }
        }

        static bool IsAppResource(Type type) { return type.Name == "Resource" && type.GetNestedType("Layout") != null; }

        public static string AppDir
        {
            // CodeBase is where the assembly was loaded from, also when a test runner shadow-copies it.
            get { return AppResource != null ? Path.GetDirectoryName(new Uri(AppResource.Assembly.CodeBase).LocalPath) : AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static Activity Front { get { return Stack.LastOrDefault(); } }

        public static void Print(string text)
        {
            if (Output != null) Output(text);
        }

        /// <summary>
        /// Starts the app in the given assembly on a fresh device: its [Application] class, then its
        /// MainLauncher activity.
        /// </summary>
        public static void Boot(Assembly app, int width = 720, string locale = "en-US", string dataDir = null, bool youTube = true)
        {
            Stack.Clear(); Dialogs.Clear(); Notifications.Clear(); Alarms.Clear();
            lock (sQueue) sQueue.Clear();
            sResumed = null;
            DisplayWidth = width;
            YouTubeAvailable = youTube;
            sDataDir = dataDir;
            // The clock starts at the whole minute and then stands still until Wait or a write to
            // Now moves it, unlike a device clock.
            Now = DateTime.Now.AddTicks(-(DateTime.Now.Ticks % TimeSpan.TicksPerMinute));
            sUiThread = Thread.CurrentThread;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(locale);
            var types = app.GetTypes();
            sAppResource = types.FirstOrDefault(IsAppResource);
            var appType = types.FirstOrDefault(t => t.IsDefined(typeof(ApplicationAttribute), false));
            App = appType == null ? new Application() : (Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
            App.OnCreate();
            var main = types.First(t => t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(a => a.MainLauncher));
            StartActivity(new Intent(App, main));
        }

        public static int ResourceId(string kind, string name)
        {
            var pair = cSystemIds.FirstOrDefault(p => kind == "Id" && p.Value == name);
            if (pair.Value != null) return pair.Key;
            var type = AppResource == null ? null : AppResource.GetNestedType(kind);
            var field = type == null ? null : type.GetField(name);
            if (field == null) throw new ArgumentException("no resource " + kind + "." + name);
            return (int)field.GetValue(null);
        }

        public static string ResourceName(string kind, int id)
        {
            string name;
            if (kind == "Id" && cSystemIds.TryGetValue(id, out name)) return name;
            var type = AppResource == null ? null : AppResource.GetNestedType(kind);
            var field = type == null ? null : type.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetValue(null) == id);
            // This throws ArgumentException with the Java exception name in its message, where
            // Android's getResourceName throws Resources.NotFoundException.
            if (field == null) throw new ArgumentException("Resources$NotFoundException: " + kind + " " + id);
            return field.Name;
        }

        public static long ToMillis(DateTime time) { return new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Local)).ToUnixTimeMilliseconds(); }
        public static DateTime FromMillis(long millis) { return DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime; }

        public static void StartActivity(Intent intent)
        {
            var type = intent.ComponentType;
            // Only ClearTop is read. NewTask is ignored and every activity goes on this one stack,
            // where Android may start or bring forward a separate task.
            int existing = (intent.Flags & ActivityFlags.ClearTop) != 0 ? Stack.FindLastIndex(a => a.GetType() == type) : -1;
            if (existing >= 0)
                while (Stack.Count > existing) Remove(Front);
            var previous = Front;
            Pause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Stack.Add(activity);
            try
            {
                activity.PerformCreate();
            }
            catch
            {
                Stack.Remove(activity);
                ResumeFront();
                throw;
            }
            var attribute = previous == null ? null : (ActivityAttribute)Attribute.GetCustomAttribute(previous.GetType(), typeof(ActivityAttribute));
            if (attribute != null && attribute.NoHistory) Remove(previous);
            ResumeFront();
            RunPending();
        }

        public static void Finish(Activity activity)
        {
            Remove(activity);
            ResumeFront();
        }

        static void Remove(Activity activity)
        {
            if (sResumed == activity) Pause();
            Stack.Remove(activity);
        }

        static void Pause()
        {
            var resumed = sResumed;
            sResumed = null;
            if (resumed != null) resumed.PerformPause();
        }

        static void ResumeFront()
        {
            if (Front != null && sResumed != Front)
            {
                sResumed = Front;
                Front.PerformResume();
            }
        }

        public static void RunOnUiThread(Action action)
        {
            if (Thread.CurrentThread == sUiThread) action(); else Post(action);
        }

        public static void Post(Action action)
        {
            // Queued work waits until RunPending is called, not for a looper as on Android; the
            // actions that stand for a user's input call it last.
            lock (sQueue) sQueue.Enqueue(action);
        }

        /// <summary>Runs what was queued for the UI thread.</summary>
        public static void RunPending()
        {
            while (true)
            {
                Action next;
                lock (sQueue)
                {
                    if (sQueue.Count == 0) return;
                    next = sQueue.Dequeue();
                }
                next();
            }
        }

        /// <summary>The Back key: closes a cancelable dialog, or ends the front activity.</summary>
        public static void Back()
        {
            if (Dialogs.Count > 0)
            {
                if (Dialogs.Last().Cancelable) Dialogs.Last().Dismiss();
            }
            else if (Front != null)
            {
                Finish(Front);
            }
            RunPending();
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            var children = view is ListView ? ((ListView)view).Rows : view is ViewGroup ? ((ViewGroup)view).Children : new List<View>();
            foreach (var v in children.SelectMany(Visible)) yield return v;
        }

        /// <summary>Clicks the view on screen with that id name, in the open dialog first.</summary>
        public static void Tap(string idName)
        {
            int id = ResourceId("Id", idName);
            var roots = Dialogs.Select(d => d.ContentView).Reverse().Concat(Stack.Select(a => a.ContentView).Reverse().Take(1));
            var view = roots.SelectMany(Visible).FirstOrDefault(v => v.Id == id);
            if (view == null) throw new ArgumentException("no view " + idName + " on screen");
            view.PerformClick();
            RunPending();
        }

        public static void TapItem(int position)
        {
            var list = Visible(Front.ContentView).OfType<ListView>().First();
            if (position < 0 || position >= list.Rows.Count) throw new ArgumentException("no row " + position);
            list.PerformItemClick(position);
            RunPending();
        }

        public static IMenu OptionsMenu()
        {
            // Each call builds a new menu through OnCreateOptionsMenu alone. OnPrepareOptionsMenu,
            // which Android calls before showing the menu, is never called here.
            var menu = new Android.Views.Menu();
            Front.OnCreateOptionsMenu(menu);
            return menu;
        }

        public static void ChooseMenuItem(string idName)
        {
            var item = OptionsMenu().FindItem(ResourceId("Id", idName));
            if (item == null) throw new ArgumentException("no menu item " + idName);
            Front.OnOptionsItemSelected(item);
            RunPending();
        }

        /// <summary>Advances the clock, delivering the alarms that fall due on the way.</summary>
        public static void Wait(double hours)
        {
            var target = Now.AddHours(hours);
            while (true)
            {
                var alarm = Alarms.Where(a => a.TriggerAtMillis <= ToMillis(target)).OrderBy(a => a.TriggerAtMillis).FirstOrDefault();
                if (alarm == null) break;
                var due = FromMillis(alarm.TriggerAtMillis);
                if (due > Now) Now = due;
                // A repeating alarm missed more than once goes off once, as on a device.
                if (alarm.IntervalMillis <= 0) Alarms.Remove(alarm);
                while (alarm.IntervalMillis > 0 && alarm.TriggerAtMillis <= ToMillis(Now)) alarm.TriggerAtMillis += alarm.IntervalMillis;
                alarm.Operation.Send();
                RunPending();
            }
            Now = target;
        }

        /// <summary>Sends the notification's PendingIntent; AutoCancel removes it.</summary>
        public static void OpenNotification(int id)
        {
            Notification notification;
            if (!Notifications.TryGetValue(id, out notification)) throw new ArgumentException("no notification " + id);
            if ((notification.Flags & NotificationFlags.AutoCancel) != 0) Notifications.Remove(id);
            notification.ContentIntent.Send();
            RunPending();
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            if (Front == null && Dialogs.Count == 0)
                sb.AppendLine("(no activity)");
            else if (Front != null)
            {
                var bar = Front.Window.TitleBar;
                sb.AppendLine("screen " + Front.GetType().Name + " \"" + Front.Title + "\"" + (bar.BackgroundColor != null ? " bar=" + bar.BackgroundColor : ""));
                Describe(sb, Front.ContentView, "  ");
            }
            foreach (var dialog in Dialogs)
            {
                sb.AppendLine("dialog " + dialog.GetType().Name + (dialog.Cancelable ? "" : " (not cancelable)"));
                Describe(sb, dialog.ContentView, "  ");
            }
            return sb.ToString().TrimEnd();
        }

        static void Describe(StringBuilder sb, View view, string indent)
        {
            if (view == null) return;
            var text = view as TextView;
            var state = new StringBuilder();
            if (text != null && text.Text != null) state.Append(" \"" + text.Text + "\"");
            if (view.Visibility != ViewStates.Visible) state.Append(" " + view.Visibility.ToString().ToLowerInvariant());
            if (view is CompoundButton) state.Append(((CompoundButton)view).Checked ? " checked" : " unchecked");
            if (view is ImageView && ((ImageView)view).ImageResource != 0) state.Append(" image=" + ResourceName("Drawable", ((ImageView)view).ImageResource));
            if (view.BackgroundResource != 0) state.Append(" background=" + ResourceName("Drawable", view.BackgroundResource));
            var player = view as Com.Google.Android.Youtube.Player.YouTubePlayerView;
            if (player != null && player.CuedVideoId != null) state.Append(" video=" + player.CuedVideoId);
            bool shown = view.Id != 0 || state.Length > 0;
            if (shown)
                sb.AppendLine(indent + (view.Id != 0 ? ResourceName("Id", view.Id) : "-") + " " + view.GetType().Name + state);
            if (view.Visibility == ViewStates.Gone) return;
            var childIndent = shown ? indent + "  " : indent;
            var list = view as ListView;
            if (list != null)
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    sb.AppendLine(childIndent + "[" + i + "]");
                    Describe(sb, list.Rows[i], childIndent + "  ");
                }
            else if (view is ViewGroup)
                foreach (var child in ((ViewGroup)view).Children) Describe(sb, child, childIndent);
        }
    }
}
