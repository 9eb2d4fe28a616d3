/*
 * Runs one game of a bat-and-ball brick game on GameCanvas and advances it by one frame on each
 * update call, which the caller drives with key and mouse handlers. In the playing state it moves
 * the bat and ball and resolves collisions in check_collide. When no killable bricks remain, it
 * loads the next level or round. Touching the bottom wall switches to the death state, which
 * counts down, animates the dead-zone polygons and then takes a life. Score, lives, level, round
 * and the sound switch all live in gameOverlay, and add restarts the game after it ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LanneRio.Input;
using LanneRio;
using LanneRio.Objects;

namespace Bricked
{
	public partial class Game : UserControl
	{
		private short gameState = 1; //1 = Ingame, 2 = Death Animation
        private Bat bat = new Bat(0);
        private Ball ball = new Ball();
        private List<Wall> walls = new List<Wall>();
        private List<Brick> bricks = new List<Brick>();
        private int bricks_left = 1;
        /// <summary>
        /// gameOverlay holds score, lives, level, round and the sound setting, and the game reads
        /// and changes these only through its methods.
        /// </summary>
        GameOverlay gameOverlay = new GameOverlay(1);
        Levels level = new Levels();
        Check_Collision collisions = new Check_Collision();
        public Game(short newLevel)
        {
			InitializeComponent();
            // The overlay is reset before load_level because the level to load is read back from
            // it.
            gameOverlay.reset(newLevel);
			// Canvas children with equal ZIndex draw in insertion order, so the bat and bricks sit
			// under the ball, and the overlay is added last so it draws on top.
			GameCanvas.Children.Add(bat);
			// Wall order matters: check_collide treats index 2, the horizontal wall at y 480, as
			// the dead zone, so inserting or reordering walls moves it.
			walls.Add(new Wall(new Point(20, 20), new Point(800, 1)));
			walls.Add(new Wall(new Point(780, 20), new Point(1, 500)));
			walls.Add(new Wall(new Point(20, 480), new Point(800, 1)));
			walls.Add(new Wall(new Point(20, 20), new Point(1, 500)));

            load_level(gameOverlay.get_level());

			GameCanvas.Children.Add(ball);
            GameCanvas.Children.Add(gameOverlay);
        }
        public void reload_bat()
        {
            if (GameCanvas.Children.Contains(bat))
                GameCanvas.Children.Remove(bat);
            // The replacement bat is built at the old bat's location, so it appears where the old
            // one was.
            double location = bat.get_location();
            bat = null;
            bat = new Bat(location);
            GameCanvas.Children.Add(bat);
        }

        private void load_level(short nlevel)
        {
            // Old brick visuals are taken off the canvas before the list is replaced; otherwise
            // they would stay drawn but no longer be checked for collisions.
            for (int i = 0; i < bricks.Count(); i++)
            {
                GameCanvas.Children.Remove(bricks[i]);
            }
            bricks.Clear();
            bricks = level.load_level(nlevel);
            for (int i = 0; i < bricks.Count(); i++)
            {
                GameCanvas.Children.Add(bricks[i]);
            }


        }
        public void add()
        {
            bat.reset();
            ball.reset();
            gameOverlay.reset(1);
            gameState = 1;
            // A game over returns before the death countdown is reset, so a restart resets it.
            deathdelay = 180;
            deathsize = 0;
            load_level(gameOverlay.get_level());
        }
        public void next_level()
        {
            // Levels advance within a round until the last one; for example, with 5 total levels,
            // level 3 becomes level 4 in the same round, while level 5 (or 0) moves to the next
            // round at level 1.
            if (gameOverlay.get_level() < gameOverlay.get_total_levels() && gameOverlay.get_level() > 0)
            {
                gameOverlay.set_level(gameOverlay.get_round(), (short)(gameOverlay.get_level() + 1));
            }
            else
            {
                gameOverlay.set_level((short)(gameOverlay.get_round() + 1), 1);
            }
            bat.reset();
            ball.reset();
            gameState = 1;
            load_level(gameOverlay.get_level());
        }
		/// <summary>
		/// Returns 0 for a normal frame, 4 when the lives count drops below zero, and 5 when the
		/// overlay returns 5 or P is held.
		/// </summary>
		public short update(KeyHandler keyHandler, MouseHandler mouseHandler)
		{
			if (!GameCanvas.Children.Contains(bat))
	            GameCanvas.Children.Add(bat);

			switch (gameState)
			{
				case 1:
					bat.update(keyHandler);
					// While lashed, the ball follows the bat and only Space releases it; a free
					// ball is moved with the current round passed in.
					if (ball.get_lashed())
					{
                        ball.updateLashedLocation(bat.get_location());
						if (keyHandler.IsKeyPressed(Key.Space))
							ball.unlash();
					}
					else
					{
						ball.update(gameOverlay.get_round());
					}
					check_collide();
					update_death_graphics();
					// Only bricks whose is_killable is true are counted, so bricks that cannot be
					// killed never keep a level from ending.
					int bricks_left = 0;
					for (int i = 0; i < bricks.Count(); i++)
					{
						if (bricks[i].is_killable())
							bricks_left += 1;
					}
					if (bricks_left <= 0)
					{
						next_level();
					}

                    // The overlay is updated on every playing frame, and its 5 is passed straight
                    // back to the caller.
                    if (gameOverlay.update(mouseHandler) == 5 || keyHandler.IsKeyPressed(Key.P))
                    {
                        return 5;
                    }
					break;
				case 2:
					// deathdelay counts update calls in the death state, so a life is taken 180
					// calls after the ball reaches the dead zone.
					deathdelay--;
					update_death_graphics();
					// Dying bricks keep animating during the death state and are removed when
					// update_death returns true; i is stepped back because the next brick shifts
					// into this index.
					for (int i = 0; i < bricks.Count(); i++)
					{
						if (!bricks[i].get_hittable())
						{
							if (bricks[i].update_death())
							{
								kill_brick(bricks[i]);
								i--;
							}
						}
					}
					if (deathdelay <= 0)
					{
						gameOverlay.remove_life();
						// Lives are checked after removal, so play continues while the count is
						// zero or more and ends only when it drops below zero.
						if (gameOverlay.get_lives() < 0)
							return 4;

						gameState = 1;
						deathdelay = 180;
						deathsize = 0;
						ball.reset();
					}
					break;
			}
			
			return 0;
		}
        public void check_collide()
        {
            // Collisions are skipped while the ball sits on the bat or has no speed.
            if (ball.get_speed() > 0 && !ball.get_lashed())
            {
                //CHECK BAT COLLISIONS
                if (collisions.check_collision(bat.get_hitbox(), ball.get_location(), ball.get_radius()))
                {
                    ball.batBounce(bat.get_hitbox());
                    bat.reset_to_pre();
                    if (gameOverlay.get_sound())
                    {
                        click.Stop();
                        click.Play();
                    }
                }
                //CHECK WALL COLLISIONS
                for (int i = 0; i < walls.Count(); i++)
                {
                    if (collisions.check_collision(walls[i].get_rect(), ball.get_location(), ball.get_radius()))
                    {
                        // The ball bounces off every wall it touches in a frame, the dead-zone
                        // wall included; touching wall 2 also sets the death state, which update
                        // handles from the next call.
                        ball.issueBounce(walls[i].get_rect());
                        if (i == 2)
                        {   //Dead zone
                            gameState = 2;
                        }
                        else
                        {
                            if (gameOverlay.get_sound())
                            {
                                click2.Stop();
                                click2.Play();
                            }
                        }
                    }
                }
                //CHECK BRICK COLLISIONS
                for (int i = 0; i < bricks.Count(); i++)
                {
                    // Unhittable bricks are dying. When update_death returns true, they are taken
                    // off the canvas and out of the list, and the next brick moves to this index.
                    if (bricks[i].get_hittable())
                    {
                        if (collisions.check_collision(bricks[i].get_rect(), ball.get_location(), ball.get_radius()))
                        {
                            ball.issueBounce(bricks[i].get_rect());
                            // A killable brick scores once, because clearing hittable stops later
                            // frames from hitting it while its death animation runs; a brick that
                            // cannot be killed only bounces the ball.
                            if (bricks[i].is_killable())
                            {
                                gameOverlay.add_score(bricks[i].getScore());
                                bricks[i].set_hittable(false);
                                if (gameOverlay.get_sound())
                                {
                                    pop.Stop();
                                    pop.Play();
                                }
                            }
                            else
                            {
                                if (gameOverlay.get_sound())
                                {
                                    click.Stop();
                                    click.Play();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (bricks[i].update_death())
                        {
                            kill_brick(bricks[i]);
                            i--;
                        }
                    }
                }
            }
		}
		private int deathdelaycol = 0;
		private int deathdelay = 180;
		private int deathsize = 0;
        /// <summary>
        /// Grows the dead-zone polygons while in the death state and makes the zones flicker, every
        /// second call, with a fresh random opacity.
        /// </summary>
        public void update_death_graphics()
        {
			if (gameState == 2)
			{
				// deathsize rises by 10 per call up to 400, so the polygons finish growing after
				// 40 calls.
				if (deathsize < 400)
				{
					deathsize += 10;
					if (deathsize > 400)
						deathsize = 400;

                    // dsize runs from 440 down to 50; at deathsize 200, dsize is 250 and the outer
                    // edge point is at ((250 - 50) / 400) * 500 = 250, and at deathsize 400 that
                    // point reaches y 0.
                    double dsize = (450 - deathsize);
					deadZONE2.Points.Clear();
					deadZONE2.Points.Add(new System.Windows.Point(0, 500));
					deadZONE2.Points.Add(new System.Windows.Point(100, 450));
					deadZONE2.Points.Add(new System.Windows.Point(100, dsize));
					deadZONE2.Points.Add(new System.Windows.Point(0, ((dsize - 50) / 400) * 500));

					deadZONE3.Points.Clear();
					deadZONE3.Points.Add(new System.Windows.Point(800, 500));
					deadZONE3.Points.Add(new System.Windows.Point(700, 450));
					deadZONE3.Points.Add(new System.Windows.Point(700, dsize));
					deadZONE3.Points.Add(new System.Windows.Point(800, ((dsize - 50) / 400) * 500));

					deadZONE5.Points.Clear();
					deadZONE5.Points.Add(new System.Windows.Point(100, 450));
					deadZONE5.Points.Add(new System.Windows.Point(700, 450));
					deadZONE5.Points.Add(new System.Windows.Point(700, dsize));
					deadZONE5.Points.Add(new System.Windows.Point(100, dsize));
				}
			}

            // deathdelaycol counts calls, so a new opacity is picked on every second call.
            deathdelaycol++;
            if (deathdelaycol >= 2)
            {
				deathdelaycol = 0;
				Random rand = new Random();
				// rand.Next(1, 1000) gives 1 to 999, so the opacity falls between 0.0005 and
				// 0.4995.
				deadZONE.Opacity = ((float)(rand.Next(1, 1000)) / 2000);
				if (gameState == 2)
				{
					deadZONE2.Opacity = deadZONE.Opacity;
					deadZONE3.Opacity = deadZONE.Opacity;
					deadZONE5.Opacity = deadZONE.Opacity;
					// deadZONE4 stays hidden until the other polygons have fully grown.
					if (deathsize >= 400)
						deadZONE4.Opacity = deadZONE.Opacity;
					else
						deadZONE4.Opacity = 0;
				}
				else
				{
					// Outside the death state, the growing polygons are hidden by opacity, and
					// their points stay as they were.
					deadZONE2.Opacity = 0;
					deadZONE3.Opacity = 0;
					deadZONE4.Opacity = 0;
					deadZONE5.Opacity = 0;
				}
            }
        }
        /// <summary>
        /// Removes the brick from both the canvas and the list, so callers that loop by index must
        /// step back one place after calling it.
        /// </summary>
        public void kill_brick(Brick brick)
        {
            GameCanvas.Children.Remove(brick);
            bricks.Remove(brick);
        }

        public long get_score()
        {
            return gameOverlay.get_score();
        }


    }
}
