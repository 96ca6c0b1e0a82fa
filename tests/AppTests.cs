using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Device = Android.Device;
using Resource = JobFitness.Resource;
using Android.App;
using Android.Views;
using Android.Widget;
using Com.Google.Android.Youtube.Player;
using JobFitness;
using JobFitness.Activities;
using JobFitness.Activities.Bost;
using JobFitness.Classes;
using JobFitness.Views;
using Melrotia.Localization;
using Xunit;

namespace Tests
{
    public class AppTests
    {
        /// <summary>
        /// Device.Output is set to null before each boot, and the locale is always en-US. A null
        /// dataDir is passed on unless a test gives one. Calling Boot again with the same directory
        /// is how the tests restart the app over its stored data.
        /// </summary>
        static void Boot(int width = 720, string dataDir = null, bool youTube = true)
        {
            Device.Output = null;
            Device.Boot(typeof(MainApplication).Assembly, width, "en-US", dataDir, youTube);
        }

        /// <summary>
        /// Looks the id up in the front activity's view tree. A view of another type than T makes
        /// the cast throw InvalidCastException.
        /// </summary>
        static T View<T>(int id) where T : View
        {
            return (T)Device.Front.FindViewById(id);
        }

        static string Text(int id)
        {
            return View<TextView>(id).Text;
        }

        /// <summary>
        /// Only meaningful while an exercise list screen is in front; on other screens no view has
        /// this id.
        /// </summary>
        static ListView List { get { return View<ListView>(Resource.Id.list_exercises); } }

        /// <summary>
        /// ListView.Rows holds one view per adapter item, so row is the adapter position, starting
        /// at 0.
        /// </summary>
        static string RowTitle(int row)
        {
            return List.Rows[row].FindViewById<TextView>(Resource.Id.txt_exercise_cell_title).Text;
        }

        [Fact]
        public void StartShowsTheBodyPartScreenAndTheSplashLeavesTheStack()
        {
            Boot();

            // Single throws unless the stack holds exactly one activity, so this also checks that
            // no earlier activity stayed below the body-part screen.
            Assert.IsType<BodyPartActivity>(Device.Stack.Single());
            Assert.Equal("Job Fitness", Device.Front.Title);
            Assert.Equal("Upper arm", Text(Resource.Id.btn_body_part_upper_arm));
            Assert.Equal("Show all exercises", Text(Resource.Id.btn_body_part_activity_all));
            // The title bar is reached as the parent of the window's title TextView, and its
            // background colour is compared as a parsed ARGB value.
            var bar = (View)Device.Front.Window.FindViewById(Android.Resource.Id.Title).Parent;
            Assert.Equal(Android.Graphics.Color.ParseColor("#FF5B2C86"), bar.BackgroundColor);
        }

        [Fact]
        public void NarrowDisplayShowsNoBodyPartLabels()
        {
            // At 479 px the body-part buttons are expected to show empty text, while the 720 px
            // default shows "Upper arm". The all-exercises button keeps its text at either width.
            Boot(width: 479);

            Assert.Equal("", Text(Resource.Id.btn_body_part_knee));
            Assert.Equal("Show all exercises", Text(Resource.Id.btn_body_part_activity_all));
        }

        [Fact]
        public void EachBodyPartButtonListsItsExercisesWithTheirPicture()
        {
            Boot();
            // The three arrays run in parallel: index i gives a button id suffix, the screen title
            // it opens and the drawable name every row of that list shows.
            var buttons = new[] { "upper_arm", "lower_arm", "knee", "wrist", "shoulder", "neck", "upper_back", "lower_back" };
            var titles = new[] { "Upper arm", "Lower arm", "Knee", "Wrist", "Shoulder", "Neck", "Upper back", "Lower back" };
            var pictures = new[] { "icon_biceps", "icon_triceps", "icon_knee", "icon_hand", "icon_shoulder", "icon_neck", "icon_back", "icon_lowerback" };
            for (int i = 0; i < buttons.Length; i++)
            {
                Device.Tap("btn_body_part_" + buttons[i]);
                Assert.IsType<ExerciseListActivity>(Device.Front);
                Assert.Equal(titles[i], Device.Front.Title);
                Assert.True(List.Rows.Count >= 2);
                // Pictures are compared by drawable resource name, not by numeric id.
                Assert.All(List.Rows, r => Assert.Equal(pictures[i], Device.ResourceName("Drawable", r.FindViewById<ImageView>(Resource.Id.image_exercise_cell_body_part).ImageResource)));
                // Back returns to the body-part screen, so the next button can be tapped.
                Device.Back();
            }
            Device.Tap("btn_body_part_activity_all");
            Assert.Equal("Show all exercises", Device.Front.Title);
            // The full list has 16 rows, so index 15 is the last row.
            Assert.Equal(16, List.Rows.Count);
            Assert.Equal("Pelvic tilt", RowTitle(15));
        }

