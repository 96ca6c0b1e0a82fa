// The example: NorleRio's three classes on input given on the command line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;
using NorleRio.Utils;
using NorleRio.Views;

namespace NorleRioExample
{
    /// <summary>
    /// Runs each part once and prints what it sees; args[0] to args[4] are required, and each later
    /// argument is one log event.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit codes: 2 for too few arguments, 0 when the logs are uploaded, 1 when they are
            // not.
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: NorleRioExample.exe USER:PASSWORD:APIKEY TEXT NUMBER POSITIVE,NEUTRAL,NEGATIVE PRESS [EVENTTYPE=MESSAGE ...]");
                return 2;
            }
            var context = new Android.App.Application();
            string text = args[1];
            // int.Parse throws FormatException when the third argument is not a whole number.
            int number = int.Parse(args[2]);

            Console.WriteLine("== preferences in " + Android.Device.DataDir);
            // With NUMBER 3 the values stored are true, 3, 3000000000, 0.75 and the text. The long
            // is multiplied as a long because 3 * 1000000000 would overflow int.
            SharedPreferencesManager.SetGlobalPrefsBool(context, "example", "bool", number > 0);
            SharedPreferencesManager.SetGlobalPrefsInt(context, "example", "int", number);
            SharedPreferencesManager.SetGlobalPrefsLong(context, "example", "long", number * 1000000000L);
            SharedPreferencesManager.SetGlobalPrefsFloat(context, "example", "float", number / 4f);
            SharedPreferencesManager.SetGlobalPrefsString(context, "example", "string", text);
            Console.WriteLine("bool: " + SharedPreferencesManager.GetGlobalPrefsBool(context, "example", "bool", false));
            Console.WriteLine("int: " + SharedPreferencesManager.GetGlobalPrefsInt(context, "example", "int", 0));
            Console.WriteLine("long: " + SharedPreferencesManager.GetGlobalPrefsLong(context, "example", "long", 0));
            Console.WriteLine("float: " + SharedPreferencesManager.GetGlobalPrefsFloat(context, "example", "float", 0));
            Console.WriteLine("string: " + SharedPreferencesManager.GetGlobalPrefsString(context, "example", "string", null));
            Console.WriteLine("string read as int, default -1: " + SharedPreferencesManager.GetGlobalPrefsInt(context, "example", "string", -1));

            Console.WriteLine("== alert");
            // Appending two commas gives at least three parts: "Yes" becomes Yes, empty and empty,
            // and with more than three parts only the first three are used.
            var buttons = (args[3] + ",,").Split(',');
            var dialog = Dialogs.ShowAlertDialog(context, "NorleRio", text, buttons[0], buttons[1], buttons[2],
                (s, e) => Console.WriteLine("positive handler ran"), (s, e) => Console.WriteLine("neutral handler ran"),
                (s, e) => Console.WriteLine("negative handler ran"));
            dialog.Show();
            Console.WriteLine(Android.Device.Screen());
            // args[4] names the button to press, and the count printed after it shows whether the
            // box closed.
            Android.Device.Tap(args[4]);
            Console.WriteLine("open dialogs after the press: " + Android.Device.Dialogs.Count);

            Console.WriteLine("== custom dialogs");
            var oneButton = JobFitness.Views.CustomDialog.GetDialogWithOneButton(context, "", text, buttons[0]);
            var twoButtons = JobFitness.Views.CustomDialog.GetDialogWithTwoButtons(context, "JobFitness", text, buttons[1], buttons[0]);
            var spinner = JobFitness.Views.CustomDialog.GetDialogWithProgressSpinner(context, text, "");
            // The handler closes its own dialog; the loop below shows, prints and closes each
            // dialog once before this handler is used.
            twoButtons.PositiveButton.Click += (s, e) => { Console.WriteLine("custom positive handler ran"); twoButtons.Dismiss(); };
            foreach (var custom in new[] { oneButton, twoButtons, spinner })
            {
                custom.Show();
                Console.WriteLine(Android.Device.Screen());
                custom.Dismiss();
            }
            twoButtons.Show();
            Android.Device.Tap("btn_custom_dialog_positive");

            Console.WriteLine("== log backend");
            // The first argument splits at each colon into user, password and API key, so a colon
            // inside one of them shifts the rest.
            var credentials = args[0].Split(':');
            var dbPath = Path.Combine(Android.Device.DataDir, "logs.db");
            var manager = new AppBackendManager(false, credentials[0], credentials[1], credentials[2], "example-device", dbPath);
            manager.WebRequestRetryDelayMilliseconds = 2000;
            manager.LogSessionStart(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Text", text) });
            for (int i = 5; i < args.Length; i++)
            {
                // Splitting at the first '=' only lets the message hold further '=' signs. An
                // argument without '=' logs an empty message, and a type name that is not an
                // EventType member throws in Enum.Parse.
                var parts = args[i].Split(new[] { '=' }, 2);
                var type = (AppBackendManager.EventType)Enum.Parse(typeof(AppBackendManager.EventType), parts[0]);
                manager.LogMessageEvent(type, parts.Length > 1 ? parts[1] : "");
            }
            manager.LogSessionEnd();
            // Every session and event is logged before the post thread starts, so the tables are
            // full when the wait below begins counting.
            manager.StartPostThread();
            bool uploaded = WaitForEmptyLog(dbPath, TimeSpan.FromSeconds(30));
            manager.StopPostThread();
            manager.OutputDebugMessages = false;
            Console.WriteLine(uploaded ? "all logs uploaded" : "logs not uploaded within 30 seconds; they are kept for a retry");
            return uploaded ? 0 : 1;
        }

        /// <summary>Reads the manager's file on a connection of its own until no session or event is left.</summary>
        static bool WaitForEmptyLog(string dbPath, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            using (var connection = new SqliteConnection("Data Source=" + dbPath))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT (SELECT COUNT(*) FROM Sessions) + (SELECT COUNT(*) FROM Events)";
                while (DateTime.UtcNow < end)
                {
                    if (Convert.ToInt64(command.ExecuteScalar()) == 0) return true;
                    Thread.Sleep(200);
                }
            }
            return false;
        }
    }
}
