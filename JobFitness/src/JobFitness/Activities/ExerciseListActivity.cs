/*
 * Fills one list with exercises from JobFitnessManager: either all exercises of one ExerciseType
 * or the ones stored as favourites, depending on the two extras read in OnCreate. The list is
 * refilled on every OnResume, and the item-click handler is attached there and removed in OnPause.
 * A tapped row opens ExerciseDetailActivity with that exercise's id and video link. The options
 * menu differs by mode: the favourites mode inflates a menu without the Favourites item.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using JobFitness.Adapters;
using Lib;
using Lib.Models;

namespace JobFitness.Activities
{
    /// <summary>
    /// Lists the exercises of the body part in the ChosenBodyPart extra, or the favourites when the
    /// FavouritesOnly extra is set.
    /// </summary>
    [Activity(Label = "JobFitness", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ExerciseListActivity : BaseActivity
    {
        /// <summary>
        /// The body-part screen's label keys, used here as titles.
        /// </summary>
        private static readonly Dictionary<ExerciseType, string> cTitleKeys = new Dictionary<ExerciseType, string>
        {
            { ExerciseType.UpperArms, "pointBiceps" },
            { ExerciseType.LowerArms, "pointTriceps" },
            { ExerciseType.Knees, "pointKnee" },
            { ExerciseType.Fists, "pointHand" },
            { ExerciseType.Shoulders, "pointShoulder" },
            { ExerciseType.Neck, "pointNeck" },
            { ExerciseType.UpperBacks, "pointBack" },
            { ExerciseType.LowerBacks, "pointLumbar" },
            { ExerciseType.AllExercises, "btnShowAll" },
        };

        private ListView mListExercises;
        private ExerciseListAdapter mAdapter;
        private bool mFavouritesOnly;
        /// <summary>
        /// Both fields are read once in OnCreate and fix the screen's mode for its lifetime.
        /// </summary>
        private ExerciseType mBodyPart;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.exercise_list_activity);

            mFavouritesOnly = Intent.GetBooleanExtra(MainApplication.FAVOURITES_ONLY, false);
            // Without the extra the screen shows every exercise.
            mBodyPart = (ExerciseType)Intent.GetIntExtra(MainApplication.CHOSEN_BODY_PART, (int)ExerciseType.AllExercises);
            if (mFavouritesOnly)
                this.Title = MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises");
            else
                this.Title = MainApplication.TextManager.Get("JobFitness.Exercises", cTitleKeys[mBodyPart]);

            // The adapter starts empty; OnResume gives it its exercises.
            mAdapter = new ExerciseListAdapter(this);
            mListExercises = FindViewById<ListView>(Resource.Id.list_exercises);
            mListExercises.Adapter = mAdapter;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Read on each resume, so a favourite changed on the detail screen shows on return.
            if (mFavouritesOnly)
                mAdapter.SetExercises(JobFitnessManager.Current.GetFavouriteExercises(this));
            else
                mAdapter.SetExercises(JobFitnessManager.Current.GetExercises(mBodyPart));
            // The handler is added after the list is filled and removed in OnPause, so repeated
            // resumes never stack handlers.
            mListExercises.ItemClick += OnExerciseClick;
        }

        protected override void OnPause()
        {
            base.OnPause();
            mListExercises.ItemClick -= OnExerciseClick;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater inflater = this.MenuInflater;
            // The favourites menu leaves out the Favourites item because this is that screen.
            inflater.Inflate(mFavouritesOnly ? Resource.Menu.favourite_exercise_list_menu : Resource.Menu.exercise_list_menu, menu);
            menu.FindItem(Resource.Id.menu_prevent_damages).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "PreventDamage"));
            menu.FindItem(Resource.Id.menu_energy_boost).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "EnergyEboost"));
            // The favourites menu has no such item, so FindItem would give null and SetTitle would
            // fail.
            if (!mFavouritesOnly)
                menu.FindItem(Resource.Id.menu_favourites).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "FavoriteExercises"));
            menu.FindItem(Resource.Id.menu_notifications).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "Settings"));
            menu.FindItem(Resource.Id.menu_about_app).SetTitle(MainApplication.TextManager.Get("JobFitness.Menu", "AboutApp"));

            return base.OnCreateOptionsMenu(menu);
        }

        private void OnExerciseClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes the list handed to the adapter at the last resume, which is the
            // one on screen.
            Exercise exercise = mAdapter[e.Position];
            Intent intent = new Intent(this, typeof(ExerciseDetailActivity));
            // Both values are passed because the detail screen looks the exercise up by id but
            // takes the video link only from its own extra.
            intent.PutExtra(MainApplication.EXERCISE_ID, exercise.Id);
            intent.PutExtra(MainApplication.YOUTUBE_LINK, exercise.YoutubeLink);
            this.StartActivity(intent);
        }
    }
}
