/*
 * A bat control whose horizontal position is one offset from centre, applied through
 * plane.GlobalOffsetX while its canvas Left stays 0. Each update saves the old offset for
 * reset_to_pre, then moves the bat 5 pixels toward the one arrow key held, within ±240. get_hitbox
 * turns the offset into a collision rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Bricked
{
    public partial class Bat : UserControl
    {
        private double curLocation = 0;
        private double preLocation = 0;
        private double speed = 5;

        public Bat(double startLocation)
        {
            InitializeComponent();

            // reset runs first, so the start offset given here replaces its zero.
            reset();

            curLocation = startLocation;
            preLocation = curLocation;

            plane.GlobalOffsetX = curLocation;

        }

        public void reset()
        {
            curLocation = 0;
            preLocation = 0;
            speed = 5;

            plane.GlobalOffsetX = curLocation;

            this.SetValue(Canvas.TopProperty, 450.0);
            this.SetValue(Canvas.LeftProperty, 0.0);

            this.SetValue(Canvas.ZIndexProperty, (-998));

        }

        public Rect get_hitbox()
        {
            float proj = 0;

            if(curLocation < 0)
            {
                // Makes the hitbox travel about 1.21 times the offset. At 240, proj is 50 and the
                // rectangle starts at 620; at 0, it spans 330 to 470.
                proj -= (5f/12f) * (float)(-curLocation) * 50 / 100;
            }
            else if (curLocation > 0)
            {
                proj += (5f/12f) * (float)(curLocation) * 50 / 100;
            }

            return new Rect(curLocation + 330 + proj, 475, 140, 5);
        }

        public double get_location()
        {
            return curLocation;
        }

        public void reset_to_pre()
        {
            curLocation = preLocation;
        }

        public void update(LanneRio.Input.KeyHandler keyHandler)
        {
            preLocation = curLocation;

            if (keyHandler.IsKeyPressed(Key.Left) && !keyHandler.IsKeyPressed(Key.Right))
            {
                curLocation -= speed;

                if (curLocation < -240)
                    curLocation = -240;
            }
            else if (!keyHandler.IsKeyPressed(Key.Left) && keyHandler.IsKeyPressed(Key.Right))
            {
                curLocation += speed;

                if (curLocation > 240)
                    curLocation = 240;
            }

            plane.GlobalOffsetX = curLocation;

        }
    }
}
