/*
 * Shows one exercise from JobFitnessManager with its YouTube video and a favourite toggle.
 * OnCreate looks the exercise up by the id extra and fills the text views. It then reads the
 * stored favourite state and starts the player view, whose setup ends in OnInitializationSuccess
 * or OnInitializationFailure on this same object. The favourite button's click handler is attached
 * only between OnResume and OnPause, and each click writes the button's state back through
 * JobFitnessManager. Menu items go first to the static BaseActivity.OnMenuItemSelected, because
 * this class derives from YouTubeBaseActivity rather than BaseActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Youtube.Player;
using JobFitness.Views;
using Lib;
using Lib.Models;

namespace JobFitness.Activities
{
    /// <summary>
    /// Shows the exercise in the ExerciseId extra with its video, whose link comes in the
    /// YoutubeLink extra, and toggles it as a favourite.
    /// </summary>
    [Activity(Label = "JobFitness", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ExerciseDetailActivity : YouTubeBaseActivity, IYouTubePlayerOnInitializedListener
    {
        private Exercise mExercise;
        private ImageView mImageLoader;
        private CustomToggleButton mBtnFavourite;
        private string mLink;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.exercise_detail_activity);
            this.Title = MainApplication.TextManager.Get("JobFitness.JobFitness", "HeadTitle");

            // When the extra is absent the id is -1, which GetExercise matches to no exercise and
            // answers with null. The lines below read mExercise without a check, so the caller
            // must pass the id of a loaded exercise.
            mExercise = JobFitnessManager.Current.GetExercise(Intent.GetIntExtra(MainApplication.EXERCISE_ID, -1));
            FindViewById<CustomBoldTextView>(Resource.Id.txt_exercise_detail_title).Text = mExercise.Title;
            FindViewById<CustomRegularTextView>(Resource.Id.txt_exercise_detail_description).Text = mExercise.Description;
            mImageLoader = FindViewById<ImageView>(Resource.Id.img_exercise_detail_loading);
            mBtnFavourite = FindViewById<CustomToggleButton>(Resource.Id.btn_exercise_detail_favourite);
            // The button starts from the saved preference, the same value the favourites list
            // filters on.
            mBtnFavourite.Checked = JobFitnessManager.Current.IsFavourite(this, mExercise);

            // As on the video screen, the embed prefix is removed to leave the video id.
            mLink = Intent.GetStringExtra(MainApplication.YOUTUBE_LINK).Replace("http://www.youtube.com/embed/", string.Empty);
            FindViewById<YouTubePlayerView>(Resource.Id.youtube_exercise_detail).Initialize("YOUR_YOUTUBE_API_KEY", this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The handler is attached here and detached in OnPause, so exactly one handler is live
            // while the screen is in front. Without the removal, each resume would add another
            // handler and one click would save several times.
            mBtnFavourite.Click += OnBtnFavouriteClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mBtnFavourite.Click -= OnBtnFavouriteClick;
        }

        private void OnBtnFavouriteClick(object sender, EventArgs e)
        {
            // The toggle button has already flipped its state when the click arrives.
            JobFitnessManager.Current.SetFavourite(this, mExercise, mBtnFavourite.Checked);
        }

        public void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult result)
        {
            // Only errors the user can fix get a dialog; in every failure case the loading image
            // stays, since only the success callback hides it.
            if (result.IsUserRecoverableError)
            {
                result.GetErrorDialog(this, 1).Show();
            }
        }

        public void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored)
        {
            mImageLoader.Visibility = ViewStates.Gone;
            // A restored player already holds its video, so only a fresh one is cued; CueVideo
            // loads the video without starting playback.
            if (!wasRestored)
            {
                player.CueVideo(mLink);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            inflater.Inflate(Resource.Menu.exercise_detail_menu, menu);
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The shared handler gets the item first; only when it returns false does the base
            // class see it.
            return BaseActivity.OnMenuItemSelected(this, item) || base.OnOptionsItemSelected(item);
        }
    }
}