        [Fact]
        public void MenusNavigateFromEveryScreen()
        {
            Boot();
            Device.ChooseMenuItem("menu_about_app");
            Assert.IsType<AboutAppActivity>(Device.Front);
            Device.ChooseMenuItem("menu_energy_boost");
            Assert.IsType<BoostMainActivity>(Device.Front);
            // Opens the video screen so that the next menu choice is made from there, one screen
            // deeper.
            Device.Tap("btn_boost_main_video");
            Device.ChooseMenuItem("menu_notifications");
            Assert.IsType<RemindersActivity>(Device.Front);
            Device.ChooseMenuItem("menu_favourites");
            Assert.IsType<ExerciseListActivity>(Device.Front);
            Assert.Equal("Favourite exercises", Device.Front.Title);
            // While the favourites list is in front, its options menu is expected to have no
            // favourites item.
            Assert.Null(Device.OptionsMenu().FindItem(Resource.Id.menu_favourites));
            Device.ChooseMenuItem("menu_prevent_damages");

            // ClearTop ends the screens above the body-part screen and makes it anew.
            Assert.IsType<BodyPartActivity>(Device.Stack.Single());
            // Same check again, starting from the video screen, which sits one activity deeper.
            Device.ChooseMenuItem("menu_energy_boost");
            Device.Tap("btn_boost_main_video");
            Device.ChooseMenuItem("menu_prevent_damages");
            Assert.IsType<BodyPartActivity>(Device.Stack.Single());
        }

        [Fact]
        public void AboutScreenShowsItsTextAndHidesTheRateButton()
        {
            Boot();
            Device.ChooseMenuItem("menu_about_app");

            Assert.Equal("About the app", Device.Front.Title);
            Assert.StartsWith("Short exercises", Text(Resource.Id.txt_about_app_activity_blob));
            // Gone, not Invisible, is expected for the rate button.
            Assert.Equal(ViewStates.Gone, View<View>(Resource.Id.btn_about_app_activity).Visibility);
        }

        [Fact]
        public void EnergyBoostGivesAQuoteOnPaperAndALaughVideo()
        {
            Boot();
            Device.ChooseMenuItem("menu_energy_boost");
            Assert.Equal("Have a good laugh", Text(Resource.Id.btn_boost_main_video));

            Device.Tap("btn_boost_main_get");
            Assert.IsType<GetBoostActivity>(Device.Front);
            Assert.False(string.IsNullOrEmpty(Text(Resource.Id.txt_get_boost_quote)));
            // Only the drawable name's prefix is checked, since the paper may vary.
            Assert.StartsWith("paper_", Device.ResourceName("Drawable", View<View>(Resource.Id.layout_get_boost_paper).BackgroundResource));

            Device.Back();
            Device.Tap("btn_boost_main_video");
            // Checks cueing with YouTube available: the cued id starts with "laughVideo", the
            // loading image is hidden and the player is 466 px high on the default 720 px display.
            Assert.StartsWith("laughVideo", View<YouTubePlayerView>(Resource.Id.youtube_boost_video).CuedVideoId);
            Assert.Equal(ViewStates.Gone, View<View>(Resource.Id.img_boost_video_loading).Visibility);
            Assert.Equal(466, View<View>(Resource.Id.youtube_boost_video).LayoutParameters.Height);
        }

        [Fact]
        public void VideoScreenShowsTheErrorDialogWithoutYouTube()
        {
            // With youTube false nothing is cued, the loading image stays visible and exactly one
            // AlertDialog is expected.
            Boot(youTube: false);
            Device.ChooseMenuItem("menu_energy_boost");
            Device.Tap("btn_boost_main_video");

            Assert.Null(View<YouTubePlayerView>(Resource.Id.youtube_boost_video).CuedVideoId);
            Assert.Equal(ViewStates.Visible, View<View>(Resource.Id.img_boost_video_loading).Visibility);
            Assert.IsType<AlertDialog>(Device.Dialogs.Single());
        }

