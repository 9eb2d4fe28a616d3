/*
 * A ball control, 30 pixels across, that stores its centre point and the centre before the last
 * move, and keeps its canvas position and inner highlight in step with that centre. While the ball
 * is lashed, updateLashedLocation places it from the bat offset. After unlash, each update call
 * works out a capped speed from the round and steps the ball along directionAngle. batBounce and
 * issueBounce test a given rectangle against the ball, reflect directionAngle, and move the ball
 * back to its previous point. Angles are in degrees and are wrapped by angleLoop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Bricked
{
    public partial class Ball : UserControl
    {
        private Point location;
        /// <summary>
        /// Centre before the latest set_location call; the bounce methods rewind to it, and
        /// setToPreLocation restores it without overwriting it.
        /// </summary>
        private Point preLocation;
        
        /// <summary>
        /// Heading in degrees, as traced through update_movement: 0 moves straight down the canvas,
        /// 90 left, 180 up, 270 right.
        /// </summary>
        private double directionAngle = 0.1;
        private double speed = 7;
        /// <summary>
        /// Distance per step for the current round; update recomputes it from speed and caps it at
        /// 15.
        /// </summary>
        private double curSpeed = 7;

        /// <summary>
        /// While true, the ball follows the bat and update does not move it.
        /// </summary>
        private bool lashed = true;

        public Ball()
        {
            InitializeComponent();

            reset();
        }

        /// <summary>
        /// The old centre moves into preLocation before the new one is stored, so the rewind target
        /// is always the point the ball just left. Subtracting 15 (the radius) turns the centre
        /// into the control's top-left corner.
        /// </summary>
        public void set_location(Point newLocation)
        {
            preLocation = location;
            location = newLocation;

            this.SetValue(Canvas.LeftProperty, location.X - 15);
            this.SetValue(Canvas.TopProperty, location.Y - 15);

            update_light_effect();
        }
        public void reset()
        {
            set_location(new Point(400, 450));
            
            directionAngle = 0.1;
            lashed = true;
        }

        /// <summary>
        /// Unlike set_location, this keeps preLocation and does not refresh the highlight. When
        /// unlashed, it then takes one step along the already reflected heading, so the ball leaves
        /// the contact point in the same call.
        /// </summary>
        public void setToPreLocation()
        {
            location = preLocation;

            this.SetValue(Canvas.LeftProperty, location.X - 15);
            this.SetValue(Canvas.TopProperty, location.Y - 15);

            if(!lashed)
                update_movement();
        }

        private void update_light_effect()
        {
            // Moves the highlight opposite to the ball's offset from (400, 250). For example, a
            // ball at (560, 330) gives lightX -10 and lightY -8, which are then placed at -25 and
            // -23.
            double lightX = -((location.X - 400) / 16);
            double lightY = -((location.Y - 250) / 10);

            light.SetValue(Canvas.LeftProperty, lightX - 15);
            light.SetValue(Canvas.TopProperty, lightY - 15);
        }

        public void update(short round)
        {
            // Round 1 gives the base speed of 7 and round 3 gives 9; round 10 would give 16, so it
            // is capped to 15.
            curSpeed = speed + (round - 1);

            if (curSpeed > 15)
                curSpeed = 15;

            if (!lashed)
            {
                update_movement();
            }
        }

        public bool get_lashed()
        {
            return lashed;
        }

        public void unlash()
        {
            lashed = false;
        }

        public void updateLashedLocation(double batLocation)
        {
            set_location(new Point(400 + batLocation, 450));
        }

        

        private void update_movement()
        {
            // Turns the heading by 180 and wraps it once, so any heading in [0, 360] gives an
            // angleChange in [0, 360).
            double angleChange = directionAngle - 180;

            if (angleChange < 0)
                angleChange += 360;

            if (curSpeed > 0)
            {
                // Each branch builds a vector whose absolute X and Y always add up to 100, a
                // diamond rather than a circle, so every step covers curSpeed pixels of combined
                // horizontal and vertical travel. Example: heading 0.1 gives angleChange 180.1 and
                // the vector (-0.1, 99.9), an almost vertical move down the canvas.
                Point voX_Y = new Point(0, 0);

                if (angleChange >= 0 && angleChange < 90)
                {
                    voX_Y.X = 1 * angleChange;
                    voX_Y.Y = (1 * angleChange) - 100;
                }
                else if (angleChange >= 90 && angleChange < 180)
                {
                    voX_Y.X = (100 - 1 * (angleChange - 90));
                    voX_Y.Y = (1 * (angleChange - 90));
                }
                else if (angleChange >= 180 && angleChange < 270)
                {
                    voX_Y.X = -(1 * (angleChange - 180));
                    voX_Y.Y = (100 - 1 * (angleChange - 180));
                }
                else if (angleChange >= 270 && angleChange < 360)
                {
                    voX_Y.X = (1 * (angleChange - 270) - 100);
                    voX_Y.Y = -(1 * (angleChange - 270));
                }


                Point newLocation = new Point(location.X, location.Y);

                if (!(voX_Y.X == 0))
                {
                    newLocation.X += curSpeed * (voX_Y.X / 100);
                }

                if (!(voX_Y.Y == 0))
                {
                    newLocation.Y += curSpeed * (voX_Y.Y / 100);
                }

                // Going through set_location records the pre-move point, which the bounce methods
                // rewind to.
                set_location(newLocation);
            }
        }


        public void batBounce(Rect Square)
        {
            // Reacts only while the centre is at or above the rectangle's top and the ball,
            // widened by its radius, overlaps it horizontally.
            if (location.Y <= Square.Y && location.X + get_radius() > Square.X && location.X - get_radius() < Square.X + Square.Width)
            {
                // Mirrors the heading off a horizontal surface; for example, 0.1 becomes 179.9.
                directionAngle = angleLoop(0 - (directionAngle - 180));

                float percentage;

                // The 140-wide bat hitbox has a 60-pixel left zone, a 20-pixel middle that keeps
                // the plain mirror, and a 60-pixel right zone. The turn grows by 1.5 degrees per
                // pixel toward the end, reaching 90 degrees at the end. Example: a hit 30 pixels
                // from the left end turns 179.9 into 134.9, which moves left and up.
                if (location.X < Square.X + 60)
                {
                    percentage = (1.6666666f * (float)(Square.X + 60 - location.X)) / 100;
                    directionAngle = angleLoop(directionAngle - 90 * percentage);

                    // A turn that went too far becomes 100, so headings from the left zone stay in
                    // [100, 260), and all of these move up the canvas.
                    if (directionAngle >= 260 || (directionAngle >= 0 && directionAngle <= 100))
                    {
                        directionAngle = 100;
                    }

                }
                else if (location.X > Square.X + 80)
                {
                    percentage = (1.6666666f * (float)(location.X - (Square.X + 80))) / 100;
                    directionAngle = angleLoop(directionAngle + 90 * percentage);


                    if (directionAngle >= 260 || (directionAngle >= 0 && directionAngle <= 100))
                    {
                        // Mirror of the left-zone clamp; 260 also moves up the canvas, here to the
                        // right.
                        directionAngle = 260;
                    }
                }

                directionAngle = angleLoop(directionAngle);

                // Uses set_location instead of setToPreLocation: the ball is put back without an
                // extra step, and the point it left becomes the new preLocation.
                set_location(preLocation);
            }
        }

        /// <summary>
        /// Measures how deep the ball has gone into each face it could be moving toward. Downward
        /// headings can hit the top face, upward the bottom, rightward the left face and leftward
        /// the right face. A face whose test fails keeps depth 0 and is ignored.
        /// </summary>
        public void issueBounce(Rect Square)
        {

            double bUp = 0;
            double bDown = 0;
            double bLeft = 0;
            double bRight = 0;

            if ((directionAngle >= 270 || directionAngle <= 90) && directionAngle >= 0)
            {
                
                if (location.Y <= Square.Y && location.Y + get_radius() >= Square.Y
                                                && location.X + get_radius() > Square.X && location.X - get_radius() < Square.X + Square.Width)
                {
                    //from up
                    bUp = (location.Y + get_radius()) - Square.Top;
                    
                }
            }
            if (directionAngle >= 90 && directionAngle <= 270)
            {
                if (location.Y >= Square.Y + Square.Height && location.Y - get_radius() <= Square.Y + Square.Height
                              && location.X + get_radius() > Square.X && location.X - get_radius() < Square.X + Square.Width)
                {
                    //from down
                    bDown = Square.Bottom - (location.Y - get_radius());
                }
            }
            if (directionAngle >= 180 && directionAngle <= 360)
            {
                if (location.X <= Square.X && location.X + get_radius() >= Square.X
                                    && location.Y + get_radius() > Square.Y && location.Y - get_radius() < Square.Y + Square.Height)
                {
                    //from left
                    bLeft = (location.X + get_radius()) - Square.Left;
                }
            }
            if (directionAngle >= 0 && directionAngle <= 180)
            {
                if (location.X >= Square.X + Square.Width && location.X - get_radius() <= Square.X + Square.Width
                                    && location.Y + get_radius() > Square.Y && location.Y - get_radius() < Square.Y + Square.Height)
                {
                    //from right
                    bRight = Square.Right - (location.X - get_radius());
                }
            }

            // Bounces off the face with the smallest positive depth. Ties go to the top face, and
            // the bottom face must be strictly shallower than each side. Top and bottom map the
            // heading to 180 minus it (wrapped); sides map it to 360 minus it, so a heading of 270
            // (right) hitting a left face becomes 90.
            if (bUp > 0 && (bRight <= 0 || bUp <= bRight) && (bLeft <= 0 || bUp <= bLeft))
            {
                directionAngle = angleLoop(0 - (directionAngle - 180));
                setToPreLocation();
            }
            else if (bDown > 0 && (bRight <= 0 || bDown < bRight) && (bLeft <= 0 || bDown < bLeft))
            {
                directionAngle = angleLoop(180 + (360 - directionAngle));
                setToPreLocation();
            }
            else if (bLeft > 0 && (bRight <= 0 || bLeft < bRight))
            {
                directionAngle = angleLoop(360 - directionAngle);
                setToPreLocation();

            }
            else if (bRight > 0)
            {
                directionAngle = angleLoop(180 + (180 - directionAngle));
                setToPreLocation();

            }

        }

        /// <summary>
        /// Wraps by one turn only: -30 becomes 330 and 400 becomes 40, while 360 stays 360.
        /// </summary>
        public double angleLoop(double angle)
        {
            if (angle < 0)
                angle += 360;

            if (angle > 360)
                angle -= 360;

            return angle;
        }

        public double get_speed()
        {
            return speed;
        }
        public double get_curSpeed()
        {
            return curSpeed;
        }

        public Point get_location()
        {
            return location;
        }

        /// <summary>
        /// Fixed at 15, the same half-width used for the canvas offsets in set_location and
        /// setToPreLocation.
        /// </summary>
        public double get_radius()
        {
            return 15;
        }
    }
}
