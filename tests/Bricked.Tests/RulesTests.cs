/*
 * Checks the game's rules one object at a time, mostly outside the running App: the ball's circle
 * against rectangles, how the ball leaves the bat and bricks, speed by round, brick scores, level
 * loading, lives and the input handlers. A ball's move is measured from its location before and
 * after one update at round 1, so a bounce shows as the sign and size of the next step. Objects
 * that need a page, such as Game and GameOverlay, are hosted with Play.host so their show lines
 * can be read.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanneRio.Input;
using LanneRio.Objects;
using Stubs.Silverlight;
using Xunit;

namespace Bricked.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Check_Collision_circle_against_rectangle()
        {
            var collision = new Check_Collision();
            // The corner cases show that distance is measured to the nearest point of the square,
            // including its corners, not to a box around the circle.
            var square = new Rect(0, 0, 10, 10);

            Assert.True(collision.check_collision(square, new Point(5, 5), 3));     // centre inside
            Assert.True(collision.check_collision(square, new Point(12, 5), 3));    // touching the right side
            Assert.True(collision.check_collision(square, new Point(5, -2), 3));    // touching the top
            Assert.True(collision.check_collision(square, new Point(12, 12), 3));   // a corner, 2.83 away
            Assert.False(collision.check_collision(square, new Point(13, 13), 3));  // a corner, 4.24 away
            Assert.False(collision.check_collision(square, new Point(14, 5), 3));   // beside, out of reach
        }

        /// <summary>
        /// The ball's move in its next frame of round 1 (speed 7).
        /// </summary>
        static Point step(Ball ball)
        {
            // At round 1 the sizes of the two parts of a step always add up to 7 in the cases
            // below; for example, 0.71 + 6.29 = 7 and 5.24 + 1.76 = 7.
            Point before = ball.get_location();
            ball.update(1);
            return new Point(ball.get_location().X - before.X, ball.get_location().Y - before.Y);
        }

        /// <summary>
        /// A ball that comes down on the 140-wide bat at (330, 475), launched straight down.
        /// </summary>
        static Ball off_bat(double x, double y)
        {
            // Setting the location 7 higher first and then at (x, y) starts the ball moving
            // straight down before batBounce checks it against the bat, which runs from x 330 to
            // 470.
            var ball = new Ball();
            ball.unlash();
            ball.set_location(new Point(x, y - 7));
            ball.set_location(new Point(x, y));
            ball.batBounce(new Rect(330, 475, 140, 5));
            return ball;
        }

        static void assert_step(double x, double y, Ball ball)
        {
            Point moved = step(ball);
            // Each part is compared to two decimal places.
            Assert.Equal(x, moved.X, 2);
            Assert.Equal(y, moved.Y, 2);
        }

        [Fact]
        public void Bat_bounce_turns_by_hit_zone_and_clamps()
        {
            // A hit in the middle goes back up almost straight. Hits nearer either end turn the
            // ball outward. At the very ends the turn stops at the clamp, so x 330 gives 6.3
            // across, against 5.96 at 340.
            assert_step(-0.71, -6.29, off_bat(400, 462));   // middle: reflected
            assert_step(-5.96, -1.04, off_bat(340, 462));   // left zone: turned outward
            assert_step(-6.3, -0.7, off_bat(330, 462));     // left edge: clamped to 100
            assert_step(5.24, -1.76, off_bat(460, 462));    // right zone
            assert_step(5.6, -1.4, off_bat(470, 462));      // right edge: clamped to 260
            assert_step(-0.01, 6.99, off_bat(400, 478));    // below the bat's top: falls through
        }

        [Fact]
        public void Issue_bounce_picks_the_face_by_heading_and_depth()
        {
            // The brick runs from x 100 to 176 and from y 100 to 120.
            var brick = new Rect(100, 100, 76, 20);

            Ball falling = new Ball();
            falling.unlash();
            falling.set_location(new Point(138, 86));
            falling.issueBounce(brick);
            Assert.True(step(falling).Y < 0);   // off the top, back up

            // Heading 280, right and down: as deep into the top as into the left side, the top wins.
            Ball rightDown = off_bat(470, 462);
            // Bouncing first off a wide strip at the top of the field sends the ball down. 95,95
            // is then 5 short of the brick's top-left corner on each axis.
            rightDown.set_location(new Point(400, 20));
            rightDown.issueBounce(new Rect(0, 0, 800, 10));
            rightDown.set_location(new Point(95, 95));
            rightDown.issueBounce(brick);
            Point moved = step(rightDown);
            // Only the vertical part flips, so the ball goes on right and up.
            Assert.True(moved.X > 0 && moved.Y < 0);

            // Heading 100, left and up: as deep into the bottom as into the right side, the side wins.
            Ball leftUp = off_bat(330, 462);
            // 181,125 lies 5 past the brick's bottom-right corner on each axis, since 176 + 5 =
            // 181 and 120 + 5 = 125.
            leftUp.set_location(new Point(181, 125));
            leftUp.issueBounce(brick);
            moved = step(leftUp);
            // Only the horizontal part flips: a ball going left and up goes on right and up.
            Assert.True(moved.X > 0 && moved.Y < 0);
        }

        [Fact]
        public void Rounds_speed_the_ball_and_the_last_level_starts_the_next_round()
        {
            var ball = new Ball();
            // Speed is 7 at round 1 and 8 at round 2, but 15 at round 12, not 18, so it does not
            // keep rising by one per round.
            ball.update(1);
            Assert.Equal(7, ball.get_curSpeed());
            ball.update(2);
            Assert.Equal(8, ball.get_curSpeed());
            ball.update(12);
            Assert.Equal(15, ball.get_curSpeed());

            // From Game(3), next_level reaches level 4 of round 1; from Game(10) it goes on to
            // round 2, level 1.
            var game = new Game(3);
            Play.host(game);
            game.next_level();
            Assert.EndsWith("\"Round: 1    Level: 4 of 10\"", Play.shown("leveltext"));
            game = new Game(10);
            Play.host(game);
            game.next_level();
            Assert.EndsWith("\"Round: 2    Level: 1 of 10\"", Play.shown("leveltext"));
        }

        [Fact]
        public void Bricks_score_by_type_and_type_7_never_breaks()
        {
            // Scores fall by 10 per type, from 60 for type 1 to 10 for type 6. Type 7, which never
            // breaks, is also worth 10, and type 8 is worth 0.
            int[] scores = { 60, 50, 40, 30, 20, 10, 10, 0 };
            for (short type = 1; type <= 8; type++)
            {
                var brick = new Brick(new Point(100, 100), type);
                Assert.Equal(scores[type - 1], brick.getScore());
                Assert.Equal(type != 7, brick.is_killable());
            }
        }

        [Fact]
        public void Levels_skip_tiles_without_both_coordinates()
        {
            // The level file is read as Content/Levels/1.xml from the working directory, so the
            // test moves into a temporary folder and moves back in the finally block even if
            // loading throws.
            string folder = Directory.CreateTempSubdirectory().FullName;
            Directory.CreateDirectory(Path.Combine(folder, "Content", "Levels"));
            File.WriteAllText(Path.Combine(folder, "Content", "Levels", "1.xml"),
                "<Level><Tile locationX=\"100\" locationY=\"80\">2</Tile><Tile locationX=\"200\">3</Tile><Tile locationY=\"80\">4</Tile></Level>");
            string working = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            List<Brick> bricks;
            try
            {
                bricks = new Levels().load_level(1);
            }
            finally
            {
                Directory.SetCurrentDirectory(working);
            }
            // Of the three tiles, only the one with both locationX and locationY becomes a brick;
            // its text 2 is its type, worth 50.
            Assert.Single(bricks);
            Assert.Equal(new Point(100, 80), bricks[0].get_location());
            Assert.Equal(50, bricks[0].getScore());
        }

        [Fact]
        public void Lives_show_one_icon_each_up_to_five()
        {
            // The overlay starts with one life, and four add_life calls bring it to five icons.
            var overlay = new GameOverlay(1);
            Play.host(overlay);
            for (int i = 0; i < 4; i++)
                overlay.add_life();
            Assert.Equal(5, overlay.get_lives());
            Assert.NotNull(Play.shown("life5"));
            Assert.StartsWith("TextBlock lifeText 625,4", Play.shown("lifeText"));

            // Six removals from five take the count to -1, while the text stops at 0 and no icon
            // remains.
            for (int i = 0; i < 6; i++)
                overlay.remove_life();
            Assert.Equal(-1, overlay.get_lives());
            Assert.Null(Play.shown("life1"));
            Assert.EndsWith("\"Lives: 0\"", Play.shown("lifeText"));
        }

        [Fact]
        public void A_click_counts_for_20_ms_after_the_release()
        {
            var mouse = new MouseHandler();
            Assert.False(mouse.left_click());
            // Nulls are passed for sender and event. A release counts as a click for about 20 ms,
            // so 30 ms later it no longer does.
            mouse.set_leftUp(null, null);
            Assert.True(mouse.left_click());
            Thread.Sleep(30);
            Assert.False(mouse.left_click());
        }

        [Fact]
        public void KeyHandler_holds_a_key_from_down_to_up()
        {
            var page = new UserControl();
            // KeyHandler listens on the page it is given, which is hosted so Host's key events
            // reach it; a second Down of A is harmless, and one Up releases it.
            var keys = new KeyHandler(page);
            Play.host(page);
            Host.Down(Key.K);
            Host.Down(Key.A);
            Host.Down(Key.A);
            Assert.True(keys.IsKeyPressed(Key.K) && keys.IsKeyPressed(Key.A));
            Host.Up(Key.A);
            Assert.False(keys.IsKeyPressed(Key.A));
            Assert.True(keys.IsKeyPressed(Key.K));
            Assert.False(keys.IsKeyPressed(Key.T));
        }
    }
}
