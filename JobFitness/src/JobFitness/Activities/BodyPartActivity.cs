/*
 * Presents eight body-part buttons and a show-all button, and opens the exercise list for
 * whichever one is tapped. OnCreate looks up every button and labels it, OnResume subscribes one
 * handler per button and OnPause removes them, so the fields must be set before the first resume,
 * which the activity lifecycle ensures. Each handler only picks an ExerciseType and passes it to
 * OnChosenBodyPart, which starts ExerciseListActivity. Menu choices are dispatched by the
 * OnOptionsItemSelected inherited from BaseActivity.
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

namespace JobFitness.Activities
{
    /// <summary>
    /// The attribute registers the screen as an Android activity with a fixed portrait orientation.
    /// </summary>
    [Activity(Label = "JobFitness", ScreenOrientation=ScreenOrientation.Portrait)]
    public class BodyPartActivity : BaseActivity
    {
        /// <summary>
        /// The nine button fields stay null until OnCreate assigns them, and OnResume and OnPause
        /// then read the same references to add and remove handlers.
        /// </summary>
        private CustomButton mBtnUpperArm;
        private CustomButton mBtnLowerArm;
        private CustomButton mBtnKnee;
        private CustomButton mBtnWrist;
        private CustomButton mBtnShoulder;
        private CustomButton mBtnNeck;
        private CustomButton mBtnUpperBack;
        private CustomButton mBtnLowerBack;
        private CustomButton mBtnAllExercises;

        protected override void OnCreate(Bundle bundle)
        {
            // BaseActivity.OnCreate recolours the window title bar before this layout is set.
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.body_part_activity);

            // Screen texts come from MainApplication.TextManager by section and key; this screen
            // uses the JobFitness.JobFitness section only for its title and JobFitness.Exercises
            // for the buttons.
            this.Title = MainApplication.TextManager.Get("JobFitness.JobFitness", "HeadTitle");

            // Each id has to exist in body_part_activity; otherwise FindViewById returns null and
            // the following Text assignment throws a NullReferenceException.
            mBtnUpperArm = FindViewById<CustomButton>(Resource.Id.btn_body_part_upper_arm);
            mBtnLowerArm = FindViewById<CustomButton>(Resource.Id.btn_body_part_lower_arm);
            mBtnKnee = FindViewById<CustomButton>(Resource.Id.btn_body_part_knee);
            mBtnWrist = FindViewById<CustomButton>(Resource.Id.btn_body_part_wrist);
            mBtnShoulder = FindViewById<CustomButton>(Resource.Id.btn_body_part_shoulder);
            mBtnNeck = FindViewById<CustomButton>(Resource.Id.btn_body_part_neck);
            mBtnUpperBack = FindViewById<CustomButton>(Resource.Id.btn_body_part_upper_back);
            mBtnLowerBack = FindViewById<CustomButton>(Resource.Id.btn_body_part_lower_back);

            // Labels are shown only on displays at least 480 px wide; narrower screens clear them
            // so only the button graphics show. The width is in pixels, not density-independent
            // units.
            if (WindowManager.DefaultDisplay.Width >= 480)
            {
                // Key names do not match the button names one for one: the upper-arm button takes
                // pointBiceps and the lower-arm button pointTriceps.
                mBtnUpperArm.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointBiceps");
                mBtnLowerArm.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointTriceps");
                mBtnKnee.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointKnee");
                mBtnWrist.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointHand");
                mBtnShoulder.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointShoulder");
                mBtnNeck.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointNeck");
                mBtnUpperBack.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointBack");
                mBtnLowerBack.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "pointLumbar");
            }
            else
            {
                // Setting Text to string.Empty here replaces any text the layout itself gave the
                // buttons.
                mBtnUpperArm.Text = string.Empty;
                mBtnLowerArm.Text = string.Empty;
                mBtnKnee.Text = string.Empty;
                mBtnWrist.Text = string.Empty;
                mBtnShoulder.Text = string.Empty;
                mBtnNeck.Text = string.Empty;
                mBtnUpperBack.Text = string.Empty;
                mBtnLowerBack.Text = string.Empty;
            }

            // The show-all button keeps its label whatever the screen width.
            mBtnAllExercises = FindViewById<CustomButton>(Resource.Id.btn_body_part_activity_all);
            mBtnAllExercises.Text = MainApplication.TextManager.Get("JobFitness.Exercises", "btnShowAll");
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Handlers are attached here and detached in OnPause so that each resume adds exactly
            // one subscription per button.
            mBtnUpperArm.Click += OnBtnUpperArmClick;
            mBtnLowerArm.Click += OnBtnLowerArmClick;
            mBtnKnee.Click += OnBtnKneeClick;
            mBtnWrist.Click += OnBtnWristClick;
            mBtnShoulder.Click += OnBtnShoulderClick;
            mBtnNeck.Click += OnBtnNeckClick;
            mBtnUpperBack.Click += OnBtnUpperBackClick;
            mBtnLowerBack.Click += OnBtnLowerBackClick;
            // The show-all button joins the same subscribe and unsubscribe pair as the eight
            // body-part buttons.
            mBtnAllExercises.Click += OnBtnAllExercisesClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Each removal names the same method as its subscription in OnResume; a handler added
            // there without a removal here would stay attached across pauses.
            mBtnUpperArm.Click -= OnBtnUpperArmClick;
            mBtnLowerArm.Click -= OnBtnLowerArmClick;
            mBtnKnee.Click -= OnBtnKneeClick;
            mBtnWrist.Click -= OnBtnWristClick;
            mBtnShoulder.Click -= OnBtnShoulderClick;
            mBtnNeck.Click -= OnBtnNeckClick;
            mBtnUpperBack.Click -= OnBtnUpperBackClick;
            mBtnLowerBack.Click -= OnBtnLowerBackClick;
            mBtnAllExercises.Click -= OnBtnAllExercisesClick;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            // body_part_menu has no PreventDamages item because this is that screen; calling
            // FindItem for it would return null.
            inflater.Inflate(Resource.Menu.body_part_menu, menu);
            // The notifications item is labelled with the Settings text, and it opens
            // RemindersActivity through BaseActivity.
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            // Returning the base result keeps the framework's default decision on whether to show
            // the menu.
            return base.OnCreateOptionsMenu(menu);
        }

        /// <summary>
        /// Every click handler ignores its sender and event arguments and only forwards a fixed
        /// ExerciseType to OnChosenBodyPart.
        /// </summary>
        private void OnBtnUpperArmClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.UpperArms);
        }

        private void OnBtnLowerArmClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.LowerArms);
        }

        private void OnBtnKneeClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.Knees);
        }

        private void OnBtnWristClick(object sender, EventArgs e)
        {
            // The wrist button maps to ExerciseType.Fists; there is no separate wrist type.
            OnChosenBodyPart(ExerciseType.Fists);
        }

        private void OnBtnShoulderClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.Shoulders);
        }

        private void OnBtnNeckClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.Neck);
        }

        private void OnBtnUpperBackClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.UpperBacks);
        }

        private void OnBtnLowerBackClick(object sender, EventArgs e)
        {
            OnChosenBodyPart(ExerciseType.LowerBacks);
        }

        private void OnBtnAllExercisesClick(object sender, EventArgs e)
        {
            // AllExercises travels through the same ChosenBodyPart extra as the body parts, so the
            // list screen tells it apart only by its value.
            OnChosenBodyPart(ExerciseType.AllExercises);
        }

        /// <summary>
        /// The enum is passed as an int in the ChosenBodyPart extra, so the receiving screen must
        /// cast it back to ExerciseType. No flags are set, so Back returns here.
        /// </summary>
        private void OnChosenBodyPart(ExerciseType bodyPart)
        {
            // Unlike the favourites entry in BaseActivity, this intent carries no FAVOURITES_ONLY
            // extra.
            Intent intent = new Intent(this, typeof(ExerciseListActivity));
            intent.PutExtra(MainApplication.CHOSEN_BODY_PART, (int)bodyPart);
            this.StartActivity(intent);
        }
    }
}
