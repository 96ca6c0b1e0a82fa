/*
 * Keeps one on-or-off setting for a daily reminder and makes the system alarm follow it. OnCreate
 * reads the stored boolean and checks exactly one of the two toggle buttons. Each button's click
 * is wired only between OnResume and OnPause and goes to SetDailyReminder. That method sets both
 * buttons, starts or cancels the repeating broadcast alarm, then stores the new value, which
 * OnCreate reads next time so the buttons show the last choice.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using JobFitness.Classes;
using JobFitness.Views;
using NorleRio.Utils;

namespace JobFitness.Activities
{
    /// <summary>
    /// Chooses between no reminders and a daily reminder, which a repeating alarm sends to
    /// NotificationAlarm. The choice is kept in the app's preferences.
    /// </summary>
    [Activity(Label = "JobFitness", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RemindersActivity : BaseActivity
    {
        /// <summary>
        /// These are the preference file and key under which the choice is saved.
        /// </summary>
        private const string PreferencesFile = "JobFitness";
        private const string DailyReminderKey = "DailyReminder";

        private CustomToggleButton mBtnNoReminders;
        private CustomToggleButton mBtnDailyReminder;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.reminders_activity);

            this.Title = MainApplication.TextManager.Get("JobFitness.Settings", "HeadTitle");
            FindViewById<CustomRegularTextView>(Resource.Id.txt_reminders_activity_blob).Text = MainApplication.TextManager.Get("JobFitness.Settings", "MainText");
            mBtnNoReminders = FindViewById<CustomToggleButton>(Resource.Id.btn_reminders_activity_no_reminders);
            mBtnNoReminders.Text = MainApplication.TextManager.Get("JobFitness.Settings", "btnNoReminders");
            mBtnDailyReminder = FindViewById<CustomToggleButton>(Resource.Id.btn_reminders_activity_daily_reminder);
            mBtnDailyReminder.Text = MainApplication.TextManager.Get("JobFitness.Settings", "btnDailyReminder");

            // The value is false when nothing is saved, so a first visit shows No reminders
            // checked.
            bool daily = SharedPreferencesManager.GetGlobalPrefsBool(this, PreferencesFile, DailyReminderKey, false);
            mBtnDailyReminder.Checked = daily;
            mBtnNoReminders.Checked = !daily;
        }

        protected override void OnResume()
        {
            base.OnResume();
            mBtnNoReminders.Click += OnBtnNoRemindersClick;
            mBtnDailyReminder.Click += OnBtnDailyReminderClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mBtnNoReminders.Click -= OnBtnNoRemindersClick;
            mBtnDailyReminder.Click -= OnBtnDailyReminderClick;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            // The reminders menu leaves out the Notifications item because this is that screen.
            inflater.Inflate(Resource.Menu.reminders_menu, menu);
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            return base.OnCreateOptionsMenu(menu);
        }

        private void OnBtnNoRemindersClick(object sender, EventArgs e)
        {
            SetDailyReminder(false);
        }

        private void OnBtnDailyReminderClick(object sender, EventArgs e)
        {
            SetDailyReminder(true);
        }

        /// <summary>
        /// The two buttons act as one choice. The daily alarm first goes off one day from now;
        /// NotificationAlarm skips the weekend.
        /// </summary>
        private void SetDailyReminder(bool daily)
        {
            // Setting both states overrides whatever the clicked toggle did to its own state, so
            // pressing the button already chosen leaves it checked instead of clearing both.
            mBtnDailyReminder.Checked = daily;
            mBtnNoReminders.Checked = !daily;

            var alarmManager = (AlarmManager)GetSystemService(Context.AlarmService);
            // A pending intent is built anew on each call. Android matches it to an earlier one by
            // target and request code, not by object, so Cancel finds the alarm set on an earlier
            // visit and SetRepeating replaces that alarm rather than adding a second one.
            var pending = PendingIntent.GetBroadcast(this, 0, new Intent(this, typeof(NotificationAlarm)), 0);
            if (daily)
                alarmManager.SetRepeating(AlarmType.RtcWakeup, Java.Lang.JavaSystem.CurrentTimeMillis() + AlarmManager.IntervalDay, AlarmManager.IntervalDay, pending);
            else
                alarmManager.Cancel(pending);

            // The value is saved after the alarm call so the stored choice matches the alarm just
            // set or cancelled.
            SharedPreferencesManager.SetGlobalPrefsBool(this, PreferencesFile, DailyReminderKey, daily);
        }
    }
}
