/*
 * Handles a broadcast by posting a localized notification that opens the splash activity when
 * tapped, but only on weekdays. The texts come from the application's static TextManager, so it
 * must already be set up. Any exception is logged at debug level and not rethrown.
 */
using System;
using Android.Content;
using Android.App;
using Java.Util;
using JobFitness.Activities;

namespace JobFitness.Classes
{
    [BroadcastReceiver]
    public class NotificationAlarm : BroadcastReceiver
    {
        NotificationManager mNotificationManager;

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                var title = MainApplication.TextManager.Get("JobFitness.Settings", "NotificationTitle");
                var contentTitle = MainApplication.TextManager.Get("JobFitness.Settings", "NotificationTitle");
                var contentText = MainApplication.TextManager.Get("JobFitness.Settings", "NotificationBody");

                mNotificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

                Calendar c = new GregorianCalendar();

                // The calendar's current time becomes the notification timestamp, and the same
                // calendar is used for the weekday check below.
                Notification notification = new Notification(Resource.Drawable.icon, title, c.TimeInMillis);
                notification.Defaults |= NotificationDefaults.Lights | NotificationDefaults.Vibrate | NotificationDefaults.Sound;


                Intent splashIntent = new Intent(context, typeof(SplashActivity));
                PendingIntent pending = PendingIntent.GetActivity(context, 0, splashIntent, 0);
                notification.SetLatestEventInfo(context, contentTitle, contentText, pending);
                notification.Flags |= NotificationFlags.AutoCancel;
                // On Saturday and Sunday the notification is built but never posted. The fixed id
                // 1 means each new post replaces the previous one.
                if (c.Get(CalendarField.DayOfWeek) != Calendar.Sunday && c.Get(CalendarField.DayOfWeek) != Calendar.Saturday)
                {
                    mNotificationManager.Notify(1, notification);

                }

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("JobFitness", ex.Message + " - " + ex.StackTrace);
            }
        }
    }
}
