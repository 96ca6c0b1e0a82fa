/*
 * Shows one randomly chosen text on one of six randomly chosen paper backgrounds. All the work
 * happens in OnCreate: it draws a number, switches on it to set the background of the paper
 * layout, then fills the quote view from JobFitnessManager.Current.GetRandomBoost. The screen has
 * no click handlers of its own; its menu titles are set in OnCreateOptionsMenu and choices are
 * dispatched by the OnOptionsItemSelected inherited from BaseActivity.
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
    public class GetBoostActivity : BaseActivity
    {
        private RelativeLayout mLayoutPaper;
        private CustomRegularTextView mTxtQuote;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.get_boost_activity);
            this.Title = MainApplication.TextManager.Get("JobFitness.Boost", "HeadTitle");

            mLayoutPaper = FindViewById<RelativeLayout>(Resource.Id.layout_get_boost_paper);
            // A new Random is made on each OnCreate and used for this single draw only.
            Random ran = new Random();
            // Next's upper bound is exclusive, so the number is 1 to 6, one for each paper
            // background; adding a background means raising the bound and adding a case.
            int number = ran.Next(1, 7);
            // For example, a draw of 3 sets paper_green; with no default case, a number that
            // matched no case would leave the layout's own background.
            switch (number)
            {
                case 1:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_brown);
                        break;
                    }
                case 2:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_clip);
                        break;
                    }
                case 3:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_green);
                        break;
                    }
                case 4:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_paper);
                        break;
                    }
                case 5:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_white);
                        break;
                    }
                case 6:
                    {
                        mLayoutPaper.SetBackgroundResource(Resource.Drawable.paper_yellow);
                        break;
                    }
            }

            mTxtQuote = FindViewById<CustomRegularTextView>(Resource.Id.txt_get_boost_quote);
            // The quote is picked once in OnCreate, so a new quote and background come only when
            // the activity is recreated.
            mTxtQuote.Text = JobFitnessManager.Current.GetRandomBoost();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            // Only four items are relabelled here; an energy-boost item in get_boost_menu, if any,
            // would keep the title from the menu resource.
            inflater.Inflate(Resource.Menu.get_boost_menu, menu);
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            // Choosing Prevent damage from here reaches BaseActivity's ClearTop launch, so if
            // BodyPartActivity is already in the task, the screens above it, this one included,
            // are closed.
            return base.OnCreateOptionsMenu(menu);
        }
    }
}
