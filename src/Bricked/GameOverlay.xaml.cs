/*
 * Holds and displays the in-game status bar, with score, lives, round and level, plus a pause
 * button and a sound toggle in the top menu. Game code changes the state through the mutating
 * methods, each of which rewrites its matching text at once, and reads it back through the
 * getters. update is polled each frame and returns the pause button's get_pointsTo value when
 * pause is clicked, or 0 otherwise. Clicking the sound button only flips the sound flag and swaps
 * its icon.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LanneRio.Input;

namespace Bricked
{
    public partial class GameOverlay : UserControl
    {
        long score = 0;
        short lives = 2;
        short round = 1;
        short level = 1;
        short total_levels = 10;
        bool sound = true;

        /* Menu Buttons */
        LanneRio.Input.button pauseBut = new button(5, "images/pause.png", "", new Point(0, 0));
        /// <summary>
        /// Both sound icons share one position; switch_sound keeps just one of them in topMenu,
        /// matching the sound flag.
        /// </summary>
        LanneRio.Input.button soundBut = new button(0, "images/speaker.png", "", new Point(30, 0));
        LanneRio.Input.button soundBut_off = new button(0, "images/speaker_off.png", "", new Point(30, 0));

        public GameOverlay(short newLevel)
        {
            InitializeComponent();
            reset(newLevel);
            topMenu.Children.Add(pauseBut);
            topMenu.Children.Add(soundBut);
        }

        public void reset(short newLevel){
            score = 0;
            lives = 2;
            // A level of 0 is treated as level 1, so reset(0) starts a fresh game at the first
            // level.
            if(newLevel == 0)
                level = 1;
            else
                level = newLevel;
            round = 1;
            update_lives();
            update_score();
            update_level();
        }

        public long get_score(){
            return score;
        }
        public short get_level(){
            return level;
        }
        public short get_total_levels(){
            return total_levels;
        }
        public short get_round()
        {
            return round;
        }

        public void add_score(int increase){

            score += increase;

            update_score();

        }

        public void remove_life()
        {
            // There is no lower bound here: lives can drop below 0, and update_lives then shows
            // "Lives: 0" with every icon hidden.
            lives--;

            update_lives();
        }

        public void add_life()
        {
            lives++;
            // Caps lives at 5, since only five life icons exist to show them.
            if (lives > 5)
            {
                lives = 5;
            }

            update_lives();
        }

        public void set_level(short newRound, short newLevel) {
            round = newRound;
            level = newLevel;
            update_level();
        }

        public void update_score()
        {
            // N0 adds group separators and no decimals, so 12345 shows as "12,345" under en-US.
            scoreText.Text = score.ToString("N0");
        }

        public short get_lives(){
            return lives;
        }

        public void update_level()
        {
            // For round 2, level 3 this reads "Round: 2    Level: 3 of 10".
            leveltext.Text = "Round: " + round.ToString("N0") + "    Level: " + level.ToString("N0") + " of " + total_levels.ToString("N0");
        }

        public void update_lives()
        {

            if (lives <= 0)
            {
                lifeText.Text = "Lives: 0";
            }
            else
            {
                lifeText.Text = "Lives:";
            }


            // Each check below shows icon n when lives is at least n and moves the label 25 units
            // further left. The last check that passes wins, so 3 lives leave the label at 675.
            // With no lives none of the checks passes, and the label keeps its previous position.
            if (lives >= 1)
            {
                life1.Opacity = 1;
                life1light.Opacity = .7;
                lifeText.SetValue(Canvas.LeftProperty, (double)725);
            }
            else
            {
                life1.Opacity = 0;
                life1light.Opacity = 0;
            }

            if (lives >= 2)
            {
                life2.Opacity = 1;
                life2light.Opacity = .7;
                lifeText.SetValue(Canvas.LeftProperty, (double)700);
            }
            else
            {
                life2.Opacity = 0;
                life2light.Opacity = 0;
            }

            if (lives >= 3)
            {
                life3.Opacity = 1;
                life3light.Opacity = .7;
                lifeText.SetValue(Canvas.LeftProperty, (double)675);
            }
            else
            {
                life3.Opacity = 0;
                life3light.Opacity = 0;
            }

            if (lives >= 4)
            {
                life4.Opacity = 1;
                life4light.Opacity = .7;
                lifeText.SetValue(Canvas.LeftProperty, (double)650);
            }
            else
            {
                life4.Opacity = 0;
                life4light.Opacity = 0;
            }

            if (lives >= 5)
            {
                life5.Opacity = 1;
                life5light.Opacity = .7;
                lifeText.SetValue(Canvas.LeftProperty, (double)625);
            }
            else
            {
                life5.Opacity = 0;
                life5light.Opacity = 0;
            }

        }

        public void switch_sound(){
            // Removing whichever sound icon is present before adding the other keeps exactly one
            // in topMenu and never adds one twice.
            if (topMenu.Children.Contains(soundBut))
                topMenu.Children.Remove(soundBut);

            if (topMenu.Children.Contains(soundBut_off))
                topMenu.Children.Remove(soundBut_off);

            if (sound)
            {
                sound = false;
                topMenu.Children.Add(soundBut_off);
            }
            else
            {
                sound = true;
                topMenu.Children.Add(soundBut);
            }
        }

        public bool get_sound(){
            return sound;
        }

        public short update(MouseHandler mouseHandler)
        {

            // Pause is tested first and returns at once, so a frame that clicks pause never
            // reaches the sound check.
            if (pauseBut.check_hover(mouseHandler, new Point(10, 2)))
            {
                if (mouseHandler.left_click())
                {
                    return pauseBut.get_pointsTo();
                }
            }

            if (soundBut.check_hover(mouseHandler, new Point(10, 2)))
            {
                if (mouseHandler.left_click())
                {
                    // A sound click is handled here and still ends in return 0, so the caller sees
                    // no action for it.
                    switch_sound();
                }
            }

            return 0;


        }

    }
}
