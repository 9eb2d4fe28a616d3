using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanneRio;
using LanneRio.Input;
using Stubs.Silverlight;
using Xunit;

// One plug-in runs one app: the tests that start it run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bricked.Tests
{
    /// <summary>
    /// Plays the game through the stand-in host, as a player would.
    /// </summary>
    static class Play
    {
        public static void start()
        {
            Host.Start(new App());
        }

        /// <summary>
        /// The opening logo fades in over 200 frames, then the menu slides in, turns and flickers.
        /// </summary>
        public static void to_menu()
        {
            start();
            Host.Wait(360);
        }

        public static void new_game()
        {
            to_menu();
            Host.Click(200, 80);
            Host.Wait(1);
        }

        /// <summary>
        /// Launches ball after ball with the bat held to the left, until the game is over.
        /// </summary>
        public static void game_over()
        {
            Host.Down(Key.Left);
            for (int i = 0; i < 40 && screens().curScreens.Last() == 3; i++)
            {
                press(Key.Space);
                Host.Wait(100);
            }
            Host.Up(Key.Left);
        }

        /// <summary>
        /// Holding K, A and T together in the menu starts a game at level -1.
        /// </summary>
        public static void start_at_minus_1()
        {
            to_menu();
            Host.Down(Key.K);
            Host.Down(Key.A);
            Host.Down(Key.T);
            Host.Wait(1);
            Host.Up(Key.K);
            Host.Up(Key.A);
            Host.Up(Key.T);
        }

        public static void press(Key key)
        {
            Host.Down(key);
            Host.Wait(1);
            Host.Up(key);
        }

        /// <summary>
        /// Starts a page of the test's own, for screens that nothing in the game shows.
        /// </summary>
        public static void host(UIElement root)
        {
            var app = new Application();
            app.Startup += (sender, e) => app.RootVisual = root;
            Host.Start(app);
        }

        /// <summary>
        /// A page of the test's own that shows a screen and hands it the mouse, as MainPage does.
        /// </summary>
        public static void host_screen(UIElement screen, MouseHandler mouse)
        {
            var page = new UserControl();
            var canvas = new Canvas();
            page.Content = canvas;
            canvas.Children.Add(screen);
            page.MouseMove += mouse.set_location;
            page.MouseLeftButtonUp += mouse.set_leftUp;
            page.MouseLeftButtonDown += mouse.set_leftDown;
            host(page);
        }

        /// <summary>
        /// Starts the highscore server on a free loopback port and points the web requests at it,
        /// as http_proxy points the game.
        /// </summary>
        public static HttpListener server()
        {
            return Stubs.HighscoreServer.Program.Start(proxy());
        }

        /// <summary>
        /// Points the web requests at a listener that answers each of them with the same text.
        /// </summary>
        public static HttpListener answering(string text)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + proxy() + "/");
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        byte[] body = Encoding.UTF8.GetBytes(text);
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static int proxy()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            return port;
        }

        static int port;

        /// <summary>
        /// What the server holds for a game, asked directly.
        /// </summary>
        public static string scores(int game)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync("http://127.0.0.1:" + port + "/games/get.php?game=" + game).Result;
        }

        /// <summary>
        /// Sends a score through the game's own HighscoreData and waits for the answer.
        /// </summary>
        public static void send(short game, string name, string score)
        {
            var data = new LanneRio.ExtraScreens.highscores.HighscoreData();
            data.send_data(game, name, score);
            wait_until(() => !data.sending);
        }

        /// <summary>
        /// Points the web requests at a listener that never answers, so they stay under way.
        /// </summary>
        public static TcpListener silent()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            return listener;
        }

        public static ScreenManager screens()
        {
            return (ScreenManager)((Canvas)((UserControl)Application.Current.RootVisual).Content).Children[0];
        }

        /// <summary>
        /// The show line of the named element, without its indent; null while it is not shown.
        /// </summary>
        public static string shown(string name)
        {
            return shown_lines().FirstOrDefault(l => l.Split(' ').Length > 1 && l.Split(' ')[1] == name);
        }

        /// <summary>
        /// The show lines, without their indent, of the elements of one type shown.
        /// </summary>
        public static List<string> shown_of_type(string type)
        {
            return shown_lines().Where(l => l.StartsWith(type + " ")).ToList();
        }

        static IEnumerable<string> shown_lines()
        {
            return Host.Show().Split('\n').Select(l => l.Trim());
        }

        /// <summary>
        /// What the frames print on standard output, such as the sounds played.
        /// </summary>
        public static string output(int frames)
        {
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Host.Wait(frames);
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>
        /// Runs frames until done, giving the highscore server time to answer.
        /// </summary>
        public static void wait_until(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Host.Wait(1);
                Thread.Sleep(10);
            }
            Assert.True(done());
        }
    }
}
