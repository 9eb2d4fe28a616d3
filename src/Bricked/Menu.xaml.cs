/*
 * Runs a two-panel animated menu, stepped by one update call per frame. Panel one slides in from
 * the left, tilts, flickers and then accepts clicks on its buttons. Each button's target code
 * decides whether the menu shows instructions or highscores, goes back to the title buttons, or
 * reports 3 to the caller to start the game. Panel two slides in from the right only while
 * screen2_active is set, and fills its ten highscore rows once HighscoreData finishes downloading.
 * When the flag is cleared, panel two tilts back and slides off. add puts both panels back at
 * their start, so it has to run before the entrance is replayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using LanneRio.Input;

namespace Bricked
{
    public partial class Menu : UserControl
    {
        /// <summary>
        /// Buttons currently on panel one, kept in step with screen1_content's children by
        /// add_button and cleared with them in screen1_content_switch. update_screen1 hit-tests
        /// them in list order.
        /// </summary>
        private List<button> buttons = new List<button>();
        private LanneRio.ExtraScreens.highscores.HighscoreData levelBased = new LanneRio.ExtraScreens.highscores.HighscoreData();

        /// <summary>
        /// While false, update_screen2 still has to copy the downloaded highscores into the rows.
        /// Once true, the rows are left alone.
        /// </summary>
        private Boolean highscores_loaded = false;

        /// <summary>
        /// Panel one animation state: Left position (starts off-screen at -450 and stops at -10), Y
        /// rotation (0 down to -10), and the flicker counter with its two-frame delay.
        /// </summary>
        private double curLocationMenu1 = -450;
        private double curRotationMenu1 = 0;
        private int curTimerMenu1 = 25;
        private int curDelayMenu1 = 0;

        /// <summary>
        /// Chooses whether update_screen2 animates panel two in or out.
        /// </summary>
        private bool screen2_active = false;

        /// <summary>
        /// Panel two mirrors panel one from the right: Left goes from 1240 down to 800, and
        /// rotation goes from 0 up to 10.
        /// </summary>
        private double curLocationMenu2 = 1240;
        private double curRotationMenu2 = 0;
        private int curTimerMenu2 = 25;
        private int curDelayMenu2 = 0;

        public Menu()
        {
            InitializeComponent();

            // The title buttons are laid out at construction, so panel one is populated before the
            // first update.
            screen1_content_switch(1);
        }
        public void add_button(button toAdd)
        {
            buttons.Add(toAdd);
            screen1_content.Children.Add(toAdd);
        }
        /// <summary>
        /// Rebuilds panel one. Value 1 shows Play, Instructions and Highscores (targets 3, 1 and
        /// 4). Value 2 shows a single Menu button (target 2) together with the instruction text.
        /// Any other value leaves the panel empty.
        /// </summary>
        public void screen1_content_switch(short newContent)
        {
            // Both the visual children and the hit-test list are cleared, so buttons from the
            // previous layout are no longer tested.
            screen1_content.Children.Clear();
            buttons.Clear();
            switch(newContent)
            {
                case 1: // Title Screens
                {
                    add_button(new button(3,"images/PlayGame.png","images/PlayGame_hover.png",new Point(81,20)));
                    add_button(new button(1,"images/Instructions.png","images/Instructions_hover.png",new Point(71,70)));
                    add_button(new button(4,"images/Highscores.png","images/Highscores_hover.png",new Point(84,120)));
                    screen1_instructions.Opacity = 0;
                }
                break;
                case 2: // Second Screen
                {
                    add_button(new button(2, "images/Menu.png", "images/Menu_hover.png", new Point(10,350)));
                    screen1_instructions.Opacity = 1;
                }
                break;
            }
        }
        /// <summary>
        /// Sets panel two's content: 1 hides both parts, 2 shows instructions, and 4 shows
        /// highscores and starts a fresh download. Any other value changes only the flag.
        /// </summary>
        public void screen2_content_switch(short newContent)
        {
            // This is set first so that cases 1 and 2 leave the highscore rows untouched. Case 4
            // clears it again through reset_highscores.
            highscores_loaded = true;
            switch (newContent)
            {
                case 1: // None
                    {
                        screen2_instructions.Opacity = 0;
                        screen2_highscores.Opacity = 0;
                    }
                    break;
                case 2: // Instructions
                    {
                        screen2_instructions.Opacity = 1;
                        screen2_highscores.Opacity = 0;
                    }
                    break;
                case 4: // Highscores
                    {
                        screen2_instructions.Opacity = 0;
                        screen2_highscores.Opacity = 1;
                        reset_highscores();
                    }
                    break;
            }
        }
        public void reset_highscores()
        {
            // Starts the request for game 6 and blanks all ten rows. update_screen2 fills the rows
            // once gettingHighscores drops back to false.
            levelBased.get_highscores(6);
            highscores_loaded = false;
            // reset
            levelScoresName1.Text = "";
            levelScoresName2.Text = "";
            levelScoresName3.Text = "";
            levelScoresName4.Text = "";
            levelScoresName5.Text = "";
            levelScoresName6.Text = "";
            levelScoresName7.Text = "";
            levelScoresName8.Text = "";
            levelScoresName9.Text = "";
            levelScoresName10.Text = "";
            levelScoresScore1.Text = "";
            levelScoresScore2.Text = "";
            levelScoresScore3.Text = "";
            levelScoresScore4.Text = "";
            levelScoresScore5.Text = "";
            levelScoresScore6.Text = "";
            levelScoresScore7.Text = "";
            levelScoresScore8.Text = "";
            levelScoresScore9.Text = "";
            levelScoresScore10.Text = "";
        }
        /// <summary>
        /// Puts both panels back at their start: off-screen, flat, with a full 25-step flicker and
        /// panel two inactive. The values are also written to the visuals right away, so the next
        /// update starts from that position.
        /// </summary>
        public void add()
        {
            curLocationMenu1 = -450;
            curRotationMenu1 = 0;
            curTimerMenu1 = 25;
            curDelayMenu1 = 0;

            screen2_active = false;

            curLocationMenu2 = 1240;
            curRotationMenu2 = 0;
            curTimerMenu2 = 25;
            curDelayMenu2 = 0;

            MaxScreen1Plane.RotationY = curRotationMenu1;
            MaxScreen2Plane.RotationY = curRotationMenu2;

            MaxScreen1.SetValue(Canvas.LeftProperty, curLocationMenu1);
            MaxScreen2.SetValue(Canvas.LeftProperty, curLocationMenu2);
        }
        /// <summary>
        /// Acts on the button target clicked on panel one: 1 opens instructions, 2 returns to the
        /// title buttons, 4 opens highscores, and 3 is passed straight back; 0 means no click.
        /// Panel two is then stepped in the same frame. Returns 3 to start the game, otherwise 0.
        /// </summary>
        public short update(MouseHandler mouseHandler)
        {
            switch(update_screen1(mouseHandler))
            {
                case 1:
                    {
                        screen1_content_switch(2);
                        screen2_content_switch(2);
                        screen2_active = true;
                    }
                    break;
                case 2:
                    {
                        screen1_content_switch(1);
                        screen2_content_switch(1);
                        screen2_active = false;
                    }
                    break;
                case 3:
                    {
                        return 3;
                    }
                case 4:
                    {
                        // Panel one keeps its title buttons in this case, so Play and Instructions
                        // stay clickable beside the highscores.
                        screen2_content_switch(4);
                        screen2_active = true;
                    }
                    break;
            }
            if (update_screen2(mouseHandler) == 3)
            {
                return 3;
            }
            return 0;
        }
        /// <summary>
        /// Advances panel one by one frame. Sliding in at 5 per frame takes (-10 - (-450)) / 5 = 88
        /// frames, and tilting to -10 degrees takes 10 more. The flicker is 25 steps of 2 frames,
        /// or 50 frames, so clicks are first accepted on frame 149. Returns the target of a clicked
        /// button, else 0.
        /// </summary>
        public short update_screen1(MouseHandler mouseHandler)
        {
            if (curLocationMenu1 < -10) // SORT LOCATION OUT
            {
                curLocationMenu1 += 5;
                MaxScreen1.SetValue(Canvas.LeftProperty, curLocationMenu1);
                screen1.Opacity = 0;
                MaxScreen1Plane.RotationY = 0;
            }
            else
            {
                MaxScreen1.SetValue(Canvas.LeftProperty, -10d);
                if (curRotationMenu1 > -10) // SORT ROTATION OUT
                {
                    curRotationMenu1--;
                    MaxScreen1Plane.RotationY = curRotationMenu1;
                    screen1.Opacity = 0;
                }
                else
                {
                    if (curTimerMenu1 > 0) // SORT FLASHY IMAGE OUT
                    {
                        MaxScreen1Plane.RotationY = -10f;
                        curDelayMenu1++;
                        if (curDelayMenu1 >= 2)
                        {
                            curDelayMenu1 = 0;
                            curTimerMenu1--;
                            System.Random myRandom = new System.Random();
                            // Random opacity between 0.001 and 0.749 makes the flicker. Once the
                            // counter runs out, opacity settles at 0.75.
                            screen1.Opacity = myRandom.Next(1, 750) / 1000f;
                        }
                        for (int i = 0; i < buttons.Count(); i++)
                        {
                            // Hover images respond during the flicker, but clicks are ignored
                            // until it ends. The offset (70, 45) is added to each button's Canvas
                            // position for the hit test.
                            buttons[i].check_hover(mouseHandler, new Point(70, 45));
                        }
                    }
                    else
                    {
                        screen1.Opacity = 0.75f;
                        for (int i = 0; i < buttons.Count(); i++)
                        {
                            if (buttons[i].check_hover(mouseHandler, new Point(70, 45)))
                            {
                                // Only a hovered button can be clicked, and the first match in
                                // list order wins.
                                if (mouseHandler.left_click())
                                {
                                    return buttons[i].get_pointsTo();
                                }
                            }
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Uses the same three phases as panel one, mirrored: Left falls from 1240 to 800 and
        /// rotation rises to 10. The highscore rows are filled after the tilt, either during or
        /// after the flicker. When inactive, the panel is hidden at once, untilts first, then
        /// slides back to 1240 at 5 per frame. Returns 0 in every branch.
        /// </summary>
        public short update_screen2(MouseHandler mouseHandler)
        {
            if (screen2_active)
            {
                if (curLocationMenu2 > 800) // SORT LOCATION OUT
                {
                    curLocationMenu2 -= 5;
                    MaxScreen2.SetValue(Canvas.LeftProperty, curLocationMenu2);
                    screen2.Opacity = 0;
                    MaxScreen2Plane.RotationY = 0;
                }
                else
                {
                    MaxScreen2.SetValue(Canvas.LeftProperty, 800d);
                    if (curRotationMenu2 < 10) // SORT ROTATION OUT
                    {
                        curRotationMenu2++;
                        MaxScreen2Plane.RotationY = curRotationMenu2;
                        screen2.Opacity = 0;
                    }
                    else
                    {
                        if (curTimerMenu2 > 0) // SORT FLASHY IMAGE OUT
                        {
                            MaxScreen2Plane.RotationY = 10f;
                            curDelayMenu2++;
                            if (curDelayMenu2 >= 2)
                            {
                                curDelayMenu2 = 0;
                                curTimerMenu2--;
                                System.Random myRandom = new System.Random();
                                screen2.Opacity = myRandom.Next(1, 750) / 1000f;
                            }
                        }
                        else
                        {
                            screen2.Opacity = 0.75f;
                        }
                        if (!highscores_loaded)
                        {
                            // While the download is running, the loading text is shown and this
                            // check repeats every frame.
                            if (levelBased.gettingHighscores)
                            {
                                levelLoadingText.Opacity = 1;
                            }
                            else
                            {
                                levelLoadingText.Opacity = 0;
                                // The rows take whatever the arrays hold when the request ended.
                                // After a failed download, that is their earlier contents.
                                levelScoresName1.Text = levelBased.Names[0];
                                levelScoresName2.Text = levelBased.Names[1];
                                levelScoresName3.Text = levelBased.Names[2];
                                levelScoresName4.Text = levelBased.Names[3];
                                levelScoresName5.Text = levelBased.Names[4];
                                levelScoresName6.Text = levelBased.Names[5];
                                levelScoresName7.Text = levelBased.Names[6];
                                levelScoresName8.Text = levelBased.Names[7];
                                levelScoresName9.Text = levelBased.Names[8];
                                levelScoresName10.Text = levelBased.Names[9];
                                levelScoresScore1.Text = levelBased.Score[0];
                                levelScoresScore2.Text = levelBased.Score[1];
                                levelScoresScore3.Text = levelBased.Score[2];
                                levelScoresScore4.Text = levelBased.Score[3];
                                levelScoresScore5.Text = levelBased.Score[4];
                                levelScoresScore6.Text = levelBased.Score[5];
                                levelScoresScore7.Text = levelBased.Score[6];
                                levelScoresScore8.Text = levelBased.Score[7];
                                levelScoresScore9.Text = levelBased.Score[8];
                                levelScoresScore10.Text = levelBased.Score[9];
                                highscores_loaded = true;
                            }
                        }
                    }
                }
            }
            else
            {
                screen2.Opacity = 0;
                if (curRotationMenu2 > 0) // SORT ROTATION OUT
                {
                    curRotationMenu2--;
                    MaxScreen2Plane.RotationY = curRotationMenu2;
                }
                else if (curLocationMenu2 < 1240) // SORT LOCATION OUT
                {
                    curLocationMenu2 += 5;
                    MaxScreen2.SetValue(Canvas.LeftProperty, curLocationMenu2);
                    MaxScreen2Plane.RotationY = 0;
                }
            }
            return 0;
        }
    }
}
