/*
 * Plays one randomly chosen boost video in an embedded YouTube player under a short description.
 * OnCreate sizes a loading image and the player to the same height from the display width, starts
 * player initialisation with this activity as the listener, and stores the video id taken from a
 * random link. OnInitializationSuccess then hides the loading image and cues that id, while
 * OnInitializationFailure may show a recovery dialog. Menu titles come from the text lookups, and
 * selections go to BaseActivity's static dispatcher because this class derives from
 * YouTubeBaseActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.Google.Android.Youtube.Player;
using JobFitness.Views;
using Lib;
using Lib.Models;

namespace JobFitness.Activities.Bost
{
    [Activity(Label = "JobFitness", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BoostVideoActivity : YouTubeBaseActivity, IYouTubePlayerOnInitializedListener
    {
        private WebView mWebViewYoutube;
        private CustomRegularTextView mTxtDescription;
        private bool mIsVideoTouched;
        private ImageView mImageLoader;
        private string mLink;
        private YouTubePlayerView mYouTubeView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.boost_video_activity);
            this.Title = MainApplication.TextManager.Get("JobFitness.BoostGoodLaugh", "HeadTitle");

            var display = this.WindowManager.DefaultDisplay;
            // The height is two thirds of the display width less 20 pixels. Display.Width is an
            // int, so the subtraction is integer, and dividing by 1.5 gives a double. A 1080 pixel
            // wide display gives (1080 - 20) / 1.5 ≈ 706.67, which the casts below truncate to
            // 706.
            double height = (display.Width - 20) / 1.5;

            mImageLoader = FindViewById<ImageView>(Resource.Id.img_boost_video_loading);
            // The loader image is given the player's size so that it covers the player until it is
            // ready.
            mImageLoader.LayoutParameters = new Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)height);

            mYouTubeView = FindViewById<YouTubePlayerView>(Resource.Id.youtube_boost_video);
            mYouTubeView.LayoutParameters = new Android.Widget.RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (int)height);
            // Initialisation finishes later through the two listener callbacks this activity
            // implements.
            mYouTubeView.Initialize("YOUR_YOUTUBE_API_KEY", this);

            mTxtDescription = FindViewById<CustomRegularTextView>(Resource.Id.txt_boost_video_description);
            mTxtDescription.Text = MainApplication.TextManager.Get("JobFitness.BoostGoodLaugh", "MainText");

            mLink = Lib.JobFitnessManager.Current.GetRandomBoostLaugh();
            // Stripping the embed URL prefix leaves the bare video id that CueVideo expects; a
            // link in any other form passes through unchanged.
            mLink = mLink.Replace("http://www.youtube.com/embed/", string.Empty);
        }

        protected override void OnResume()
        {
            base.OnResume();
            mIsVideoTouched = false;
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        public void OnInitializationFailure(IYouTubePlayerProvider provider, YouTubeInitializationResult result)
        {
            if (result.IsUserRecoverableError)
            {
                // Only recoverable errors get a dialog, built for this activity with request code
                // 1; any failure leaves the loading image showing, because only the success
                // callback hides it.
                result.GetErrorDialog(this, 1).Show();
            }
        }

        public void OnInitializationSuccess(IYouTubePlayerProvider provider, IYouTubePlayer player, bool wasRestored)
        {
            mImageLoader.Visibility = ViewStates.Gone;
            // wasRestored is true when the player was restored from an earlier state, and cueing
            // again would reset it. CueVideo loads the video without autoplay.
            if (!wasRestored)
            {
                player.CueVideo(mLink);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            inflater.Inflate(Resource.Menu.boost_video_menu, menu);
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            // Unlike the About screen, this menu also relabels the About item, so boost_video_menu
            // must contain all five ids or SetTitle throws on a null item.
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This uses the same static dispatcher as the BaseActivity screens; unknown ids fall
            // through to YouTubeBaseActivity's handler.
            return BaseActivity.OnMenuItemSelected(this, item) || base.OnOptionsItemSelected(item);
        }
    }
}
