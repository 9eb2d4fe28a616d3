/*
 * Plays the whole game through Host: it starts the App, waits frames, clicks buttons and presses
 * keys, then checks the ScreenManager's current screens and the show lines of named elements. The
 * numbers in curScreens tell where play is: 1 while the logo shows, 2 for the menu and 3 for a
 * game, with 4 at game over or 5 at pause stacked on top of 3. Every test starts its own App, and
 * the assembly runs the tests one after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Stubs.Silverlight;
using Xunit;

namespace Bricked.Tests
{
    public class JobsTests
    {
        [Fact]
        public void Start_shows_the_opening_logo_then_the_menu()
        {
            // 100 frames in, the logo is half faded in, at opacity 0.5, with no position set.
            Play.start();
            Host.Wait(100);
            Assert.StartsWith("Image Logo NaN,NaN 0.5", Play.shown("Logo"));
            Assert.Equal(new short[] { 1 }, Play.screens().curScreens);

            // By frame 360 the menu has replaced the logo, and screen1 rests at 70,45 with opacity
            // 0.75.
            Host.Wait(260);
            Assert.Equal(new short[] { 2 }, Play.screens().curScreens);
            Assert.Equal("Canvas screen1 70,45 0.75", Play.shown("screen1"));
            string menu = Host.Show();
            Assert.Contains("Image Image 151,65 1 images/PlayGame.png", menu);
            Assert.Contains("images/Instructions.png", menu);
            Assert.Contains("images/Highscores.png", menu);
            // (152,66) lies just inside the Play Game image placed at 151,65, so the click starts
            // a game.
            Host.Click(152, 66);
            Host.Wait(1);
            Assert.Equal(new short[] { 3 }, Play.screens().curScreens);
        }

        [Fact]
        public void Instructions_open_and_the_menu_button_brings_the_buttons_back()
        {
            Play.to_menu();
            // (200,130) opens the instructions; within 160 frames the text and the Menu button
            // appear and the menu buttons leave.
            Host.Click(200, 130);
            Host.Wait(160);
            Assert.Contains("TextBlock 420,65 1 \"Left and Right move the bat, Space launches the ball", Host.Show());
            Assert.Contains("images/Menu.png", Host.Show());
            Assert.DoesNotContain("images/PlayGame.png", Host.Show());

            // (150,410) is the Menu button; one frame later screen2 is gone and the buttons are
            // back.
            Host.Click(150, 410);
            Host.Wait(1);
            Assert.Null(Play.shown("screen2"));
            Assert.Contains("images/PlayGame.png", Host.Show());
            Assert.DoesNotContain("images/Menu.png", Host.Show());
        }

        [Fact]
        public void Play_game_starts_level_1_and_KAT_starts_level_minus_1()
        {
            // A new game starts at round 1, level 1, with score 0, life icons up to life2 and 27
            // bricks.
            Play.new_game();
            Assert.Equal(new short[] { 3 }, Play.screens().curScreens);
            Assert.EndsWith("\"Round: 1    Level: 1 of 10\"", Play.shown("leveltext"));
            Assert.EndsWith("\"0\"", Play.shown("scoreText"));
            Assert.NotNull(Play.shown("life2"));
            Assert.Null(Play.shown("life3"));
            Assert.Equal(27, Play.shown_of_type("Brick").Count);

            // start_at_minus_1 starts a fresh App, so level -1, with its single brick, is a
            // separate game.
            Play.start_at_minus_1();
            Assert.EndsWith("\"Round: 1    Level: -1 of 10\"", Play.shown("leveltext"));
            Assert.Equal(1, Play.shown_of_type("Brick").Count);
        }

        [Fact]
        public void Play_moves_the_bat_launches_the_ball_and_scores_a_brick()
        {
            Play.new_game();
            Host.Down(Key.Right);
            Host.Wait(60);
            Host.Up(Key.Right);
            Assert.StartsWith("Image user 240,450", Play.shown("user"));
            Assert.StartsWith("Ball 625,435", Play.shown_of_type("Ball")[0]);

            // 48 frames of Left move the bat back to where the ball, once launched with Space,
            // hits within 60 frames and scores 40 points.
            Host.Down(Key.Left);
            Host.Wait(48);
            Host.Up(Key.Left);
            Play.press(Key.Space);
            Host.Wait(60);
            Assert.EndsWith("\"40\"", Play.shown("scoreText"));
        }

        [Fact]
        public void A_cleared_level_loads_the_next_round()
        {
            // Level -1's single brick is worth 60 points; clearing it moves play to round 2, level
            // 1, with the full 27 bricks.
            Play.start_at_minus_1();
            Play.press(Key.Space);
            Host.Wait(200);
            Assert.EndsWith("\"60\"", Play.shown("scoreText"));
            Assert.EndsWith("\"Round: 2    Level: 1 of 10\"", Play.shown("leveltext"));
            Assert.Equal(27, Play.shown_of_type("Brick").Count);
        }

        [Fact]
        public void Lost_balls_cost_lives_and_end_in_game_over_over_the_game()
        {
            Play.new_game();
            // With the bat held left, the launched ball is lost. After 240 frames the dead zone
            // animation plays while life2 still shows, and 120 frames later that life has been
            // taken.
            Play.press(Key.Space);
            Host.Down(Key.Left);
            Host.Wait(240);
            Assert.NotNull(Play.shown("deadZONE2"));
            Assert.NotNull(Play.shown("life2"));
            Host.Wait(120);
            Assert.Null(Play.shown("life2"));
            Assert.NotNull(Play.shown("life1"));

            // Game over stacks screen 4 over screen 3, and the Game is still shown beneath it at
            // 0,0.
            Play.game_over();
            Assert.Equal(new short[] { 3, 4 }, Play.screens().curScreens);
            Assert.Contains("GameOver", Host.Show());
            Assert.Contains("Game 0,0 1", Host.Show());

            // A game restarted with add() after its game over animates its next death again.
            Game game = ((Canvas)Play.screens().Content).Children.OfType<Game>().Single();
            // Dropping screen 4 by hand lets the restarted Game take input again, so its next lost
            // ball can be watched.
            game.add();
            Play.screens().curScreens.Remove(4);
            Play.press(Key.Space);
            Host.Down(Key.Left);
            Host.Wait(240);
            Host.Up(Key.Left);
            Assert.NotNull(Play.shown("deadZONE2"));
            Assert.NotNull(Play.shown("life2"));
        }

        [Fact]
        public void The_speaker_icon_turns_the_sounds_off_and_on()
        {
            Play.new_game();
            // (50,10) is the speaker icon; while it is off, nothing in 60 frames prints a "sound:"
            // line.
            Host.Click(50, 10);
            Play.press(Key.Space);
            Assert.DoesNotContain("sound:", Play.output(60));
            Assert.Contains("images/speaker_off.png", Host.Show());

            // Turned back on, the game prints both sounds within 120 frames.
            Host.Click(50, 10);
            string sounds = Play.output(120);
            Assert.Contains("sound: sounds/click.mp3", sounds);
            Assert.Contains("sound: sounds/pop.mp3", sounds);
            Assert.Contains("images/speaker.png", Host.Show());
        }

        [Fact]
        public void Pause_continues_the_same_game_and_its_menu_asks_first()
        {
            Play.new_game();
            Play.press(Key.Space);
            Host.Wait(30);
            // P stacks pause screen 5 over screen 3, and the ball's show line stays the same over
            // the 150 frames that follow.
            Play.press(Key.P);
            Assert.Equal(new short[] { 3, 5 }, Play.screens().curScreens);
            string ball = Play.shown_of_type("Ball")[0];
            Host.Wait(150);
            Assert.Contains("images/Continue.png", Host.Show());
            Assert.Equal(ball, Play.shown_of_type("Ball")[0]);

            // Continue at (500,320) takes 92 frames to clear the pause screen, and one more frame
            // moves the ball again.
            Host.Click(500, 320);
            Host.Wait(92);
            Assert.Equal(new short[] { 3 }, Play.screens().curScreens);
            Host.Wait(1);
            Assert.NotEqual(ball, Play.shown_of_type("Ball")[0]);

            // (20,10) pauses by mouse, and (300,320) is the pause screen's menu button, which asks
            // before quitting.
            Host.Click(20, 10);
            Host.Wait(150);
            Host.Click(300, 320);
            Host.Wait(1);
            Assert.EndsWith("\"Quit to the menu?\"", Play.shown("quitMessage"));
            Assert.Contains("images/Yes.png", Host.Show());
            // (500,310) declines, dropping the question and keeping the pause screen.
            Host.Click(500, 310);
            Host.Wait(1);
            Assert.Null(Play.shown("quitMessage"));
            Assert.Contains("images/Continue.png", Host.Show());

            Host.Click(300, 320);
            Host.Wait(1);
            // The other answer, at (350,310), quits: 92 frames later only the menu remains.
            Host.Click(350, 310);
            Host.Wait(92);
            Assert.Equal(new short[] { 2 }, Play.screens().curScreens);
        }

        [Fact]
        public void An_exception_in_a_frame_is_reported_to_the_page_and_play_goes_on()
        {
            Play.start();
            bool thrown = false;
            // The handler throws only once, on the first rendered frame after the start.
            System.Windows.Media.CompositionTarget.Rendering += (sender, e) =>
            {
                if (!thrown)
                {
                    thrown = true;
                    throw new InvalidOperationException("frame fault");
                }
            };
            TextWriter console = Console.Error;
            var page = new StringWriter();
            // Faults are reported to the page by writing to standard error, captured here: a
            // script line that throws an Error carrying the exception's message.
            Console.SetError(page);
            try
            {
                Host.Wait(2);
            }
            finally
            {
                Console.SetError(console);
            }
            Assert.Contains("throw new Error(\"Unhandled Error in Silverlight Application frame fault", page.ToString());
            // After the fault the App keeps running and reaches the menu by frame 302.
            Host.Wait(300);
            Assert.Equal(new short[] { 2 }, Play.screens().curScreens);
        }
    }
}
