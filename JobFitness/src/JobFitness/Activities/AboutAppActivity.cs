/*
 * Shows an About screen whose title, body text and button label come from
 * MainApplication.TextManager lookups keyed by a section name and a key. OnCreate builds the views
 * and hides the rate button. OnResume attaches the button's click handler and OnPause detaches it,
 * so the handler is subscribed only while the screen is in the foreground and never more than
 * once. The options menu is inflated and relabelled here through the same lookups, while item
 * selection is handled by the inherited BaseActivity dispatcher.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using JobFitness.Views;
using Lib.Models;

namespace JobFitness.Activities
{
    [Activity(Label = "JobFitness", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutAppActivity : BaseActivity
    {
        private CustomRegularTextView mTxtBlob;
        private CustomButton mBtnRate;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // SetContentView must run before the FindViewById calls below; without the layout they
            // return null and the Text assignments throw.
            SetContentView(Resource.Layout.about_app_activity);

            this.Title = MainApplication.TextManager.Get("JobFitness.AboutApp", "HeadTitle");

            mTxtBlob = FindViewById<CustomRegularTextView>(Resource.Id.txt_about_app_activity_blob);
            mTxtBlob.Text = MainApplication.TextManager.Get("JobFitness.AboutApp", "MainText");
            mBtnRate = FindViewById<CustomButton>(Resource.Id.btn_about_app_activity);
            mBtnRate.Text = MainApplication.TextManager.Get("JobFitness.General", "btnRateApp");
            // The button is created and labelled but hidden with Gone, so it takes no layout space
            // and cannot be tapped.
            mBtnRate.Visibility = ViewStates.Gone;
        }

        protected override void OnResume()
        {
            base.OnResume();
            mBtnRate.Click += OnBtnRateClicked;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mBtnRate.Click -= OnBtnRateClicked;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            inflater.Inflate(Resource.Menu.about_app_menu, menu);
            // Each FindItem id must exist in about_app_menu or SetTitle throws on null. The About item is
            // not relabelled because this screen is the About page.
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));

            return base.OnCreateOptionsMenu(menu);
        }

        void OnBtnRateClicked(object sender, EventArgs e)
        {
        }
    }
}
