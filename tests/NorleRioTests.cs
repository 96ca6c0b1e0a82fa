/*
 * Tests shared-preference storage, alert dialog construction and the logging backend manager,
 * using a fake Android device and a local log server. The constructor resets the process-wide
 * Device state before each test, and the assembly attribute runs the tests one at a time because
 * that state and WebRequest.DefaultWebProxy are shared. Backend tests start a LogBackend.Server
 * and send every web request to it through the default proxy. The manager records into a SQLite
 * file under Device.DataDir, and the tests poll that file and the server until the post thread has
 * done its work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Android;
using Android.App;
using Android.Content;
using Mono.Data.Sqlite;
using NorleRio.Utils;
using NorleRio.Views;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class NorleRioTests
    {
        readonly Context mContext;

        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test and clears the
        /// output, data directory and open dialogs that an earlier test left behind.
        /// </summary>
        public NorleRioTests()
        {
            Device.Output = null;
            Device.DataDir = null;
            Device.Dialogs.Clear();
            mContext = new Application();
        }

        [Fact]
        public void PreferencesKeepEachTypeInTheirNamedStore()
        {
            // Each value type goes under its own key in the store named "store". Reading the int
            // from the store named "other" returns the default 0, which shows that stores with
            // different names are kept apart.
            SharedPreferencesManager.SetGlobalPrefsBool(mContext, "store", "b", true);
            SharedPreferencesManager.SetGlobalPrefsInt(mContext, "store", "i", 42);
            SharedPreferencesManager.SetGlobalPrefsLong(mContext, "store", "l", 5000000000L);
            SharedPreferencesManager.SetGlobalPrefsFloat(mContext, "store", "f", 2.5f);
            SharedPreferencesManager.SetGlobalPrefsString(mContext, "store", "s", "text");

            Assert.True(SharedPreferencesManager.GetGlobalPrefsBool(mContext, "store", "b", false));
            Assert.Equal(42, SharedPreferencesManager.GetGlobalPrefsInt(mContext, "store", "i", 0));
            Assert.Equal(5000000000L, SharedPreferencesManager.GetGlobalPrefsLong(mContext, "store", "l", 0));
            Assert.Equal(2.5f, SharedPreferencesManager.GetGlobalPrefsFloat(mContext, "store", "f", 0));
            Assert.Equal("text", SharedPreferencesManager.GetGlobalPrefsString(mContext, "store", "s", null));
            Assert.Equal(0, SharedPreferencesManager.GetGlobalPrefsInt(mContext, "other", "i", 0));
        }

        [Fact]
        public void PreferenceReadUnderAnotherTypeGivesTheDefault()
        {
            SharedPreferencesManager.SetGlobalPrefsString(mContext, "store", "key", "text");

            // A key written as a string and read as an int or a bool returns the supplied default
            // rather than failing. The bool default is true, so a plain false result would fail
            // the assertion.
            Assert.Equal(-1, SharedPreferencesManager.GetGlobalPrefsInt(mContext, "store", "key", -1));
            Assert.True(SharedPreferencesManager.GetGlobalPrefsBool(mContext, "store", "key", true));
        }

        [Fact]
        public void AlertOverloadsAddTheGivenButtonsWithTheirHandlers()
        {
            var pressed = new List<string>();
            // A single button text becomes the neutral button. The two-text form fills positive
            // and neutral. The three-text form takes positive, neutral and negative, and an empty
            // neutral text leaves that button absent.
            var one = Dialogs.ShowAlertDialog(mContext, "T", "M", "Ok");
            var oneWithHandler = Dialogs.ShowAlertDialog(mContext, "T", "M", "Ok", (s, e) => pressed.Add("neutral " + e.Which));
            var two = Dialogs.ShowAlertDialog(mContext, "T", "M", "Yes", "Later", (s, e) => pressed.Add("positive"), null);
            var three = Dialogs.ShowAlertDialog(mContext, "T", "M", "Yes", "", "No", null, null, (s, e) => pressed.Add("negative"));

            Assert.Equal(new[] { null, "Ok", null }, Buttons(one));
            Assert.Equal(new[] { null, "Ok", null }, Buttons(oneWithHandler));
            Assert.Equal(new[] { "Yes", "Later", null }, Buttons(two));
            Assert.Equal(new[] { "Yes", null, "No" }, Buttons(three));

            oneWithHandler.Show();
            // Back does not dismiss the dialog; only the button tap on the next line closes it.
            Device.Back();
            Assert.Single(Device.Dialogs);
            // The handler receives Which == -3, the Android value for the neutral button, so the
            // first recorded entry is "neutral -3".
            Device.Tap("neutral");
            Assert.Empty(Device.Dialogs);
            two.Show();
            Device.Tap("positive");
            three.Show();
            Device.Tap("negative");
            Assert.Equal(new[] { "neutral -3", "positive", "negative" }, pressed);
            Assert.Empty(Device.Dialogs);
        }

        [Fact]
        public void AlertWithoutButtonTextCannotBeClosed()
        {
            // A null positive text, an empty neutral text and a null negative text give no buttons
            // at all, so Back leaves the dialog open with nothing left to close it.
            var dialog = Dialogs.ShowAlertDialog(mContext, "T", "M", null, "", null, null, null, null);
            dialog.Show();
            Device.Back();

            Assert.Equal(new string[] { null, null, null }, Buttons(dialog));
            Assert.Single(Device.Dialogs);
        }

        /// <summary>
        /// Returns the button texts in positive, neutral, negative order, with null wherever
        /// GetButton finds no button.
        /// </summary>
        static string[] Buttons(AlertDialog dialog)
        {
            return new[] { DialogButtonType.Positive, DialogButtonType.Neutral, DialogButtonType.Negative }
                .Select(b => dialog.GetButton((int)b) == null ? null : dialog.GetButton((int)b).Text).ToArray();
        }

        /// <summary>
        /// The test server expects user "user", password "secret" and key "key", so the password
        /// argument decides whether uploads are accepted. The short intervals make the post thread
        /// cycle quickly.
        /// </summary>
        class RecordingManager : AppBackendManager
        {
            public readonly List<string> Messages = new List<string>();

            public RecordingManager(string password, string dbFilePath) : base(false, "user", password, "key", "device", dbFilePath)
            {
                PostThreadIntervalMilliseconds = 10;
                PostThreadPollDelayMilliseconds = 50;
                WebRequestTimeoutMilliseconds = 5000;
            }

            public override void DebugMessage(string msg)
            {
                // The post thread calls this while the test thread reads Messages, so every reader
                // locks the same list.
                lock (Messages) Messages.Add(msg);
            }
        }

        static LogBackend.Server StartBackend()
        {
            // Port 0 lets the server take a free port, which it reports through server.Port; its
            // log output is discarded.
            var server = new LogBackend.Server(0, "user", "secret", "key") { Output = s => { } };
            server.Start();
            // This proxy setting is process-wide and routes the manager's requests to the local
            // server whatever host they name. Each backend test replaces it.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
            return server;
        }

        static long Count(string dbPath, string table)
        {
            // Opens a separate connection to the manager's database file. The table name is
            // concatenated into the SQL and comes only from literals in these tests.
            using (var connection = new SqliteConnection("Data Source=" + dbPath))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM " + table;
                return (long)command.ExecuteScalar();
            }
        }

        static void WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms and fails the test once 20 seconds pass without the condition
            // becoming true.
            for (var end = DateTime.UtcNow.AddSeconds(20); !condition(); Thread.Sleep(20))
                Assert.True(DateTime.UtcNow < end, "timed out");
        }

        string DbPath { get { return Path.Combine(Device.DataDir, "logs.db"); } }

        [Fact]
        public void SessionAndEventsAreUploadedWithTheBackendSessionId()
        {
            var server = StartBackend();
            using (var manager = new RecordingManager("secret", DbPath))
            {
                // Everything is logged before the post thread starts, so its first pass sees the
                // whole session. The arrival of the end time means the upload has finished.
                manager.LogSessionStart(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("App", "test") });
                manager.LogMessageEvent(AppBackendManager.EventType.PageLoad, "home");
                manager.LogException(new InvalidOperationException("boom"));
                manager.LogSessionEnd();
                manager.StartPostThread();
                WaitFor(() => server.EndTimes.Count == 1);
                manager.StopPostThread();

                var session = server.Sessions.Single();
                Assert.Equal("device", (string)session.Value["DeviceUid"]);
                // The page-load message is uploaded first with type 102 and the exception second
                // with type 1. Session start and end do not appear among the events.
                Assert.Equal(new[] { 102, 1 }, server.Events.Select(e => int.Parse(e["LogTypeId"].ToString())));
                // Each event carries the id the server assigned to the session (session.Key), not
                // a local id.
                Assert.All(server.Events, e => Assert.Equal(session.Key.ToString(), e["SessionId"].ToString()));
                Assert.Equal("home", (string)server.Events[0]["Metadata"]["Message"]);
                // The local rows are deleted after the upload, possibly after the end time has
                // reached the server, so this waits rather than asserting at once.
                WaitFor(() => Count(DbPath, "Sessions") + Count(DbPath, "Events") == 0);
            }
            server.Stop();
        }

        [Fact]
        public void RefusedSessionIsDropped()
        {
            var server = StartBackend();
            using (var manager = new RecordingManager("wrong", DbPath))
            {
                manager.StartPostThread();
                // Logging goes on while the post thread drops refused sessions on the same command.
                while (Refusals(manager) < 20)
                {
                    Assert.True(manager.LogSessionStart(null));
                    Assert.True(manager.LogEvent(AppBackendManager.EventType.ButtonClick));
                }
                manager.LogSessionEnd();
                // Sessions refused with 401 are deleted from the database rather than kept for a
                // retry.
                WaitFor(() => Count(DbPath, "Sessions") == 0);
                manager.StopPostThread();
                Assert.Empty(server.Sessions);
                // The count of messages containing "exception" must equal the count of refusals,
                // so concurrent logging added no other failures.
                lock (manager.Messages) Assert.Equal(Refusals(manager), manager.Messages.Count(m => m.Contains("exception")));
            }
            server.Stop();
        }

        static int Refusals(RecordingManager manager)
        {
            lock (manager.Messages) return manager.Messages.Count(m => m.Contains("(401)"));
        }

        [Fact]
        public void UnreachableBackendKeepsTheSessionForARetry()
        {
            // Binding to port 0 and then stopping the listener yields a port that nothing listens
            // on, so requests sent through the proxy fail with ConnectFailure.
            var closed = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            using (var manager = new RecordingManager("secret", DbPath))
            {
                manager.LogSessionStart(null);
                manager.LogSessionEnd();
                manager.StartPostThread();
                WaitFor(() => { lock (manager.Messages) return manager.Messages.Any(m => m.Contains("ConnectFailure")); });
                manager.StopPostThread();
                // Unlike a refused session, a session that could not be sent stays in the database
                // for a later attempt.
                Assert.Equal(1, Count(DbPath, "Sessions"));
            }
        }

        [Fact]
        public void DisabledEventTypeIsNotLogged()
        {
            using (var manager = new RecordingManager("secret", DbPath))
            {
                // LogEvent returns false before any session has started.
                Assert.False(manager.LogEvent(AppBackendManager.EventType.PageLoad));
                manager.LogSessionStart(null);
                manager.DisableEventType(AppBackendManager.EventType.PageLoad);
                Assert.False(manager.LogEvent(AppBackendManager.EventType.PageLoad));
                Assert.True(manager.LogEvent(AppBackendManager.EventType.ButtonClick));
                manager.EnableEventType(AppBackendManager.EventType.PageLoad);
                Assert.True(manager.LogEvent(AppBackendManager.EventType.PageLoad));
                // Only the ButtonClick event and the re-enabled PageLoad event were stored.
                Assert.Equal(2, Count(DbPath, "Events"));
            }
        }

        [Fact]
        public void PruneAndClearEmptyTheLog()
        {
            using (var manager = new RecordingManager("secret", DbPath))
            {
                manager.LogSessionStart(null);
                manager.LogEvent(AppBackendManager.EventType.ButtonClick);
                // A cutoff one hour in the past keeps the session that was just logged. A cutoff
                // one hour ahead removes both sessions and events.
                manager.PruneLogsOlderThan(DateTime.UtcNow.AddHours(-1));
                Assert.Equal(1, Count(DbPath, "Sessions"));
                manager.PruneLogsOlderThan(DateTime.UtcNow.AddHours(1));
                Assert.Equal(0, Count(DbPath, "Sessions") + Count(DbPath, "Events"));

                manager.LogSessionStart(null);
                manager.ClearDatabase();
                Assert.Equal(0, Count(DbPath, "Sessions"));
                // Clearing removes the rows but keeps a non-empty file.
                Assert.True(manager.GetDbFileSize() > 0);
                manager.StartPostThread();
                // ClearDatabase throws while the post thread is running, so the thread has to be
                // stopped before clearing.
                Assert.Throws<Exception>(() => manager.ClearDatabase());
                manager.StopPostThread();
            }
        }
    }
}
