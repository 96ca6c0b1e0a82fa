/*
 * Sets up app-wide state when the application is created. It loads and parses the localization
 * assets into the shared text manager, exposes that manager through a static property, and
 * initializes the library manager with the same assets.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melrotia.Localization;

namespace JobFitness
{
    [Application]
    public class MainApplication : Application
    {
        public const string CHOSEN_BODY_PART = "ChosenBodyPart";
        public const string FAVOURITES_ONLY = "FavouritesOnly";
        public const string EXERCISE_ID = "ExerciseId";
        public const string YOUTUBE_LINK = "YoutubeLink";

        public static TextManager TextManager { get; set; }

        public MainApplication(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            var textManager = (TextManager)Melrotia.Localization.TextManager.Current;
            // Files have to be added before parsing, because parsing only reads documents that
            // were added earlier.
            textManager.AddLocalizationFiles(Assets);
            textManager.ParseLocalizationFiles();
            TextManager = textManager;
            Lib.JobFitnessManager.Initialize(Assets);
        }
    }
}