        [Fact]
        public void DailyReminderSetsAnAlarmKeptAcrossVisits()
        {
            // A fresh folder name per run, made from a GUID in "N" form (32 hex digits, no
            // hyphens), keeps stored settings from leaking between tests.
            string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Boot(dataDir: data);
            Device.ChooseMenuItem("menu_notifications");
            Assert.Equal("Get a reminder to exercise every weekday.", Text(Resource.Id.txt_reminders_activity_blob));
            Assert.True(View<CustomToggleButton>(Resource.Id.btn_reminders_activity_no_reminders).Checked);

            Device.Tap("btn_reminders_activity_daily_reminder");
            var alarm = Device.Alarms.Single();
            // 24 * 3600 * 1000 = 86,400,000 ms, one day between repeats, and the alarm must target
            // NotificationAlarm.
            Assert.Equal(24 * 3600 * 1000L, alarm.IntervalMillis);
            Assert.Equal(typeof(NotificationAlarm), alarm.Operation.Intent.ComponentType);
            Assert.False(View<CustomToggleButton>(Resource.Id.btn_reminders_activity_no_reminders).Checked);

            // Rebooting on the same data directory checks that the daily choice was stored.
            Boot(dataDir: data);
            Device.ChooseMenuItem("menu_notifications");
            Assert.True(View<CustomToggleButton>(Resource.Id.btn_reminders_activity_daily_reminder).Checked);
            // Both toggles are tapped, daily first and then none. The result must be no alarm at
            // all, with "no reminders" checked.
            Device.Tap("btn_reminders_activity_daily_reminder");
            Device.Tap("btn_reminders_activity_no_reminders");
            Assert.Empty(Device.Alarms);
            Assert.True(View<CustomToggleButton>(Resource.Id.btn_reminders_activity_no_reminders).Checked);
        }

        [Fact]
        public void ReminderIsPostedOnWeekdaysOnlyAndOpensTheApp()
        {
            Boot();
            Device.Now = new DateTime(2026, 12, 17, 9, 0, 0); // a Thursday
            Device.ChooseMenuItem("menu_notifications");
            Device.Tap("btn_reminders_activity_daily_reminder");

            // From Thursday 09:00, 24 hours reach Friday 09:00, and notification 1 must be there.
            Device.Wait(24);
            var notification = Device.Notifications[1];
            Assert.Equal("Time to move", notification.ContentTitle);
            Assert.Equal("Take two minutes for an exercise.", notification.ContentText);
            Device.Notifications.Clear();
            // 48 more hours cover Saturday and Sunday, so nothing may be posted. The following 24
            // reach Monday, when exactly one notification is expected.
            Device.Wait(48);
            Assert.Empty(Device.Notifications);
            Device.Wait(24);
            Assert.Single(Device.Notifications);

            // Opening notification 1 must bring the body-part screen to the front and remove the
            // notification.
            Device.OpenNotification(1);
            Assert.IsType<BodyPartActivity>(Device.Front);
            Assert.Empty(Device.Notifications);
        }

        [Fact]
        public void FavouritesAreToggledOnTheDetailScreenAndKept()
        {
            string data = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Boot(dataDir: data);
            Device.ChooseMenuItem("menu_favourites");
            // A new data directory starts with no favourites.
            Assert.Empty(List.Rows);
            Device.Back();

            Device.Tap("btn_body_part_neck");
            // Row 1 is the second exercise of the neck list, expected to be "Chin tuck".
            Device.TapItem(1);
            Assert.IsType<ExerciseDetailActivity>(Device.Front);
            Assert.Equal("Chin tuck", Text(Resource.Id.txt_exercise_detail_title));
            Assert.Equal(ViewStates.Gone, View<View>(Resource.Id.img_exercise_detail_loading).Visibility);
            Assert.Equal("jfneckx12ab", View<YouTubePlayerView>(Resource.Id.youtube_exercise_detail).CuedVideoId);
            Device.Tap("btn_exercise_detail_favourite");
            Device.ChooseMenuItem("menu_favourites");
            Assert.Equal("Chin tuck", RowTitle(0));

            // After the reboot the single favourite must still be listed. Unfavouriting it on the
            // detail screen and going back must empty the list, so the list refreshes when it
            // comes back to the front.
            Boot(dataDir: data);
            Device.ChooseMenuItem("menu_favourites");
            Assert.Equal(1, List.Rows.Count);
            Device.TapItem(0);
            Assert.True(View<CustomToggleButton>(Resource.Id.btn_exercise_detail_favourite).Checked);
            Device.Tap("btn_exercise_detail_favourite");
            Device.Back();
            Assert.Empty(List.Rows);
        }

