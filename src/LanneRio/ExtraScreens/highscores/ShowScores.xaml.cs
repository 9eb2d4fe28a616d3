/*
 * Shows a ten-row highscore table and a return button. add clears all twenty text blocks and asks
 * the HighscoreData for scores with argument 0. update is then polled: it shows the loading text
 * while gettingHighscores is true, and otherwise copies the names and scores into the rows on
 * every call. A left click on the hovered return button returns that button's get_pointsTo value,
 * and every other path returns 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LanneRio.Input;

namespace LanneRio.ExtraScreens.highscores
{
    public partial class ShowScores : UserControl
    {
        private button returnBut;
        HighscoreData levelBased = new HighscoreData();
        public ShowScores()
        {
            InitializeComponent();

            // The return button is placed at (20, 550) on ScoresCanvas.
            returnBut = new button(0, "images/buttons/return_1.png", "images/buttons/return_2.png", new Point(20, 550));
            ScoresCanvas.Children.Add(returnBut);
        }
        public void add()
        {
            // The fetch is started before the rows are cleared, so the table stays blank until
            // update finds gettingHighscores false.
            levelBased.get_highscores(0);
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
        public short update(MouseHandler mouseHandler)
        {
            // The hover check uses a (0, 0) offset, so the button is tested at its own canvas
            // position.
            if (returnBut.check_hover(mouseHandler, new Point(0, 0)))
            {
                // left_click stays true for 20 ms after a release, so one click can be seen by
                // more than one poll.
                if (mouseHandler.left_click())
                    return returnBut.get_pointsTo();
            }
                
            if (levelBased.gettingHighscores)
            {
                levelLoadingText.Opacity = 1;
            }
            else
            {
                levelLoadingText.Opacity = 0;

                // Names and Score each need at least ten entries, or the indexing throws.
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
            }
            
            return 0;
        }
    }
}
