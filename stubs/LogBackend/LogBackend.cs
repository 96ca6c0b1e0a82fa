// Stand-in for the logging backend that NorleRio's AppBackendManager posts to: a small HTTP server on
// 127.0.0.1 that stores sessions and their events in memory and prints each call it takes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LogBackend
{
    public class Server
    {
        readonly string mAuthorization;
        readonly string mApiKey;
        TcpListener mListener;
        int mNextSessionId = 1;

        public Server(int port, string username, string password, string apiKey)
        {
            mAuthorization = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
            mApiKey = apiKey;
            mListener = new TcpListener(IPAddress.Loopback, port);
            Sessions = new Dictionary<int, JsonValue>();
            EndTimes = new Dictionary<int, string>();
            Events = new List<JsonValue>();
            Output = Console.WriteLine;
        }

        public Dictionary<int, JsonValue> Sessions { get; private set; }
        public Dictionary<int, string> EndTimes { get; private set; }
        public List<JsonValue> Events { get; private set; }
        public Action<string> Output { get; set; }
        public int Port { get { return ((IPEndPoint)mListener.LocalEndpoint).Port; } }

        public void Start()
        {
            mListener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = mListener.AcceptTcpClient())
                        {
                            try
                            {
                                Serve(client.GetStream());
                            }
                            catch (Exception e)
                            {
                                Output("connection failed: " + e.Message);
                            }
                        }
                }
                catch (SocketException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { mListener.Stop(); }

        static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                if (b != '\r') line.Append((char)b);
            return line.ToString();
        }

        void Serve(NetworkStream stream)
        {
            var requestLine = ReadLine(stream).Split(' ');
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (var line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
            string value;
            if (headers.TryGetValue("Expect", out value) && value == "100-continue")
                Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
            var body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
            for (int read = 0; read < body.Length; )
                read += stream.Read(body, read, body.Length - read);
            var uri = new Uri(new Uri("http://localhost/"), requestLine[1]);
            int status;
            string answer;
            lock (this)
                status = Handle(requestLine[0], uri, headers.TryGetValue("Authorization", out value) ? value : null, Encoding.UTF8.GetString(body), out answer);
            Output(requestLine[0] + " " + uri.PathAndQuery + " -> " + status + " " + answer);
            Write(stream, "HTTP/1.1 " + status + " " + (HttpStatusCode)status + "\r\nContent-Type: text/plain\r\nContent-Length: " +
                Encoding.UTF8.GetByteCount(answer + "\n") + "\r\nConnection: close\r\n\r\n" + answer + "\n");
        }

        static void Write(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        int Handle(string method, Uri uri, string authorization, string body, out string answer)
        {
            answer = "";
            if (authorization != mAuthorization) { answer = "wrong user or password"; return 401; }
            var path = uri.AbsolutePath;
            if (!path.StartsWith("/" + mApiKey + "/")) { answer = "wrong api key"; return 403; }
            path = path.Substring(mApiKey.Length + 1);
            var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
            JsonValue json = null;
            if (method == "POST")
            {
                try
                {
                    json = JsonValue.Parse(body);
                }
                catch (Exception e)
                {
                    answer = "unparsable body: " + e.Message;
                    return 400;
                }
                if (json.JsonType != JsonType.Object) { answer = "body is not an object"; return 400; }
            }
            if (method == "POST" && path == "/log/session/")
            {
                int id = mNextSessionId++;
                Sessions[id] = json;
                answer = id.ToString();
                Output("stored session " + id + ": " + json.ToString());
                return 200;
            }
            int sessionId;
            if (method == "PUT" && path == "/log/session/")
            {
                if (!int.TryParse(query["id"], out sessionId) || !Sessions.ContainsKey(sessionId)) { answer = "unknown session"; return 404; }
                EndTimes[sessionId] = query["enddatetime"];
                Output("ended session " + sessionId + " at " + query["enddatetime"]);
                return 200;
            }
            if (method == "POST" && path == "/log/logevent/")
            {
                if (!json.ContainsKey("SessionId") || json["SessionId"].JsonType != JsonType.Number || !Sessions.ContainsKey(int.Parse(json["SessionId"].ToString())))
                {
                    answer = "unknown session";
                    return 404;
                }
                Events.Add(json);
                Output("stored event of session " + json["SessionId"].ToString() + ": " + json.ToString());
                return 200;
            }
            answer = "no such call";
            return 404;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: LogBackend.exe PORT USER PASSWORD APIKEY");
                return 2;
            }
            var server = new Server(int.Parse(args[0]), args[1], args[2], args[3]);
            server.Start();
            Console.WriteLine("log backend listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
