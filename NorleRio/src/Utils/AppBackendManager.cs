/*
 * Buffers app usage logs in a local SQLite file and forwards them to a remote HTTP logging backend
 * from a background loop. Callers open a session with LogSessionStart, record events with LogEvent
 * and its wrappers, and close it with LogSessionEnd. Each of these writes a row under mDbLock
 * using the single shared mCommand. StartPostThread queues a thread-pool loop that repeatedly
 * calls PostNextLog, which takes the oldest stored session, registers it with the backend to get a
 * backend session id, uploads that session's events one by one, reports its end time, and deletes
 * rows as each step succeeds. Shared flags and a sleep interval chosen after each step control how
 * fast that loop runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Json;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

using Mono.Data.Sqlite;
using Android.Util;

namespace NorleRio.Utils
{
    /// <summary>
    /// Holds one SQLite connection and one reusable command for its whole lifetime. Any method that
    /// changes CommandText or Parameters must hold mDbLock whenever the post loop can be running,
    /// because the loop uses the same command object.
    /// </summary>
    public class AppBackendManager : IDisposable
    {
        /// <summary>
        /// Set by the constructor to the newest instance and cleared by Dispose, so creating a
        /// second manager replaces the reference to the first without disposing it.
        /// </summary>
        public static AppBackendManager Instance { get; private set; }

        public bool UseProductionServer { get; private set; }
        /// <summary>
        /// Gates LogEvent; only LogSessionStart and LogSessionEnd change it.
        /// </summary>
        public bool IsSessionStarted { get; private set; }
        public bool IsPostThreadStarted { get; private set; }
        public bool OutputDebugMessages { get; set; }
        /// <summary>
        /// Read by CreateWebRequest for both the response timeout and the stream read/write
        /// timeout.
        /// </summary>
        public int WebRequestTimeoutMilliseconds { get; set; }
        /// <summary>
        /// Sleep used after a failed request before the loop tries the same item again.
        /// </summary>
        public int WebRequestRetryDelayMilliseconds { get; set; }
        /// <summary>
        /// Sleep between steps while stored rows remain to be sent.
        /// </summary>
        public int PostThreadIntervalMilliseconds { get; set; }
        /// <summary>
        /// Sleep while nothing is waiting, so new rows are picked up within about this delay.
        /// </summary>
        public int PostThreadPollDelayMilliseconds { get; set; }

        /// <summary>
        /// Possible results of PostSessionStart. -2 means the backend refused the session
        /// (unparsable reply or HTTP error status), and the session is dropped. -1 means no usable
        /// answer arrived, and the attempt is retried. Any value of 0 or more is a real backend id.
        /// </summary>
        private const int BackendSessionIdInvalid = -2;
        private const int BackendSessionIdUnavailable = -1;
        /// <summary>
        /// Written into each event's JSON as the SessionId string value, and replaced by PostEvent
        /// with the backend id as an unquoted number.
        /// </summary>
        private const string JsonSessionIdPlaceholder = "<>sessionid<>";



        /// <summary>
        /// Only stores settings and opens the database; uploading does not begin until
        /// StartPostThread is called. The flag picks between the production and staging base URLs.
        /// </summary>
        public AppBackendManager(bool useProductionServer, string authUsername, string authPassword, string apiKey, string deviceUid, string dbFilePath)
        {
            Instance = this;

            UseProductionServer = useProductionServer;
            IsSessionStarted = false;
            IsPostThreadStarted = false;
            OutputDebugMessages = true;
            WebRequestTimeoutMilliseconds = 10000; //10 seconds
            WebRequestRetryDelayMilliseconds = 60000; //60 seconds
            PostThreadIntervalMilliseconds = 200; //200 milliseconds
            PostThreadPollDelayMilliseconds = 1000; //1 second
            mAuthUsername = authUsername;
            mAuthPassword = authPassword;
            mApiKey = apiKey;
            mDeviceUid = deviceUid;
            mFilePath = dbFilePath;
            // Every request URL is this base followed directly by the API key and a path, so the
            // base must end with a slash.
            mBackendBaseUrl = (useProductionServer ? "https://api.logbackend.example/" : "http://staging.logbackend.example/");
            mDisabledEventTypes = new HashSet<EventType>();
            mDbLock = new object();
            mPostThreadLock = new object();
            mPostThreadAliveId = 0;

            // The boolean result is ignored here. If opening fails, mCommand stays null, and later
            // database calls throw inside their own try blocks, where the error is logged.
            InitializeDatabase();
        }
        
        /// <summary>
        /// Stops the loop first so no further step starts, then closes the database and clears
        /// Instance. A step already inside PostNextLog finishes before StopPostThread returns,
        /// because StopPostThread waits for mPostThreadLock.
        /// </summary>
        public void Dispose()
        {
            StopPostThread();
            ReleaseDatabase();
            Instance = null;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deletes the whole database file and starts over with empty tables. The connection is
        /// released first so the file is not held open while it is deleted. If the delete fails,
        /// the error is only logged and the existing file is reopened.
        /// </summary>
        public void ClearDatabase()
        {
            // Refused while the loop runs, because the loop uses the same connection and command;
            // this method does not take mDbLock.
            if (IsPostThreadStarted)
                throw new Exception("Cannot be called when postthread is running.");

            try
            {
                ReleaseDatabase();
                File.Delete(mFilePath);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            InitializeDatabase();
        }

        /// <summary>
        /// Removes sessions that started before dt and events recorded before dt, as two
        /// independent statements. A session removed here can leave newer events carrying its
        /// SessionId, and an old event is removed even if its session stays.
        /// </summary>
        public void PruneLogsOlderThan(DateTime dt)
        {
            // Same guard as ClearDatabase; this method also runs without mDbLock.
            if (IsPostThreadStarted)
                throw new Exception("Cannot be called when postthread is running.");

            try
            {
                mCommand.CommandText = "DELETE FROM Sessions WHERE StartTime<@time";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@time", dt);
                mCommand.ExecuteNonQuery();
                
                mCommand.CommandText = "DELETE FROM Events WHERE Time<@time";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@time", dt);
                mCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                HandleException(e);
            }
        }

        /// <summary>
        /// Every diagnostic line from this class passes through here, so a subclass can override it
        /// to send output elsewhere; with OutputDebugMessages false nothing is written.
        /// </summary>
        public virtual void DebugMessage(string msg)
        {
            if (OutputDebugMessages)
                Console.WriteLine(msg);
        }

        /// <summary>
        /// Methods that catch into this swallow the exception, so their callers learn of a failure
        /// only through a false, null or sentinel result.
        /// </summary>
        private void HandleException(Exception ex)
        {
            DebugMessage("AppBackendManager exception: " + ex.Message + " - " + ex.StackTrace);
        }

        /// <summary>
        /// Creates the file if needed, opens the connection, builds the reusable mCommand and makes
        /// sure both tables exist, returning true only when all of that succeeded. CREATE TABLE IF
        /// NOT EXISTS leaves existing rows untouched, so reopening an existing file keeps the logs
        /// still waiting to be sent.
        /// </summary>
        private bool InitializeDatabase()
        {
            bool success = false;
            try
            {
                var builder = new SqliteConnectionStringBuilder();
                builder.DataSource = mFilePath;

                //If file doesn't exist, create it
                if (!File.Exists(mFilePath))
                    SqliteConnection.CreateFile(mFilePath);

                //If file (now) exists
                if (File.Exists(mFilePath))
                {
                    //Open/create connection
                    mConnection = new SqliteConnection(builder.ConnectionString);
                    // The command is created once and reused by every query in the class, each of
                    // which overwrites CommandText and usually clears Parameters first.
                    mCommand = mConnection.CreateCommand();
                    mCommand.CommandType = System.Data.CommandType.Text;
                    mConnection.Open();


                    //Creating log tables if they do not exist
                    mCommand.CommandText = "CREATE TABLE IF NOT EXISTS Sessions (SessionId INTEGER PRIMARY KEY AUTOINCREMENT, " +
                        "StartTime REAL, EndTime REAL, JsonString TEXT, BackendSessionId INTEGER)";
                    mCommand.ExecuteNonQuery();
                    // Events.SessionId holds the local Sessions.SessionId (mLogSessionId), not the
                    // backend id. The backend id lives in Sessions.BackendSessionId, which stays
                    // null until the backend answers.
                    mCommand.CommandText = "CREATE TABLE IF NOT EXISTS Events (EventId INTEGER PRIMARY KEY AUTOINCREMENT, " +
                        "SessionId INTEGER, Time REAL, EventType INTEGER, JsonString TEXT)";
                    mCommand.ExecuteNonQuery();


                    success = true;
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            return success;
        }

        /// <summary>
        /// The null checks let this run again after an earlier release, and nulling the fields lets
        /// a later InitializeDatabase start fresh.
        /// </summary>
        private void ReleaseDatabase()
        {
            if (mCommand != null)
            {
                mCommand.Dispose();
                mCommand = null;
            }

            if (mConnection != null)
            {
                if (mConnection.State != System.Data.ConnectionState.Closed)
                    mConnection.Close();

                mConnection.Dispose();
                mConnection = null;
            }
        }

        /// <summary>
        /// Reverses DisableEventType; a type not in the set is left as it is.
        /// </summary>
        public void EnableEventType(EventType type)
        {
            if (mDisabledEventTypes.Contains(type))
                mDisabledEventTypes.Remove(type);
        }

        /// <summary>
        /// A disabled type is skipped by LogEvent before anything is stored, but events of that
        /// type that are already stored are still sent.
        /// </summary>
        public void DisableEventType(EventType type)
        {
            if (!mDisabledEventTypes.Contains(type))
                mDisabledEventTypes.Add(type);
        }

        /// <summary>
        /// Reports the size of the log database file in bytes; FileInfo.Length throws if the file
        /// does not exist.
        /// </summary>
        public long GetDbFileSize()
        {
            FileInfo fi = new FileInfo(mFilePath);
            if (fi == null)
                return 0;
            return fi.Length;
        }

        

        



        /// <summary>
        /// Queues one thread-pool loop that calls PostNextLog under mPostThreadLock and then sleeps
        /// for the interval that step chose. A second call while started does nothing. The loop
        /// copies mPostThreadAliveId when it is queued and quits the first time the field differs,
        /// which is how StopPostThread ends it. A Stop followed by a Start therefore leaves the old
        /// loop to exit on its next wake while the new loop runs with the new id.
        /// </summary>
        public void StartPostThread()
        {
            if (!IsPostThreadStarted)
            {
                IsPostThreadStarted = true;
                // Assume rows are pending, so the first cycle looks at the database instead of
                // only sleeping.
                mPostThreadMoreLogsFlag = true;
                mPostThreadReloadSessionFlag = false;
                // Dropping the cached session makes PostNextLog read the oldest session again.
                mPostSessionData = null;

                //Set poll interval
                mPostThreadSleepMilliseconds = PostThreadPollDelayMilliseconds;

                //Retain current AliveId
                int aliveId = mPostThreadAliveId;

                //Start thread work item loop
                ThreadPool.QueueUserWorkItem(param =>
                {
                    try
                    {
                        //Loop
                        while (true)
                        {
                            bool stopFlag = false;
                            try
                            {
                                // Holding this lock across the whole step means StopPostThread
                                // blocks until a running PostNextLog returns, including its web
                                // requests.
                                Monitor.Enter(mPostThreadLock);

                                //Check if thread is stopped
                                if (aliveId != mPostThreadAliveId)
                                {
                                    stopFlag = true;
                                }
                                //Else, run work code if MoreLogsFlag
                                else if (mPostThreadMoreLogsFlag)
                                {
                                    // When the flag is false the loop only sleeps; any log call,
                                    // successful delete or id update sets it again.
                                    PostNextLog();
                                }
                            }
                            finally
                            {
                                Monitor.Exit(mPostThreadLock);
                            }

                            //Check if thread should stop
                            if (stopFlag)
                                break;

                            //Sleep before next work loop cycle
                            Thread.Sleep(mPostThreadSleepMilliseconds);
                        }

                    }
                    catch (Exception e)
                    {
                        // Any exception that escapes PostNextLog ends the loop.
                        // IsPostThreadStarted stays true, so StartPostThread queues no new loop
                        // until StopPostThread has been called.
                        HandleException(e);
                    }
                    return;
                });
            }
        }

        /// <summary>
        /// Only marks the loop as stopped and does not wait for it to exit, apart from waiting out
        /// a step in progress on the shared lock.
        /// </summary>
        public void StopPostThread()
        {
            if (IsPostThreadStarted)
            {
                IsPostThreadStarted = false;

                try
                {
                    Monitor.Enter(mPostThreadLock);

                    //Mark thread as not alive by incrementing AliveId.
                    //This is checked by the thread both before work code and after wait.
                    mPostThreadAliveId++;
                }
                finally
                {
                    Monitor.Exit(mPostThreadLock);
                }
            }
        }

        /// <summary>
        /// Performs at most one network step for the oldest stored session, in this order: register
        /// the session to get a backend id, send its events oldest first, then report its end time
        /// and delete it. Database work runs under mDbLock, but each web request runs outside the
        /// lock, so logging calls are not blocked by network delays. Only this method replaces
        /// mPostSessionData; other threads ask for a reload through mPostThreadReloadSessionFlag.
        /// The outcome sets the next sleep interval.
        /// </summary>
        private void PostNextLog()
        {
            //Current work item is save a JSON message on the backend server.
            //Session work items are split in three; start, end/deactivate and stop.
            //If MoreLogsFlag is false before doing any work, the thread returns to polling mode (work interval = once per second).

            bool failureFlag = false;
            EventData eventData = null;

            //Start and utilize dbLock
            try
            {
                Monitor.Enter(mDbLock);

                //Reload session if flag is true
                if (mPostSessionData == null || mPostThreadReloadSessionFlag)
                {
                    mPostThreadReloadSessionFlag = false;
                    // Reloading picks up a new EndTime written by LogSessionEnd. ReadFirstSession
                    // returns the row with the lowest SessionId, so the oldest session is handled
                    // first.
                    mPostSessionData = ReadFirstSession();
                }

                // Events are read only once the session has a backend id, because PostEvent needs
                // that id to fill the placeholder.
                if (mPostSessionData == null)
                {
                    //No sessions found, so turn off flag
                    //This causes the outer code to wait longer before checking again
                    mPostThreadMoreLogsFlag = false;
                }
                else if (mPostSessionData.BackendSessionId >= 0)
                {
                    //Session data found and BackendSessionId is present

                    //Attempt to read first event from current session
                    eventData = ReadFirstEvent(mPostSessionData.SessionId);
                }
            }
            finally
            {
                Monitor.Exit(mDbLock);
            }

            //EventData found, so forward it
            if (eventData != null)
            {
                //Attempt to post event to server
                if (!PostEvent(mPostSessionData.BackendSessionId, eventData.JsonString))
                {
                    //Failure
                    failureFlag = true;
                }
                else
                {
                    //Success - delete event data
                    try
                    {
                        // The event is deleted only after the server accepted it, so a failed post
                        // leaves the row to be sent again after the retry delay.
                        Monitor.Enter(mDbLock);
                        DeleteEvent(eventData);
                    }
                    finally
                    {
                        Monitor.Exit(mDbLock);
                    }
                }
            }
            //EventData not found - check SessionData instead
            else if (mPostSessionData != null)
            {
                //Check if BackendSessionId is missing
                if (mPostSessionData.BackendSessionId < 0)
                {
                    //Attempt to post start command to backend
                    int backendSessionId = PostSessionStart(mPostSessionData.JsonString);
                    // Example: a reply body of "57" stores 57 below. A reply of "error" gives -2,
                    // and the session row is deleted. A timeout gives -1, and the same session is
                    // tried again after WebRequestRetryDelayMilliseconds.
                    if (backendSessionId < 0)
                    {
                        //Check if backend has blocked device
                        if (backendSessionId == BackendSessionIdInvalid)
                        {
                            //Disable current session
                            try
                            {
                                Monitor.Enter(mDbLock);
                                // Only the Sessions row is removed; any Events rows with this
                                // SessionId remain in their table.
                                DeleteSession(mPostSessionData);
                                // Clearing the cache makes the next cycle read the next oldest
                                // session.
                                mPostSessionData = null;
                            }
                            finally
                            {
                                Monitor.Exit(mDbLock);
                            }
                        }
                        else
                        {
                            //Failure
                            failureFlag = true;
                        }
                    }
                    else
                    {
                        //Success

                        //Update backend session id
                        try
                        {
                            Monitor.Enter(mDbLock);
                            // The cached copy is updated too, so the next cycle can send events
                            // without rereading the row; UpdateBackendSessionId also sets the
                            // more-logs flag.
                            mPostSessionData.BackendSessionId = backendSessionId;
                            UpdateBackendSessionId(mPostSessionData);
                        }
                        finally
                        {
                            Monitor.Exit(mDbLock);
                        }
                    }
                }
                //Else, check if closed session
                else if (mPostSessionData.EndTime > mPostSessionData.StartTime)
                {
                    //Attempt to post stop command to backend
                    if (!PostSessionStop(mPostSessionData.BackendSessionId, mPostSessionData.EndTime))
                    {
                        //Failure
                        failureFlag = true;
                    }
                    else
                    {
                        //Success
                        try
                        {
                            // The session is forgotten locally once the stop is accepted. Its
                            // events have already been sent, since this branch runs only when
                            // ReadFirstEvent found none.
                            Monitor.Enter(mDbLock);
                            DeleteSession(mPostSessionData);
                            mPostSessionData = null;
                        }
                        finally
                        {
                            Monitor.Exit(mDbLock);
                        }
                    }
                }
                else //Session is still open - leave last log undeleted, but check if non-latest log (in case of crash etc)
                {
                    //Start and utilize dbLock
                    try
                    {
                        // Reaching here means EndTime is not after StartTime. ReadFirstSession
                        // turns a null EndTime into DateTime.MinValue, so every session not yet
                        // ended lands in this branch.
                        Monitor.Enter(mDbLock);
                        // With more than one row, this oldest open session is not the one
                        // mLogSessionId points to, because each LogSessionStart inserts a later
                        // row, so it is discarded without a stop call. With exactly one row, or -1
                        // after a count error, the loop goes idle until a new log sets the flag.
                        if (GetSessionCount() > 1)
                        {
                            DeleteSession(mPostSessionData);
                            mPostSessionData = null;
                        }
                        else
                        {
                            mPostThreadMoreLogsFlag = false;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(mDbLock);
                    }
                }
            }


            //Check failure flag
            if (failureFlag)
                mPostThreadSleepMilliseconds = WebRequestRetryDelayMilliseconds;
            //Set post interval if more logs are needed.
            else if (mPostThreadMoreLogsFlag)
                mPostThreadSleepMilliseconds = PostThreadIntervalMilliseconds;
            //Else set back to poll delay
            else
                mPostThreadSleepMilliseconds = PostThreadPollDelayMilliseconds;
        }



        /// <summary>
        /// Accepts a server certificate only when the platform reported no SSL policy errors. It is
        /// assigned to the process-wide ServicePointManager callback before each request, so it
        /// also applies to other HTTPS requests made through ServicePointManager in the app.
        /// </summary>
        public static bool Validator(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        

        /// <summary>
        /// Sends the stored session JSON and reads the first line of a 200 reply as the backend
        /// session id. A non-numeric reply or an HTTP error status (WebException with
        /// ProtocolError) gives BackendSessionIdInvalid. A timeout, a connection failure, a non-200
        /// success status or any other exception leaves BackendSessionIdUnavailable.
        /// </summary>
        private int PostSessionStart(string jsonString)
        {
            int backendSessionId = BackendSessionIdUnavailable;

            try
            {
                DebugMessage("- mBackendBaseUrl: " + mBackendBaseUrl);
                DebugMessage("- jsonString: " + jsonString);

                ServicePointManager.ServerCertificateValidationCallback = Validator;

                // The body is already written inside CreateWebRequest; GetResponse below completes
                // the request and waits for the reply.
                HttpWebRequest request = CreateWebRequest(mBackendBaseUrl + mApiKey + "/log/session/", "POST", "application/json", jsonString);

                DebugMessage("PostSessionStart: " + request.RequestUri);
                DebugMessage("- content: " + jsonString);

                if (request != null)
                {
                    using(HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (StreamReader sr = new StreamReader(response.GetResponseStream()))
                            {
                                string result = sr.ReadLine();

                                DebugMessage("- result: " + result);

                                //Attempt to cast result to integer
                                if (!Int32.TryParse(result, out backendSessionId))
                                    backendSessionId = BackendSessionIdInvalid;
                            }
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                    backendSessionId = BackendSessionIdInvalid;
                HandleException(ex);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            return backendSessionId;
        }

        /// <summary>
        /// Reports the end time as query parameters on a PUT with an empty body. An HTTP error
        /// status counts as success here, so the session is deleted locally rather than retried;
        /// only failures without a server reply, or other exceptions, return false.
        /// </summary>
        private bool PostSessionStop(int backendSessionId, DateTime time)
        {
            bool success = false;

            try
            {
                ServicePointManager.ServerCertificateValidationCallback = Validator;

                // Example: backend id 57 gives a URL ending in ?id=57&enddatetime= followed by the
                // end time in the yyyy-MM-ddTHH:mm:ss form of FormatDateTimeString.
                HttpWebRequest request = CreateWebRequest(mBackendBaseUrl + mApiKey + "/log/session/?id=" + backendSessionId + "&enddatetime=" + AppBackendManager.FormatDateTimeString(time), "PUT", "application/json", string.Empty);

                DebugMessage("PostSessionStop: " + request.RequestUri);

                if (request != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        DebugMessage("- result: " + response.StatusCode);

                        if (response.StatusCode == HttpStatusCode.OK)
                            success = true;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                    success = true;
                HandleException(ex);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            return success;
        }

        /// <summary>
        /// Fills in the backend session id and posts one event. As in PostSessionStop, an HTTP
        /// error status returns true, so PostNextLog deletes the event instead of resending it;
        /// only failures without a server reply cause a retry.
        /// </summary>
        private bool PostEvent(int backendSessionId, string jsonString)
        {
            bool success = false;

            try
            {
                ServicePointManager.ServerCertificateValidationCallback = Validator;

                //Insert valid session id into JSON before transmitting
                string realJsonString = jsonString.Replace("\"" + JsonSessionIdPlaceholder + "\"", backendSessionId.ToString());

                // Example: a stored {"SessionId":"<>sessionid<>","LogTypeId":103,...} with backend
                // id 57 is sent as {"SessionId":57,"LogTypeId":103,...}. The quotes are part of
                // the search text, so the id goes out as a JSON number.
                HttpWebRequest request = CreateWebRequest(mBackendBaseUrl + mApiKey + "/log/logevent/", "POST", "application/json", realJsonString);

                DebugMessage("PostEvent: " + request.RequestUri);
                DebugMessage("- content: " + realJsonString);

                if (request != null)
                {
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        DebugMessage("- result: " + response.StatusCode);

                        if (response.StatusCode == HttpStatusCode.OK)
                            success = true;
                    }
                }
            }
            catch (WebException ex)
            {
                if (ex.Status == WebExceptionStatus.ProtocolError)
                    success = true;
                HandleException(ex);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }

            return success;
        }

        /// <summary>
        /// Builds a configured request and, when content is present, already writes the body, so
        /// the caller only needs GetResponse. KeepAlive is off, so each request uses a fresh
        /// connection. Null or empty content sets ContentLength to 0 and opens no request stream.
        /// </summary>
        private HttpWebRequest CreateWebRequest(string requestUri, string method, string contentType, string content)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            // Timeout limits the wait for the response; ReadWriteTimeout limits each read or write
            // on the streams.
            request.Timeout = WebRequestTimeoutMilliseconds;
            request.ReadWriteTimeout = WebRequestTimeoutMilliseconds;
            SetBasicAuthHeader(request, mAuthUsername, mAuthPassword);
            request.Method = method;
            request.ContentType = contentType;
            request.KeepAlive = false;

            if (string.IsNullOrEmpty(content))
            {
                request.ContentLength = 0;
            }
            else
            {
                // ContentLength must be the encoded byte count, which can exceed content.Length
                // for non-ASCII text; the body and the auth header both use Encoding.Default.
                byte[] bStr = Encoding.Default.GetBytes(content);
                request.ContentLength = bStr.Length;

                using(Stream sw = request.GetRequestStream())
                {
                    sw.Write(bStr, 0, bStr.Length);
                    sw.Close();
                }
            }

            return request;
        }

        /// <summary>
        /// Example: username "a" and password "b" give "a:b", whose Base64 is "YTpi", so the header
        /// becomes "Basic YTpi".
        /// </summary>
        public void SetBasicAuthHeader(WebRequest request, string username, string password)
        {
            //Converting authorization from username/password to Base64
            string base64authorization = Convert.ToBase64String(Encoding.Default.GetBytes(username + ":" + password));

            //Adding the Base64 encoded username:password combo as the Basic Authorization header
            request.Headers["Authorization"] = "Basic " + base64authorization;
        }

        

        /// <summary>
        /// Returns -1 on failure, which PostNextLog treats like a single session because it is not
        /// greater than one.
        /// </summary>
        private int GetSessionCount()
        {
            int count = -1;

            try
            {
                mCommand.Parameters.Clear();
                mCommand.CommandText = "SELECT COUNT(*) FROM Sessions";
                count = Convert.ToInt32(mCommand.ExecuteScalar());
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            return count;
        }

        /// <summary>
        /// Returns the session with the lowest SessionId, or null if the table is empty or the read
        /// fails. A null EndTime becomes DateTime.MinValue and a null BackendSessionId becomes
        /// BackendSessionIdUnavailable, which is how PostNextLog tells open and unregistered
        /// sessions apart.
        /// </summary>
        private SessionData ReadFirstSession()
        {
            SessionData data = null;

            try
            {
                mCommand.CommandText = "SELECT SessionId,StartTime,EndTime,JsonString,BackendSessionId FROM Sessions ORDER BY SessionId LIMIT 1";
                using (SqliteDataReader reader = mCommand.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        data = new SessionData();
                        data.SessionId = reader.GetInt32(0);
                        data.StartTime = reader.GetDateTime(1);
                        data.EndTime = (reader.IsDBNull(2) ? DateTime.MinValue : reader.GetDateTime(2));
                        data.JsonString = reader.GetString(3);
                        data.BackendSessionId = (reader.IsDBNull(4) ? BackendSessionIdUnavailable : reader.GetInt32(4));
                    }
                }
            }
            catch (Exception e)
            {
                HandleException(e);
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Returns the event with the lowest EventId for the given local session, or null when
        /// there is none. A read failure also gives null, which PostNextLog treats as all of the
        /// session's events having been sent.
        /// </summary>
        private EventData ReadFirstEvent(int sessionId)
        {
            EventData data = null;

            try
            {
                mCommand.CommandText = "SELECT EventId,Time,EventType,JsonString FROM Events WHERE SessionId=@sessionid ORDER BY EventId LIMIT 1";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@sessionid", sessionId);

                using (SqliteDataReader reader = mCommand.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        data = new EventData();
                        data.EventId = reader.GetInt32(0);
                        data.Time = reader.GetDateTime(1);
                        data.Type = (EventType)reader.GetInt32(2);
                        data.JsonString = reader.GetString(3);
                    }
                }
            }
            catch (Exception e)
            {
                HandleException(e);
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Persists the backend id so that a restart reads it back and does not register the
        /// session again; a changed row keeps the loop on the short interval.
        /// </summary>
        private bool UpdateBackendSessionId(SessionData data)
        {
            bool success = false;

            try
            {
                mCommand.CommandText = "UPDATE Sessions SET BackendSessionId=@backendid WHERE SessionId=@sessionid";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@backendid", data.BackendSessionId);
                mCommand.Parameters.AddWithValue("@sessionid", data.SessionId);
                int rowsAffected = mCommand.ExecuteNonQuery();
                if (rowsAffected > 0)
                {
                    mPostThreadMoreLogsFlag = true;
                    success = true;
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            return success;
        }

        /// <summary>
        /// Removes only the Sessions row. As in DeleteEvent and UpdateBackendSessionId, a changed
        /// row sets mPostThreadMoreLogsFlag so the loop keeps going at the short interval; zero
        /// affected rows leaves the flag unchanged.
        /// </summary>
        private bool DeleteSession(SessionData data)
        {
            bool success = false;

            try
            {
                mCommand.CommandText = "DELETE FROM Sessions WHERE SessionId=@id";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@id", data.SessionId);
                int rowsAffected = mCommand.ExecuteNonQuery();
                if (rowsAffected > 0)
                {
                    mPostThreadMoreLogsFlag = true;
                    success = true;
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            return success;
        }

        /// <summary>
        /// Called by PostNextLog under mDbLock after the server accepted the event; the row is
        /// matched by EventId alone.
        /// </summary>
        private bool DeleteEvent(EventData data)
        {
            bool success = false;

            try
            {
                mCommand.CommandText = "DELETE FROM Events WHERE EventId=@id";
                mCommand.Parameters.Clear();
                mCommand.Parameters.AddWithValue("@id", data.EventId);
                int rowsAffected = mCommand.ExecuteNonQuery();
                if (rowsAffected > 0)
                {
                    mPostThreadMoreLogsFlag = true;
                    success = true;
                }
            }
            catch (Exception e)
            {
                HandleException(e);
            }

            return success;
        }

        /// <summary>
        /// Adds the pairs as string members of a nested "Metadata" object; a null or empty list
        /// adds no Metadata key at all.
        /// </summary>
        private void AddMetadataObject(JsonObject jParent, List<KeyValuePair<string, string>> list)
        {
            if (list != null && list.Count > 0)
            {
                JsonObject j = new JsonObject();
                foreach (KeyValuePair<string, string> pair in list)
                    j.Add(new KeyValuePair<string, JsonValue>(pair.Key, pair.Value));
                jParent.Add("Metadata", j);
            }
        }




        /// <summary>
        /// Starts a new local session, ending any current one first, and stores its JSON (device
        /// id, start time, optional metadata) for the loop to register later. The new row id is
        /// kept in mLogSessionId so later events attach to it. If the insert fails, false is
        /// returned and IsSessionStarted is not set by this call.
        /// </summary>
        public bool LogSessionStart(List<KeyValuePair<string, string>> metadataList)
        {
            bool success = false;

            if (IsSessionStarted)
                LogSessionEnd();

            JsonObject session = new JsonObject();
            // The same UTC instant goes into the JSON and into the StartTime column.
            DateTime startTime = DateTime.UtcNow;
            session.Add("DeviceUid", mDeviceUid);
            session.Add("StartTime", AppBackendManager.FormatDateTimeString(startTime));
            if (metadataList != null)
                AddMetadataObject(session, metadataList);
            string jsonString = session.ToString();

            DebugMessage("LogSessionStart: " + jsonString);

            //Start and utilize dbLock
            try
            {
                Monitor.Enter(mDbLock);

                try
                {
                    mCommand.CommandText = "INSERT OR REPLACE INTO Sessions (StartTime,EndTime,JsonString,BackendSessionId) VALUES (@start,@stop,@json,@backendid)";
                    mCommand.Parameters.Clear();
                    mCommand.Parameters.AddWithValue("@start", startTime);
                    mCommand.Parameters.AddWithValue("@stop", null); //Set as open session (EndTime is not later than StartTime)
                    mCommand.Parameters.AddWithValue("@json", jsonString);
                    mCommand.Parameters.AddWithValue("@backendid", null); //Will be retrieved later
                    int rowsAffected = mCommand.ExecuteNonQuery();
                    if (rowsAffected > 0)
                    {
                        // last_insert_rowid is per connection and is read under the same lock as
                        // the insert, so it gives this session's row id.
                        mCommand.CommandText = "SELECT last_insert_rowid()"; //Ask for last sessionId insertion
                        mLogSessionId = Convert.ToInt64(mCommand.ExecuteScalar());
                        mPostThreadMoreLogsFlag = true;
                        IsSessionStarted = true;
                        success = true;
                    }
                }
                catch (Exception e)
                {
                    HandleException(e);
                }
            }
            finally
            {
                Monitor.Exit(mDbLock);
            }

            return success;
        }

        /// <summary>
        /// Writes the end time of the current session; the loop sends the stop once all of that
        /// session's events are posted. Returns false and does nothing when no session is started.
        /// </summary>
        public bool LogSessionEnd()
        {
            bool success = false;

            if (IsSessionStarted)
            {
                DebugMessage("LogSessionEnd");

                //Start and utilize dbLock
                try
                {
                    Monitor.Enter(mDbLock);

                    try
                    {
                        //Update current session
                        mCommand.CommandText = "UPDATE Sessions SET EndTime=@endtime WHERE SessionId=@sessionid";
                        mCommand.Parameters.Clear();
                        // UTC, like StartTime, so the EndTime > StartTime test in PostNextLog
                        // compares values of the same kind.
                        mCommand.Parameters.AddWithValue("@endtime", DateTime.UtcNow);
                        mCommand.Parameters.AddWithValue("@sessionid", mLogSessionId);
                        int rowsAffected = mCommand.ExecuteNonQuery();
                        if (rowsAffected > 0)
                        {
                            // The post loop may be holding a cached copy of this session with no
                            // EndTime.
                            mPostThreadReloadSessionFlag = true; //Flag that session data must be reloaded in thread
                            mPostThreadMoreLogsFlag = true;
                            IsSessionStarted = false;
                            success = true;
                        }
                    }
                    catch (Exception e)
                    {
                        HandleException(e);
                    }
                }
                finally
                {
                    Monitor.Exit(mDbLock);
                }
            }

            return success;
        }

        /// <summary>
        /// Stores one event for the current session, stamped with the current UTC time and the
        /// placeholder session id. Nothing is stored when no session is started or the type is
        /// disabled. The row waits until PostNextLog sends it after the session has a backend id.
        /// </summary>
        public bool LogEvent(EventType eventType, List<KeyValuePair<string, string>> metadataList = null)
        {
            bool success = false;

            if (IsSessionStarted && !mDisabledEventTypes.Contains(eventType))
            {
                JsonObject log = new JsonObject();
                log.Add("SessionId", JsonSessionIdPlaceholder);
                log.Add("LogTypeId", (int)eventType);
                log.Add("Datetime", AppBackendManager.FormatDateTimeString(DateTime.UtcNow));
                if (metadataList != null)
                    AddMetadataObject(log, metadataList);
                string jsonString = log.ToString();

                DebugMessage("LogEvent: " + jsonString);

                //Start and utilize dbLock
                try
                {
                    Monitor.Enter(mDbLock);

                    try
                    {
                        mCommand.CommandText = "INSERT OR REPLACE INTO Events (SessionId,Time,EventType,JsonString) VALUES (@sessionid,@time,@type,@json)";
                        mCommand.Parameters.Clear();
                        // The local session id is used here; the backend id may not exist yet and
                        // is substituted only when the event is sent.
                        mCommand.Parameters.AddWithValue("@sessionid", mLogSessionId);
                        // A second DateTime.UtcNow read, so this column can differ slightly from
                        // the JSON Datetime; PruneLogsOlderThan filters on this column.
                        mCommand.Parameters.AddWithValue("@time", DateTime.UtcNow);
                        mCommand.Parameters.AddWithValue("@type", (int)eventType);
                        mCommand.Parameters.AddWithValue("@json", jsonString);
                        int rowsAffected = mCommand.ExecuteNonQuery();
                        if (rowsAffected > 0)
                        {
                            mPostThreadMoreLogsFlag = true;
                            success = true;
                        }
                    }
                    catch (Exception e)
                    {
                        HandleException(e);
                    }
                }
                finally
                {
                    Monitor.Exit(mDbLock);
                }
            }

            return success;
        }

        /// <summary>
        /// Wraps the text as a single "Message" metadata entry.
        /// </summary>
        public bool LogMessageEvent(EventType eventType, string message)
        {
            List<KeyValuePair<string, string>> metadataList = new List<KeyValuePair<string, string>>();
            metadataList.Add(new KeyValuePair<string, string>("Message", message));
            return LogEvent(eventType, metadataList);
        }

        /// <summary>
        /// Sends Message and Stacktrace metadata; LogException builds the same list and differs
        /// only in the event type.
        /// </summary>
        public bool LogUnhandledException(Exception ex)
        {
            List<KeyValuePair<string, string>> metadataList = new List<KeyValuePair<string, string>>();
            metadataList.Add(new KeyValuePair<string, string>("Message", ex.Message));
            metadataList.Add(new KeyValuePair<string, string>("Stacktrace", ex.StackTrace));
            return LogEvent(EventType.UnhandledException, metadataList);
        }

        /// <summary>
        /// Same metadata as LogUnhandledException, filed under EventType.Exception.
        /// </summary>
        public bool LogException(Exception ex)
        {
            List<KeyValuePair<string, string>> metadataList = new List<KeyValuePair<string, string>>();
            metadataList.Add(new KeyValuePair<string, string>("Message", ex.Message));
            metadataList.Add(new KeyValuePair<string, string>("Stacktrace", ex.StackTrace));
            return LogEvent(EventType.Exception, metadataList);
        }

        /// <summary>
        /// "s" gives yyyy-MM-ddTHH:mm:ss with no fraction or offset, so sub-second precision is
        /// dropped and the UTC meaning comes only from the callers passing UTC times.
        /// </summary>
        public static string FormatDateTimeString(DateTime dt)
        {
            return dt.ToString("s"); //"s" = Format in ISO8601 (sortable format).
        }






        /// <summary>
        /// The numeric values are stored in the Events table and sent as LogTypeId, so changing an
        /// existing number changes what pending and future events report.
        /// </summary>
        public enum EventType
        {
            UnhandledException = 0,
            Exception = 1,
            LowMemoryWarning = 2,

            EnterBackground = 100,
            EnterForeground = 101,
            PageLoad = 102,
            ButtonClick = 103,
        }

        /// <summary>
        /// In-memory copy of one Sessions row, cached by PostNextLog in mPostSessionData between
        /// cycles.
        /// </summary>
        private class SessionData
        {
            public int SessionId { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
            public string JsonString { get; set; }
            public int BackendSessionId { get; set; } //-1 when no session has yet been obtained
        }

        /// <summary>
        /// One Events row as read by ReadFirstEvent; PostNextLog uses EventId to delete it and
        /// JsonString to send it.
        /// </summary>
        private class EventData
        {
            public int EventId { get; set; }
            public DateTime Time { get; set; }
            public EventType Type { get; set; }
            public string JsonString { get; set; }
        }



        private string mAuthUsername;
        private string mAuthPassword;
        private string mApiKey;
        private string mDeviceUid;
        private string mFilePath;
        private string mBackendBaseUrl;
        /// <summary>
        /// Consulted only by LogEvent, at the moment an event is logged.
        /// </summary>
        private HashSet<EventType> mDisabledEventTypes;
        private SqliteConnection mConnection;
        /// <summary>
        /// Shared by all queries; mDbLock serialises its use between callers' threads and the post
        /// loop.
        /// </summary>
        private SqliteCommand mCommand;
        private object mDbLock;
        /// <summary>
        /// Held by the loop during each PostNextLog call and by StopPostThread while it increments
        /// mPostThreadAliveId.
        /// </summary>
        private object mPostThreadLock;
        /// <summary>
        /// Local SessionId of the session last started by LogSessionStart; LogEvent and
        /// LogSessionEnd use it, and it is not reset when the session ends.
        /// </summary>
        private long mLogSessionId;

        private int mPostThreadAliveId; //Increments when thread is stopped.
        /// <summary>
        /// True while stored rows may still be waiting; every successful write sets it, and
        /// PostNextLog clears it when nothing is left to do.
        /// </summary>
        private bool mPostThreadMoreLogsFlag;
        /// <summary>
        /// Set by LogSessionEnd so the loop rereads its cached session and sees the new EndTime.
        /// </summary>
        private bool mPostThreadReloadSessionFlag;
        /// <summary>
        /// Owned by the post loop; null means the next cycle reads the oldest session from the
        /// table.
        /// </summary>
        private SessionData mPostSessionData;

        /// <summary>
        /// Chosen at the end of each PostNextLog: the retry delay after a failed request, the post
        /// interval while more rows wait, and otherwise the poll delay.
        /// </summary>
        private int mPostThreadSleepMilliseconds;
    }
}
