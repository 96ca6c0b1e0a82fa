// Stand-in for Android (Mono.Android): activities, the application, dialogs, alarms and
// notifications. The Device class plays the system's part.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Icon { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    public class Application : Context
    {
        public Application() { }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        string mTitle;
        View mContent;

        public Activity()
        {
            Window = new Window();
            var label = (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
            Title = label != null ? label.Label : GetType().Name;
        }

        public Intent Intent { get; set; }
        public Window Window { get; private set; }
        public IWindowManager WindowManager { get { return new WindowManagerImpl(); } }
        public MenuInflater MenuInflater { get { return new MenuInflater(this); } }
        public LayoutInflater LayoutInflater { get { return new LayoutInflater(this); } }
        public View ContentView { get { return mContent; } }

        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; Window.TitleView.Text = value; }
        }

        public void SetContentView(int layoutResId) { mContent = LayoutInflater.Inflate(layoutResId, null, false); }
        public View FindViewById(int id) { return mContent == null ? null : mContent.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View { return (T)FindViewById(id); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }

        /// <summary>
        /// OnCreate always gets a null bundle in this stub, whereas Android passes the saved state
        /// when it recreates an activity.
        /// </summary>
        internal void PerformCreate() { OnCreate(null); }
        internal void PerformResume() { OnResume(); }
        internal void PerformPause() { OnPause(); }

        public void Finish() { Device.Finish(this); }
        public void RunOnUiThread(Action action) { Device.RunOnUiThread(action); }
    }

    public class Dialog : Java.Lang.Object
    {
        View mContent;

        public Dialog(Context context) : this(context, 0) { }
        /// <summary>
        /// The theme argument is dropped in this stub; Android's Dialog applies it.
        /// </summary>
        public Dialog(Context context, int theme) { Context = context; Cancelable = true; }

        public Context Context { get; private set; }
        public bool Cancelable { get; private set; }
        public View ContentView { get { return mContent; } }

        public void SetCancelable(bool flag) { Cancelable = flag; }
        public void SetContentView(int layoutResId) { mContent = new LayoutInflater(Context).Inflate(layoutResId, null, false); }
        protected void SetContentView(View view) { mContent = view; }
        public View FindViewById(int id) { return mContent == null ? null : mContent.FindViewById(id); }
        public void Show() { Device.Dialogs.Remove(this); Device.Dialogs.Add(this); }
        public void Dismiss() { Device.Dialogs.Remove(this); }
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    /// <summary>
    /// A title, a message and up to three buttons; a button runs its handler, then closes the box.
    /// </summary>
    public class AlertDialog : Dialog
    {
        readonly Dictionary<DialogButtonType, Button> mButtons = new Dictionary<DialogButtonType, Button>();

        AlertDialog(Context context) : base(context) { }

        public Button GetButton(int whichButton)
        {
            Button button;
            return mButtons.TryGetValue((DialogButtonType)whichButton, out button) ? button : null;
        }

        public class Builder
        {
            readonly Context mContext;
            string mTitle, mMessage;
            bool mCancelable = true;
            readonly List<Tuple<DialogButtonType, string, EventHandler<DialogClickEventArgs>>> mButtons = new List<Tuple<DialogButtonType, string, EventHandler<DialogClickEventArgs>>>();

            public Builder(Context context) { mContext = context; }

            public Builder SetTitle(string title) { mTitle = title; return this; }
            public Builder SetMessage(string message) { mMessage = message; return this; }
            public Builder SetCancelable(bool cancelable) { mCancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(DialogButtonType.Positive, text, handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(DialogButtonType.Neutral, text, handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(DialogButtonType.Negative, text, handler); }

            Builder Add(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                mButtons.RemoveAll(b => b.Item1 == which);
                mButtons.Add(Tuple.Create(which, text, handler));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(mContext);
                dialog.SetCancelable(mCancelable);
                var layout = new LinearLayout(mContext);
                layout.AddView(new TextView(mContext) { Id = Android.Resource.Id.Title, Text = mTitle });
                layout.AddView(new TextView(mContext) { Id = Android.Resource.Id.Message, Text = mMessage });
                foreach (var b in mButtons)
                {
                    var which = b.Item1;
                    var handler = b.Item3;
                    // Positive (-1), negative (-2) and neutral (-3) get Android's button1, button2 and button3.
                    var button = new Button(mContext) { Id = Android.Resource.Id.Button1 - 1 - (int)which, Text = b.Item2 };
                    button.Click += (s, e) =>
                    {
                        if (handler != null) handler(dialog, new DialogClickEventArgs((int)which));
                        dialog.Dismiss();
                    };
                    dialog.mButtons[which] = button;
                    layout.AddView(button);
                }
                dialog.SetContentView(layout);
                return dialog;
            }
        }
    }

    [Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4 }

    [Flags]
    public enum NotificationFlags { AutoCancel = 16 }

    public class Notification : Java.Lang.Object
    {
        public Notification(int icon, string tickerText, long when)
        {
            Icon = icon;
            TickerText = tickerText;
            When = when;
        }

        public int Icon { get; private set; }
        public string TickerText { get; private set; }
        public long When { get; private set; }
        public NotificationDefaults Defaults { get; set; }
        public NotificationFlags Flags { get; set; }
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            ContentTitle = contentTitle;
            ContentText = contentText;
            ContentIntent = contentIntent;
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification)
        {
            Device.Notifications[id] = notification;
            Device.Print("notification " + id + ": " + notification.ContentTitle + " - " + notification.ContentText);
        }
    }

    public enum PendingIntentFlags { UpdateCurrent = 134217728 }

    public class PendingIntent : Java.Lang.Object
    {
        readonly bool mBroadcast;
        readonly int mRequestCode;

        PendingIntent(Intent intent, int requestCode, bool broadcast)
        {
            Intent = intent;
            mRequestCode = requestCode;
            mBroadcast = broadcast;
        }

        public Intent Intent { get; private set; }

        /// <summary>
        /// Flags and context are ignored in this stub; in Android, UpdateCurrent makes an existing
        /// matching pending intent take the new intent's extras.
        /// </summary>
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, requestCode, true);
        }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, requestCode, false);
        }

        /// <summary>A broadcast reaches a new instance of its receiver; an activity starts in a new task.</summary>
        public void Send()
        {
            if (mBroadcast)
                ((BroadcastReceiver)Activator.CreateInstance(Intent.ComponentType)).OnReceive(Device.App, Intent);
            else
                Device.StartActivity(Intent.SetFlags(Intent.Flags | ActivityFlags.NewTask));
        }

        /// <summary>Two pending intents are the same when their kind, request code and target are.</summary>
        public override bool Equals(object obj)
        {
            var other = obj as PendingIntent;
            // Only the component type of the intents is compared in this stub, unlike Android,
            // which also compares their action, data and categories.
            return other != null && other.mBroadcast == mBroadcast && other.mRequestCode == mRequestCode && other.Intent.ComponentType == Intent.ComponentType;
        }

        public override int GetHashCode() { return mRequestCode ^ Intent.ComponentType.GetHashCode(); }
    }

    public enum AlarmType { Rtc = 1, RtcWakeup = 0 }

    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalDay = 86400000L;

        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) { SetRepeating(type, triggerAtMillis, 0, operation); }

        /// <summary>
        /// This stub does not keep the alarm type, so RtcWakeup and Rtc behave alike, unlike
        /// Android, where only the wakeup types wake a sleeping device.
        /// </summary>
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Cancel(operation);
            Device.Alarms.Add(new Device.Alarm { TriggerAtMillis = triggerAtMillis, IntervalMillis = intervalMillis, Operation = operation });
        }

        public void Cancel(PendingIntent operation) { Device.Alarms.RemoveAll(a => a.Operation.Equals(operation)); }
    }
}
