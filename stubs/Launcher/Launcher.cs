// Stand-in for an Android device's launcher: starts the app on the Android stand-in, then reads
// commands from standard input, one a line, and prints what happened and the front screen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;

namespace Launcher
{
    public static class Program
    {
        const string Usage = "usage: Launcher.exe APP.dll [--width PX] [--locale NAME] [--data DIR] [--no-youtube]";
        const string Commands = "commands: screen | tap ID | item N | menu [ID] | back | clock YYYY-MM-DDTHH:MM | wait HOURS | notifications | open N | quit";

        public static int Main(string[] args)
        {
            string app = null, locale = "en-US", data = null;
            int width = 720;
            bool youTube = true;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--width": width = int.Parse(args[++i]); break;
                    case "--locale": locale = args[++i]; break;
                    case "--data": data = Directory.CreateDirectory(args[++i]).FullName; break;
                    case "--no-youtube": youTube = false; break;
                    default: app = args[i]; break;
                }
            }
            if (app == null)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Run(() => Device.Boot(Assembly.LoadFrom(app), width, locale, data, youTube));
            Console.WriteLine(Commands);
            Console.WriteLine(Device.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                Console.WriteLine("> " + line.Trim());
                Run(() => Execute(words[0], words.Length > 1 ? words[1].Trim() : null));
                Device.RunPending();
                Console.WriteLine(Device.Screen());
            }
            return 0;
        }

        /// <summary>An exception that escapes the app's code is printed, and the launcher goes on.</summary>
        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
        }

        static void Execute(string command, string argument)
        {
            switch (command)
            {
                case "screen": break;
                case "tap": Device.Tap(argument); break;
                case "item": Device.TapItem(int.Parse(argument)); break;
                case "menu":
                    if (argument != null)
                        Device.ChooseMenuItem(argument);
                    else
                        foreach (var item in Device.OptionsMenu().Items)
                            Console.WriteLine("menu " + Device.ResourceName("Id", item.ItemId) + " \"" + item.TitleFormatted + "\"");
                    break;
                case "back": Device.Back(); break;
                case "clock":
                    Device.Now = DateTime.ParseExact(argument, "yyyy-MM-dd'T'HH:mm", CultureInfo.InvariantCulture);
                    Console.WriteLine("clock " + Device.Now.ToString("yyyy-MM-dd HH:mm dddd", CultureInfo.InvariantCulture));
                    break;
                case "wait":
                    Device.Wait(double.Parse(argument, CultureInfo.InvariantCulture));
                    Console.WriteLine("clock " + Device.Now.ToString("yyyy-MM-dd HH:mm dddd", CultureInfo.InvariantCulture));
                    break;
                case "notifications":
                    if (Device.Notifications.Count == 0) Console.WriteLine("no notifications");
                    foreach (var n in Device.Notifications)
                        Console.WriteLine("notification " + n.Key + ": " + n.Value.ContentTitle + " - " + n.Value.ContentText);
                    break;
                case "open": Device.OpenNotification(int.Parse(argument)); break;
                default: Console.WriteLine(Commands); break;
            }
        }
    }
}
