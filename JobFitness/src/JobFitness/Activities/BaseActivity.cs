/*
 * Gives the app's portrait screens a shared coloured title bar, a common options-menu dispatcher,
 * and logging and toast helpers. OnCreate recolours the window title once the base activity
 * exists. OnOptionsItemSelected passes each tapped item to the static OnMenuItemSelected, which
 * maps the five known menu ids to static launchers that start the target screen from whichever
 * Activity is passed in. An id it does not know returns false, so the platform's default handling
 * runs instead.
 */
using System;
using Android.App;
using Lib.Models;

namespace JobFitness.Activities
{
    [Activity(Label = "JobFitness", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BaseActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            // The platform title view is looked up in the window and may be absent, so both it and
            // its parent are null-checked before styling.
            Android.Widget.TextView titleView = (Android.Widget.TextView)Window.FindViewById(Android.Resource.Id.Title);
            if (titleView != null)
            {
                titleView.SetTextColor(Android.Graphics.Color.White);
                var view = titleView.Parent as Android.Views.View;
                if (view != null)
                {
                    // The background colour goes on the title view's parent rather than on the
                    // text view itself.
                    view.SetBackgroundColor(this.Resources.GetColor(Resource.Color.title_background));
                }
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // Short-circuit evaluation means the base handler runs only when the shared dispatcher
            // did not recognise the id.
            return OnMenuItemSelected(this, item) || base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Also called by the YouTube screens, which derive from YouTubeBaseActivity instead.
        /// </summary>
        public static bool OnMenuItemSelected(Activity activity, Android.Views.IMenuItem item)
        {
            // Returning true marks the item as consumed; each known case starts its screen, and
            // the default returns false for ids from other menus.
            switch (item.ItemId)
            {
                case Resource.Id.menu_prevent_damages:
                    OnMenuPreventDamages(activity);
                    return true;
                case Resource.Id.menu_energy_boost:
                    OnMenuEnergyBoost(activity);
                    return true;
                case Resource.Id.menu_favourites:
                    OnMenuFavouriteExercises(activity);
                    return true;
                case Resource.Id.menu_notifications:
                    OnMenuNotifications(activity);
                    return true;
                case Resource.Id.menu_about_app:
                    OnMenuAboutApp(activity);
                    return true;
                default:
                    return false;
            }
        }

        protected static void OnMenuPreventDamages(Activity activity)
        {
            Android.Content.Intent newIntent = new Android.Content.Intent(activity, typeof(JobFitness.Activities.BodyPartActivity));
            // ClearTop brings an existing instance of the target back to the front and closes the
            // activities above it instead of stacking a duplicate. The energy boost launcher below
            // sets no flags, so each selection there stacks a new screen.
            newIntent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
            activity.StartActivity(newIntent);
        }

        protected static void OnMenuEnergyBoost(Activity activity)
        {
            Android.Content.Intent newIntent = new Android.Content.Intent(activity, typeof(JobFitness.Activities.Bost.BoostMainActivity));
            activity.StartActivity(newIntent);
        }

        protected static void OnMenuFavouriteExercises(Activity activity)
        {
            Android.Content.Intent newIntent = new Android.Content.Intent(activity, typeof(JobFitness.Activities.ExerciseListActivity));
            // The same ExerciseListActivity is started, distinguished only by the FAVOURITES_ONLY
            // extra set to true.
            newIntent.PutExtra(MainApplication.FAVOURITES_ONLY, true);
            newIntent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
            activity.StartActivity(newIntent);
        }

        protected static void OnMenuNotifications(Activity activity)
        {
            Android.Content.Intent newIntent = new Android.Content.Intent(activity, typeof(JobFitness.Activities.RemindersActivity));
            newIntent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
            activity.StartActivity(newIntent);
        }

        protected static void OnMenuAboutApp(Activity activity)
        {
            Android.Content.Intent newIntent = new Android.Content.Intent(activity, typeof(JobFitness.Activities.AboutAppActivity));
            newIntent.SetFlags(Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
            activity.StartActivity(newIntent);
        }

        /// <summary>
        /// Writes the message and stack trace at debug level under the JobFitness tag; nothing is
        /// shown to the user.
        /// </summary>
        protected void LogError(Exception ex)
        {
            Android.Util.Log.Debug("JobFitness", ex.Message + " - " + ex.StackTrace);
        }

        protected void LogError(Exception ex, string toastMessage)
        {
            Android.Util.Log.Debug("JobFitness", ex.Message + " - " + ex.StackTrace);
            // Unlike ShowShortToast, this shows the toast directly, so it has to be called on the
            // UI thread.
            Android.Widget.Toast.MakeText(this, toastMessage + " - " + ex.Message, Android.Widget.ToastLength.Long).Show();
        }

        protected void ShowShortToast(string message)
        {
            // RunOnUiThread lets callers on background threads show the toast; on the UI thread
            // the action runs at once.
            this.RunOnUiThread(() =>
            {
                Android.Widget.Toast.MakeText(this, message, Android.Widget.ToastLength.Short).Show();
            });
        }
    }
}
