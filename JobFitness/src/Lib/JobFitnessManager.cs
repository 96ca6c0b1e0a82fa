/*
 * Loads the app's data once from an XML asset into memory and answers queries on it, while
 * favourites live outside it in preferences. Initialize parses the file and publishes a filled
 * instance through Current, and the screens then call the getters on that instance. Favourite
 * state is read and written on each call, so nothing is cached and a change is seen by the next
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Lib.Models;
using NorleRio.Utils;

namespace Lib
{
    /// <summary>
    /// The exercises, boost quotes and laugh videos shipped in Assets/Data/JobFitness.xml, and the
    /// favourite exercises, kept through SharedPreferencesManager.
    /// </summary>
    public class JobFitnessManager
    {
        /// <summary>
        /// Each favourite is a bool in this preference file, keyed by the exercise id as text, such
        /// as "12".
        /// </summary>
        private const string FavouritesFile = "Favourites";

        private List<Exercise> mExercises;
        private List<string> mBoosts;
        private List<string> mBoostLaughs;
        private Random mRandom = new Random();

        public static JobFitnessManager Current { get; private set; }

        /// <summary>
        /// Must be called at startup, before any screen reads Current.
        /// </summary>
        public static void Initialize(AssetManager assets)
        {
            XElement data;
            using (var stream = assets.Open("Data/JobFitness.xml"))
            {
                data = XDocument.Load(stream).Root;
            }

            var manager = new JobFitnessManager();
            // A missing id attribute throws on the int cast, and type text that names no
            // ExerciseType member throws in Enum.Parse; a missing title or description gives null.
            manager.mExercises = data.Elements("exercise").Select(e => new Exercise
            {
                Id = (int)e.Attribute("id"),
                Type = (ExerciseType)Enum.Parse(typeof(ExerciseType), (string)e.Attribute("type")),
                Title = (string)e.Element("title"),
                Description = (string)e.Element("description"),
                YoutubeLink = (string)e.Attribute("youtube"),
            }).ToList();
            manager.mBoosts = data.Elements("boost").Select(e => e.Value).ToList();
            manager.mBoostLaughs = data.Elements("laugh").Select(e => e.Value).ToList();
            // Current is set only after every list is built, so a throw above leaves it unchanged.
            Current = manager;
        }

        /// <summary>
        /// AllExercises gives every exercise.
        /// </summary>
        public List<Exercise> GetExercises(ExerciseType bodyPart)
        {
            return mExercises.Where(e => bodyPart == ExerciseType.AllExercises || e.Type == bodyPart).ToList();
        }

        public Exercise GetExercise(int id)
        {
            return mExercises.FirstOrDefault(e => e.Id == id);
        }

        public List<Exercise> GetFavouriteExercises(Context context)
        {
            // This makes one preference read per exercise and keeps the file's order.
            return mExercises.Where(e => IsFavourite(context, e)).ToList();
        }

        public bool IsFavourite(Context context, Exercise exercise)
        {
            return SharedPreferencesManager.GetGlobalPrefsBool(context, FavouritesFile, exercise.Id.ToString(), false);
        }

        public void SetFavourite(Context context, Exercise exercise, bool favourite)
        {
            SharedPreferencesManager.SetGlobalPrefsBool(context, FavouritesFile, exercise.Id.ToString(), favourite);
        }

        public string GetRandomBoost()
        {
            // Next(Count) gives an index from 0 to Count - 1; with no boost elements Count is 0
            // and the index access throws ArgumentOutOfRangeException.
            return mBoosts[mRandom.Next(mBoosts.Count)];
        }

        public string GetRandomBoostLaugh()
        {
            return mBoostLaughs[mRandom.Next(mBoostLaughs.Count)];
        }
    }
}
