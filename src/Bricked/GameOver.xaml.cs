/*
 * Runs the game-over screen, which add resets with the final score each time it is shown, before
 * update is called once per frame. update first slides both bars down from -450 to 0, then
 * flickers the screen at random opacity, and only then settles at 0.75 and polls the Menu and
 * Replay buttons, returning 0 until one is clicked. Separately, the submit handler checks the
 * typed name and hands it with the score to the highscore sender, whose sending flag update
 * mirrors through the sending text's opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using LanneRio.Input;
using System.Windows.Resources;

namespace Bricked
{
    public partial class GameOver : UserControl
    {
        /// <summary>
        /// Vertical position of both bars; it starts 450 units above its resting place and rises by
        /// 5 per update, so the slide takes 90 calls.
        /// </summary>
        double curLocationY = -450;
        LanneRio.ExtraScreens.highscores.HighscoreData hsd = new LanneRio.ExtraScreens.highscores.HighscoreData();

        LanneRio.Input.button menuButton;
        LanneRio.Input.button replayButton;

        long score = 0;

        /// <summary>
        /// Number of random-opacity flickers still to show; with one flicker every second update,
        /// the default 25 lasts 50 calls after the slide ends.
        /// </summary>
        int flickerOn = 25;
        short flickerDelay = 0; 

        public GameOver()
        {
            InitializeComponent();
            menuButton = new LanneRio.Input.button(2, "images/Menu.png", "images/Menu_hover.png", new Point(230, 310));
            replayButton = new LanneRio.Input.button(3, "images/Replay.png", "images/Replay_hover.png", new Point(500, 310));
            screen.Children.Add(menuButton);
            screen.Children.Add(replayButton);
        }

        public void add(long newScore){
            score = newScore;
            // Restores the animation start so the screen can be shown again after an earlier game;
            // opacity 0 keeps it invisible until the first flicker.
            curLocationY = -450;
            screen.Opacity = 0;
            flickerOn = 25;
            flickerDelay = 0;
            errorText.Visibility = System.Windows.Visibility.Collapsed;
            textboxName.Visibility = System.Windows.Visibility.Visible;
            submitHighscore.Visibility = System.Windows.Visibility.Visible;
            sendingtext.Visibility = System.Windows.Visibility.Visible;
        }

        private void Submit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Accepts only 1 to 20 ASCII letters or digits: "Ann42" passes, while "" or "a b" fail
            // and show the error text instead of sending.
            if (Regex.IsMatch(textboxName.Text, "^[a-zA-Z0-9]{1,20}?$") && textboxName.Text.Length <= 20 && textboxName.Text.Length >= 1)
            {
                errorText.Visibility = System.Windows.Visibility.Collapsed;
                textboxName.Visibility = System.Windows.Visibility.Collapsed;
                submitHighscore.Visibility = System.Windows.Visibility.Collapsed;
                // The name box and submit button are collapsed before sending, so no second submit
                // can start until add shows them again.
                hsd.send_data(6, textboxName.Text, score.ToString());
            }
            else
            {
                errorText.Visibility = System.Windows.Visibility.Visible;
            }
        }

        public short update (MouseHandler mouseHandler){

            if (hsd.sending)
            {
                sendingtext.Opacity = 1;
            }
            else
            {
                sendingtext.Opacity = 0;
            }
            if (curLocationY < 0)
            {
                curLocationY += 5;
                // Clamps the last step so the bars stop exactly at 0.
                if (curLocationY > 0)
                {
                    curLocationY = 0;
                }
                barRight.SetValue(Canvas.TopProperty, curLocationY);
                barLeft.SetValue(Canvas.TopProperty, curLocationY);
            }
            else
            {
                if (flickerOn > 0)
                {
                    flickerDelay++;
                    if (flickerDelay >= 2)
                    {
                        flickerDelay = 0;
                        flickerOn--;
                        Random r = new Random();
                        // Next(1, 750) yields 1 to 749, so the opacity falls between 0.001 and
                        // 0.749.
                        screen.Opacity = r.Next(1, 750) / 1000f;
                    }
                }
                else
                {
                    screen.Opacity = .75;
                    if (menuButton.check_hover(mouseHandler, new Point(0, 0)))
                    {
                        if (mouseHandler.left_click())
                        {
                            return menuButton.get_pointsTo();
                        }
                    }
                    if (replayButton.check_hover(mouseHandler, new Point(0, 0)))
                    {
                        if (mouseHandler.left_click())
                        {
                            return replayButton.get_pointsTo();
                        }
                    }
                }
            }
            return 0;
        }
    }
}
