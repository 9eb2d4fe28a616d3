/*
 * Drives the highscore screens end to end with Host clicks, typing and frame waits, while Play
 * points the game's web requests either at a highscore server on a loopback port or at a TCP
 * listener that never answers. Scores are seeded with Play.send, which goes through the game's own
 * HighscoreData. They are read back from what Host shows, or straight from the server with
 * Play.scores. Answers come in on other threads, so checks that depend on them go through
 * Play.wait_until, which runs frames until the condition holds or 500 tries have passed.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Media;
using LanneRio.ExtraScreens.highscores;
using LanneRio.Input;
using System.Windows.Controls;
using Stubs.Silverlight;
using Xunit;

namespace Bricked.Tests
{
    public class HighscoresTests
    {
        /// <summary>
        /// True when the named element is shown and its show line ends with the quoted text; an
        /// element that is not shown gives a null line and so false. For example,
        /// shows("levelScoresName3", "") matches a line ending in two quote marks, which is an
        /// empty row.
        /// </summary>
        static bool shows(string name, string text)
        {
            string line = Play.shown(name);
            return line != null && line.EndsWith("\"" + text + "\"");
        }

        [Fact]
        public void Menu_highscores_show_loading_then_game_6s_best_first()
        {
            // With the silent listener as proxy, the request for the table stays under way, so the
            // loading text is still on screen 110 frames after the highscores click.
            using (TcpListener silent = Play.silent())
            {
                Play.to_menu();
                Host.Click(200, 180);
                Host.Wait(110);
                Assert.True(shows("levelLoadingText", "Loading..."));

                // Play.server takes a new free port and resets the default proxy, so requests made
                // from here on reach the server and not the silent listener.
                using (HttpListener server = Play.server())
                {
                    // The entries are sent worst first, so seeing bob above ann shows that the
                    // table sorts by score, with 300 above 120.
                    Play.send(6, "ann", "120");
                    Play.send(6, "bob", "300");
                    // Going to the instructions and back with the Menu button, then clicking
                    // highscores again, makes the table ask again, this time of the server.
                    Host.Click(200, 130);
                    Host.Wait(1);
                    Host.Click(150, 410);
                    Host.Wait(1);
                    Host.Click(200, 180);
                    Play.wait_until(() => shows("levelScoresName1", "bob"));
                    Assert.True(shows("levelScoresScore1", "300"));
                    Assert.True(shows("levelScoresName2", "ann"));
                    Assert.True(shows("levelScoresScore2", "120"));
                    // Only two entries exist, so the third row is shown empty.
                    Assert.True(shows("levelScoresName3", ""));
                    // A show line gives type, name and position first, so this pins the second
                    // row's score at 650,140.
                    Assert.StartsWith("TextBlock levelScoresScore2 650,140 ", Play.shown("levelScoresScore2"));
                    Assert.Null(Play.shown("levelLoadingText"));
                }
            }
        }

        [Fact]
        public void Game_over_submits_the_score_for_game_6_and_menu_goes_to_the_menu()
        {
            using (HttpListener server = Play.server())
            {
                Play.new_game();
                // Holds Left and launches balls until screen 3 is no longer the last current
                // screen, trying at most 40 times.
                Play.game_over();
                Host.Wait(150);
                // The score is shown quoted and may carry thousands commas. Taking the part
                // between the first pair of quotes and dropping the commas gives the bare number
                // the server stores, so "1,230" becomes 1230.
                string score = Play.shown("scoreText").Split('"')[1].Replace(",", "");
                // On the game over screen, (300,190) focuses the name box and (300,270) submits;
                // after submitting, the box is no longer shown.
                Host.Click(300, 190);
                Host.Type("ann");
                Host.Click(300, 270);
                Host.Wait(1);
                Assert.Null(Play.shown("textboxName"));
                // The server's record has name and score as adjacent elements split by a newline,
                // so one text match checks both together.
                Play.wait_until(() => Play.scores(6).Contains("<name>ann</name>\n<score>" + score + "</score>"));

                // (300,330) is the game over screen's menu button; 150 frames later only screen 2,
                // the menu, is current.
                Host.Click(300, 330);
                Host.Wait(150);
                Assert.Equal(new short[] { 2 }, Play.screens().curScreens);
                Host.Click(200, 180);
                Play.wait_until(() => shows("levelScoresName1", "ann"));
                Assert.True(shows("levelScoresScore1", score));
            }
        }

        [Fact]
        public void Game_over_refuses_other_names_shows_sending_and_replays()
        {
            // The silent listener keeps the submission under way, so the sending text stays shown
            // while the later checks run.
            using (TcpListener silent = Play.silent())
            {
                Play.new_game();
                Play.game_over();
                Host.Wait(150);
                // Submitting an empty name shows the error text.
                Host.Click(300, 270);
                Host.Wait(1);
                Assert.NotNull(Play.shown("errorText"));
                Host.Click(300, 190);
                // A name with a space is refused as well, and no sending starts.
                Host.Type("an n");
                Host.Click(300, 270);
                Host.Wait(1);
                Assert.NotNull(Play.shown("errorText"));
                Assert.Null(Play.shown("sendingtext"));

                Host.Type("ann");
                Host.Click(300, 270);
                Host.Wait(1);
                Assert.Null(Play.shown("errorText"));
                Assert.NotNull(Play.shown("sendingtext"));

                // (550,330) replays even while the submission is still under way, leaving only
                // screen 3: a new game with score 0.
                Host.Click(550, 330);
                Host.Wait(1);
                Assert.Equal(new short[] { 3 }, Play.screens().curScreens);
                Assert.True(shows("scoreText", "0"));
            }
        }

        [Fact]
        public void ShowScores_shows_game_0s_table()
        {
            using (HttpListener server = Play.server())
            {
                // ShowScores is hosted on a page of the test's own, and its update runs on every
                // rendered frame with the MouseHandler that the page feeds.
                var screen = new ShowScores();
                var mouse = new MouseHandler();
                Play.host_screen(screen, mouse);
                Play.send(0, "ann", "120");
                Play.send(0, "bob", "300");
                CompositionTarget.Rendering += (sender, e) => screen.update(mouse);
                // add starts loading game 0's table, which comes out sorted best first, as the
                // menu view is.
                screen.add();
                Play.wait_until(() => shows("levelScoresName1", "bob"));
                Assert.True(shows("levelScoresScore1", "300"));
                Assert.True(shows("levelScoresName2", "ann"));
                Assert.True(shows("levelScoresName3", ""));

                // Hovering over the return button at (50,560) swaps in its second image.
                Host.Move(50, 560);
                Host.Wait(1);
                Assert.Contains("images/buttons/return_2.png", Host.Show());

                // Entries whose elements follow one another with nothing between them.
                using (HttpListener compact = Play.answering("<highscores><name>cy</name><score>900</score><name>di</name><score>800</score></highscores>"))
                {
                    // The compact listener has reset the proxy, so calling add again reloads the
                    // table from it; the reading has to cope with elements that have no whitespace
                    // between them.
                    screen.add();
                    Play.wait_until(() => shows("levelScoresScore1", "900"));
                    Assert.True(shows("levelScoresName1", "cy"));
                    Assert.True(shows("levelScoresName2", "di"));
                    Assert.True(shows("levelScoresScore2", "800"));
                }
            }
        }

        [Fact]
        public void AddScore_sends_a_valid_name_for_game_0_and_refuses_others()
        {
            using (HttpListener server = Play.server())
            {
                // addScore is hosted alone, and its update reads a KeyHandler built on a separate
                // UserControl; add hands it the score to show.
                var screen = new addScore();
                Play.host_screen(screen, new MouseHandler());
                var keys = new KeyHandler(new UserControl());
                CompositionTarget.Rendering += (sender, e) => screen.update(keys);
                screen.add("500");
                Assert.True(shows("scoreText", "500"));

                // On this screen (300,380) submits and (300,270) focuses the name box.
                Host.Click(300, 380);
                Assert.NotNull(Play.shown("errorText"));
                Host.Click(300, 270);
                Host.Type("a b");
                Host.Click(300, 380);
                // The 30 frames give any request time to reach the server before checking that
                // game 0 holds no name.
                Host.Wait(30);
                Assert.NotNull(Play.shown("errorText"));
                Assert.DoesNotContain("<name>", Play.scores(0));

                // After a valid name, the error and the name box both go, and the entry reaches
                // game 0 with the score that was given to add.
                Host.Type("ann");
                Host.Click(300, 380);
                Assert.Null(Play.shown("errorText"));
                Assert.Null(Play.shown("textboxName"));
                Play.wait_until(() => Play.scores(0).Contains("<name>ann</name>\n<score>500</score>"));
            }
        }
    }
}
