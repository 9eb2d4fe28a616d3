using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanneRio;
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

        public static ScreenManager screens()
        {
            return (ScreenManager)((Canvas)((UserControl)Application.Current.RootVisual).Content).Children[0];
        }

        /// <summary>
        /// The show line of the named element, without its indent; null while it is not shown.
        /// </summary>
        public static string shown(string name)
        {
            return Host.Show().Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Split(' ').Length > 1 && l.Split(' ')[1] == name);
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
