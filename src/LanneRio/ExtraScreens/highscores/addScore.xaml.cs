/*
 * Lets the player enter a name for a score and submit it. add stores the score text and shows it.
 * Clicking Submit checks the name and, if it passes, hides the input and calls send_data(0, name,
 * score). update shows the sending text while hsd.sending is true and returns 0 on every path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using LanneRio.Input;

namespace LanneRio.ExtraScreens.highscores
{
    public partial class addScore : UserControl
    {
        string score;
        public addScore()
        {
            InitializeComponent();
        }
        public void add(string nscore)
        {
            score = nscore;
            scoreText.Text = score;
        }

        private bool espkeydown = false;
        HighscoreData hsd = new HighscoreData();
        public short update(KeyHandler keyHandler)
        {
            if (hsd.sending)
            {
                sendingtext.Opacity = 1;
            }
            else
            {
                sendingtext.Opacity = 0;
            }
            // espkeydown records that Escape was held, so its release can be told apart on a later
            // call.
            if (keyHandler.IsKeyPressed(Key.Escape))
                espkeydown = true;
            else if (!keyHandler.IsKeyPressed(Key.Escape) && espkeydown)
            {
                return 0;
            }

            return 0;
        }

        private void Submit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The anchored pattern accepts 1 to 20 ASCII letters or digits, so "Abc12" passes,
            // while "ab c" or an empty box shows errorText.
            if (Regex.IsMatch(textboxName.Text, @"^[a-zA-Z0-9]{1,20}?$") && textboxName.Text.Length <= 20 && textboxName.Text.Length >= 1)
            {
                errorText.Visibility = Visibility.Collapsed;
                textboxName.Visibility = Visibility.Collapsed;
                submitHighscore.Visibility = Visibility.Collapsed;
                // The input controls are hidden before sending, so the same score cannot be
                // submitted twice from this screen.
                hsd.send_data(0, textboxName.Text, score);
            }
            else
            {
                errorText.Visibility = Visibility.Visible;
            }
        }
    }
}
