// Stand-in for the browser with the Silverlight plug-in: takes the page's URL and, as options, the
// platform, the user agent and the plug-in's size, then reads commands, one a line.
using System;
using System.Globalization;

namespace SilverlightStandIn.Browser
{
    public static class Program
    {
        public const string Usage =
            "usage: Browser.exe URL [--platform Win32|MacIntel] [--user-agent TEXT] [--size WIDTHxHEIGHT] [--storage DIR]\n" +
            "commands: show | click T [x y] | select T INDEX | enter T [x y] | leave T | move T x y | down T x y | up T x y\n" +
            "          wheel T DELTA [x y] | resize WIDTH HEIGHT | quit      (T is an x:Name or #N from the last show)";

        public static int Main(string[] args)
        {
            var options = new BrowserOptions();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                if (a == "--platform" && next != null) { options.Platform = next; i++; }
                else if (a == "--user-agent" && next != null) { options.UserAgent = next; i++; }
                else if (a == "--storage" && next != null) { options.StorageFolder = next; i++; }
                else if (a == "--size" && next != null)
                {
                    var wh = next.Split('x');
                    options.Width = double.Parse(wh[0], CultureInfo.InvariantCulture);
                    options.Height = double.Parse(wh[1], CultureInfo.InvariantCulture);
                    i++;
                }
                else if (!a.StartsWith("--") && options.Url == null) options.Url = a;
                else { Console.Error.WriteLine(Usage); return 2; }
            }
            if (options.Url == null) { Console.Error.WriteLine(Usage); return 2; }

            using (var browser = BrowserWindow.Open(options))
            {
                Console.Write(browser.Output);
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (line.Trim() == "quit") break;
                    if (line.Trim().Length == 0) continue;
                    Console.Write(browser.Execute(line));
                }
            }
            return 0;
        }
    }
}
