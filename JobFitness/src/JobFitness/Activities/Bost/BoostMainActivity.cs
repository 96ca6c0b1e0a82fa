/*
 * Shows the energy-boost start screen, with a subtitle and two buttons that open the quote screen
 * and the video screen. OnCreate sets all texts from the JobFitness.Boost section and keeps the
 * buttons in fields, which OnResume and OnPause use to add and remove the click handlers. Menu
 * choices go through the OnOptionsItemSelected inherited from BaseActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using JobFitness.Views;
using Lib;
using Lib.Models;

namespace JobFitness.Activities.Bost
{
    [Activity(Label = "JobFitness", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BoostMainActivity : BaseActivity
    {
        private CustomButton mBtnGetBoost;
        private CustomButton mBtnGetVideo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.boost_main_activity);

            this.Title = MainApplication.TextManager.Get("JobFitness.Boost", "HeadTitle");
            // The subtitle is set once and never touched again, so it is not kept in a field.
            FindViewById<CustomRegularTextView>(Resource.Id.txt_boost_main_subtitle).Text = MainApplication.TextManager.Get("JobFitness.Boost", "MainText");
            mBtnGetBoost = FindViewById<CustomButton>(Resource.Id.btn_boost_main_get);
            mBtnGetBoost.Text = MainApplication.TextManager.Get("JobFitness.Boost", "btnBoostMeAndFriend");
            mBtnGetVideo = FindViewById<CustomButton>(Resource.Id.btn_boost_main_video);
            mBtnGetVideo.Text = MainApplication.TextManager.Get("JobFitness.Boost", "btnFun");
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Subscribed on resume and unsubscribed on pause so each click starts only one
            // activity.
            mBtnGetBoost.Click += OnBtnGetBoostClick;
            mBtnGetVideo.Click += OnBtnGetVideoClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mBtnGetBoost.Click -= OnBtnGetBoostClick;
            mBtnGetVideo.Click -= OnBtnGetVideoClick;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            // boost_main_menu leaves out the EnergyBoost item because this is that screen.
            inflater.Inflate(Resource.Menu.boost_main_menu, menu);
            // Menu titles come from the JobFitness.Menu section, with the same keys the other
            // screens use.
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            return base.OnCreateOptionsMenu(menu);
        }

        void OnBtnGetBoostClick(object sender, EventArgs e)
        {
            // Each click starts a new GetBoostActivity with no flags, and since that screen picks
            // its quote and background in OnCreate, every visit shows a fresh draw.
            this.StartActivity(new Intent(this, typeof(GetBoostActivity)));
        }

        void OnBtnGetVideoClick(object sender, EventArgs e)
        {
            // BoostVideoActivity derives from YouTubeBaseActivity rather than BaseActivity, yet
            // reuses BaseActivity.OnMenuItemSelected for its menu.
            this.StartActivity(new Intent(this, typeof(BoostVideoActivity)));
        }
    }
}