        [Fact]
        public void CustomDialogFactoriesHideEmptyTextsAndTheirUnusedViews()
        {
            Boot();
            // An empty title hides the title view. With one button, the neutral button is hidden
            // and the positive one carries the text.
            var one = CustomDialog.GetDialogWithOneButton(Device.Front, "", "Message", "Ok");
            Assert.Equal(ViewStates.Gone, one.FindViewById(Resource.Id.txt_custom_dialog_title).Visibility);
            Assert.Equal(ViewStates.Visible, one.FindViewById(Resource.Id.txt_custom_dialog_message).Visibility);
            Assert.Equal(ViewStates.Gone, one.NeutralButton.Visibility);
            Assert.Equal("Ok", one.PositiveButton.Text);

            // A null message is hidden just as an empty one is. The two-button factory fills the
            // neutral and positive buttons and leaves NegativeButton null.
            var two = CustomDialog.GetDialogWithTwoButtons(Device.Front, "Title", null, "Later", "Ok");
            Assert.Equal(ViewStates.Gone, two.FindViewById(Resource.Id.txt_custom_dialog_message).Visibility);
            Assert.Equal(ViewStates.Visible, two.NeutralButton.Visibility);
            Assert.Equal("Later", two.NeutralButton.Text);
            Assert.Null(two.NegativeButton);

            // The progress dialog has a spinner and no positive button, and its empty message is
            // hidden.
            var progress = CustomDialog.GetDialogWithProgressSpinner(Device.Front, "Title", "");
            Assert.NotNull(progress.ProgressSpinner);
            Assert.Null(progress.PositiveButton);
            Assert.Equal(ViewStates.Gone, progress.FindViewById(Resource.Id.txt_custom_progress_dialog_message).Visibility);
        }

        /// <summary>
        /// Adds nothing, so the test exercises CoreTextManager's own loading and lookup.
        /// </summary>
        class FileTextManager : CoreTextManager
        {
        }

        [Fact]
        public void TextManagerFillsPlaceholdersAndFallsBackOneCultureLevel()
        {
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // The nested namespace elements A and B make up the "A.B" namespace passed to Get
            // below.
            File.WriteAllText(Path.Combine(folder.FullName, "Texts.xml"),
                "<l><namespace name='A'><namespace name='B'><string key='count'>{count:N0} of {name} {missing}</string></namespace></namespace></l>");
            File.WriteAllText(Path.Combine(folder.FullName, "Texts.de.xml"),
                "<l><namespace name='A'><namespace name='B'><string key='count'>{count:N0} von {Name}</string></namespace></namespace></l>");
            var texts = new FileTextManager();
            texts.AddLocalizationFiles(folder);
            texts.ParseLocalizationFiles();

            // en-GB and de-AT are expected to resolve to Texts.xml and Texts.de.xml. N0 formats
            // 1234 by that culture with no decimals, and {Name} in the German text is filled from
            // the "name" parameter. A placeholder with no parameter, such as {missing}, is left as
            // written.
            Assert.Equal("1,234 of you {missing}", texts.Get(new CultureInfo("en-GB"), "A.B", "count", Parameters(1234, "you")));
            Assert.Equal("1.234 von dir", texts.Get(new CultureInfo("de-AT"), "A.B", "count", Parameters(1234, "dir")));
            // Without parameters the text comes back with its placeholders unfilled.
            Assert.Equal("{count:N0} of {name} {missing}", texts.Get(new CultureInfo("en"), "A.B", "count"));
            // fr-FR is expected to find no text and to give the empty string, as does an unknown
            // key.
            Assert.Equal("", texts.Get(new CultureInfo("fr-FR"), "A.B", "count"));
            Assert.Equal("", texts.Get(new CultureInfo("en"), "A.B", "nothing"));
        }

        /// <summary>
        /// Builds the two placeholder values that the texts above use. The Dictionary is turned
        /// into a DicitionaryParameterSet on return.
        /// </summary>
        static DicitionaryParameterSet Parameters(int count, string name)
        {
            return new Dictionary<string, object> { { "count", count }, { "name", name } };
        }
    }
}
