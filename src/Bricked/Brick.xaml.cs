/*
 * A 76 by 20 brick control placed by its centre. It is drawn as a flat front plus a bottom or top
 * plate and a side plate that stretch away from (400, 250) to fake depth. update_location moves
 * the control and reruns set_projection, which rebuilds both plate polygons, hides plates with no
 * visible depth and sets the draw order. update_type picks colours for types 1 to 7 and getScore
 * their points. After set_hittable(false), repeated update_death calls fade the brick and let it
 * fall until it reports it has vanished.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Bricked
{
    public partial class Brick : UserControl
    {
        /// <summary>
        /// Centre of the brick in canvas coordinates; the canvas offsets and get_rect are both
        /// worked out from it.
        /// </summary>
        private Point location = new Point(0, 0);
        /// <summary>
        /// Width and height stored as a Point, with X = 76 and Y = 20.
        /// </summary>
        private Point size = new Point(76, 20);
        /// <summary>
        /// Colour and score type; only values 1 to 7 have colours and points.
        /// </summary>
        private short Type = 1;

        public Brick(Point newLocation, short type)
        {
            InitializeComponent();

            update_location(newLocation);
            update_type(type);
        }

        /// <summary>
        /// Once false, set_projection stops forcing the plates visible and sends the brick to Z
        /// -995.
        /// </summary>
        private bool hittable = true;

        public bool get_hittable()
        {
            return hittable;
        }

        /// <summary>
        /// Type 7 is the only type that reports itself as not killable.
        /// </summary>
        public bool is_killable()
        {
            if (Type == 7)
                return false;

            return true;
        }

        public void set_hittable(bool newhittable)
        {
            hittable = newhittable;

            if (hittable)
            {
                botPlate.Opacity = 1;
                sidePlate.Opacity = 1;
                frontPlate.Opacity = 1;
            }
            else
            {
                // 0.8 is where the fade in update_death starts.
                botPlate.Opacity = 0.8;
                sidePlate.Opacity = 0.8;
                frontPlate.Opacity = 0.8;
            }
        }

        /// <summary>
        /// Each call takes 0.01 opacity off every plate and drops the brick 2 pixels. Starting from
        /// 0.8, all plates reach zero after about 80 calls and about 160 pixels, and the method
        /// then returns true. While the brick is still hittable, the set_projection run inside
        /// update_location sets the bottom and side plates back to 1, so the fade only progresses
        /// after set_hittable(false).
        /// </summary>
        public bool update_death()
        {
            if (botPlate.Opacity >= 0)
                botPlate.Opacity -= 0.01;

            if (sidePlate.Opacity >= 0)
                sidePlate.Opacity -= 0.01;

            if (frontPlate.Opacity >= 0)
                frontPlate.Opacity -= 0.01;

            update_location(new Point(location.X,location.Y + 2));

            if (botPlate.Opacity <= 0 && sidePlate.Opacity <= 0 && frontPlate.Opacity <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Stores the centre, converts it to the top-left corner for the canvas, and rebuilds the
        /// projection, which depends on the new position.
        /// </summary>
        public void update_location(Point newLocation)
        {
            location = newLocation;

            this.SetValue(Canvas.TopProperty, location.Y - (size.Y / 2));
            this.SetValue(Canvas.LeftProperty, location.X - (size.X / 2));

            set_projection();
        }

        public Point get_location()
        {
            return location;
        }

        public Rect get_rect()
        {
            // Top-left is the centre minus half the size; a brick at (400, 100) covers x 362 to
            // 438 and y 90 to 110.
            return new Rect(location.X - (size.X / 2), location.Y - (size.Y / 2), size.X, size.Y);
        }

        public void set_projection()
        {
            // Bricks farther from (400, 250) get a lower Z, so bricks nearer the centre draw over
            // them, and vertical distance counts double. Example: (200, 100) gives -(150 * 2) -
            // 200 = -500.
            double brickZ = 0;
            Point plate1, plate2, plate3, plate4;
            Point sidePlate1, sidePlate2, sidePlate3, sidePlate4;

            float sizeChange;

            // At or above row 250, the brick shows a bottom face under its front; below that row,
            // it shows a top face above it. Exactly 250 takes this branch.
            if (location.Y <= 250)
            {

                brickZ -= (250 - location.Y) * 2;

                if (hittable)
                {
                    botPlate.Opacity = 1;
                    sidePlate.Opacity = 1;
                }

                gradBotCol1.Offset = 0.861;
                gradBotCol2.Offset = 0;

                plate1 = new Point(0, size.Y);
                plate2 = new Point(size.X, size.Y);
                plate3 = new Point(size.X - 10, 0);
                plate4 = new Point(0 + 10, 0);

                sidePlate1 = new Point(size.X, 0);
                sidePlate2 = new Point(size.X, 2);
                sidePlate3 = new Point(size.X, size.Y - 2);
                sidePlate4 = new Point(size.X, size.Y);

                //apply increasing change of length of bottom side.
                sizeChange = 40 * (0.4f * (float)(250 - location.Y) / 100);
                // The far edge drops 0.16 pixels per pixel above row 250, so at Y = 100 it sits at
                // 20 + 24 = 44. At Y = 250 the depth is 0 and the plate is hidden further down.
                plate3.Y = size.Y + sizeChange;
                plate4.Y = size.Y + sizeChange;


                // Left of centre, the side plate hangs off the right edge and the far edge shifts
                // right by 0.175 pixels per pixel from 400. At X = 200 the shift is 35, so plate3
                // moves from 66 to 101. If that corner stays inside the width, the side cannot be
                // seen and is hidden.
                if (location.X <= 400)
                {
                    gradSideCol1.Offset = 0;
                    gradSideCol2.Offset = 0.861;
                    brickZ -= (400 - location.X);

                    sizeChange = 70 * (0.25f * (float)(400 - location.X) / 100);
                    plate4.X += sizeChange;

                    plate3.X += sizeChange;

                    sidePlate4 = plate3;

                    if (sidePlate4.X <= size.X)
                        if (hittable)
                            sidePlate.Opacity = 0;
                }
                else if (location.X > 400)
                {
                    gradSideCol1.Offset = 0.861;
                    gradSideCol2.Offset = 0;
                    brickZ -= (location.X - 400);

                    sidePlate1 = new Point(0, 0);
                    sidePlate3 = new Point(0, size.Y - 2);
                    sidePlate4 = new Point(0, size.Y);

                    sizeChange = 70 * (0.25f * (float)(location.X - 400) / 100);
                    plate4.X -= sizeChange;

                    plate3.X -= sizeChange;

                    sidePlate4 = plate4;

                    if (sidePlate4.X >= 0)
                        if (hittable)
                            sidePlate.Opacity = 0;
                }

                // The second side corner sits 18 pixels above the far corner.
                sidePlate2 = new Point(sidePlate4.X, sidePlate4.Y - 18);

                // Clearing first makes each call replace the polygon instead of adding to it.
                botPlate.Points.Clear();
                botPlate.Points.Add(plate1);
                botPlate.Points.Add(plate2);
                botPlate.Points.Add(plate3);
                botPlate.Points.Add(plate4);

                sidePlate.Points.Clear();
                sidePlate.Points.Add(sidePlate1);
                sidePlate.Points.Add(sidePlate2);
                sidePlate.Points.Add(sidePlate3);
                sidePlate.Points.Add(sidePlate4);

                // No depth under the front means no visible bottom face.
                if (plate3.Y <= size.Y)
                    if (hittable)
                       botPlate.Opacity = 0;
            }
            else if (location.Y > 250)
            {

                // The same scheme runs upside down here. The top plate's far edge rises 0.16
                // pixels per pixel below 250, so at Y = 400 it sits at -24.
                brickZ -= (location.Y - 250) * 2;

                if (hittable)
                {
                    botPlate.Opacity = 1;
                    sidePlate.Opacity = 1;
                }

                gradBotCol1.Offset = 0;
                gradBotCol2.Offset = 0.861;

                plate1 = new Point(0 + 10, 0);
                plate2 = new Point(size.X - 10, 0);
                plate3 = new Point(size.X, 0);
                plate4 = new Point(0, 0);

                sidePlate1 = new Point(size.X, 0);
                sidePlate2 = new Point(size.X, 2);
                sidePlate3 = new Point(size.X, size.Y - 2);
                sidePlate4 = new Point(size.X, size.Y);

                //apply increasing change of length of bottom side.
                sizeChange = 40 * (0.4f * (float)(location.Y - 250) / 100);
                plate2.Y = -sizeChange;
                plate1.Y = -sizeChange;

                // plate1 and plate2 form the far edge, and they shift sideways as in the upper
                // branch.
                if (location.X <= 400)
                {
                    gradSideCol1.Offset = 0;
                    gradSideCol2.Offset = 0.861;
                    brickZ -= (400 - location.X);

                    sizeChange = 70 * (0.25f * (float)(400 - location.X) / 100);
                    plate1.X += sizeChange;
                    plate2.X += sizeChange;

                    sidePlate2 = plate2;

                    if(sidePlate2.X <= size.X)
                        if (hittable)
                            sidePlate.Opacity = 0;
                }
                else if (location.X > 400)
                {
                    gradSideCol1.Offset = 0.861;
                    gradSideCol2.Offset = 0;
                    brickZ -= (location.X - 400);

                    sidePlate1 = new Point(0, 0);
                    sidePlate4 = new Point(0, size.Y);

                    sizeChange = 70 * (0.25f * (float)(location.X - 400) / 100);
                    plate1.X -= sizeChange;
                    plate2.X -= sizeChange;

                    sidePlate2 = plate1;

                    if (sidePlate2.X >= 0)
                        if (hittable)
                            sidePlate.Opacity = 0;
                }

                // In this branch, the third side corner sits 18 pixels below the far corner.
                sidePlate3 = new Point(sidePlate2.X, sidePlate2.Y + 18);

                botPlate.Points.Clear();
                sidePlate.Points.Clear();

                botPlate.Points.Add(plate1);
                botPlate.Points.Add(plate2);
                botPlate.Points.Add(plate3);
                botPlate.Points.Add(plate4);

                sidePlate.Points.Add(sidePlate1);
                sidePlate.Points.Add(sidePlate2);
                sidePlate.Points.Add(sidePlate3);
                sidePlate.Points.Add(sidePlate4);

                // Hidden when the far edge has not risen above the front.
                if (plate2.Y >= 0)
                    if (hittable)
                        botPlate.Opacity = 0;
            }

            if(!hittable)
            {
                // A fixed low Z, just above the -998 that Bat.reset gives the bat.
                brickZ = -995;
            }

            // The cast drops any fraction toward zero; for example, -500.5 becomes -500.
            this.SetValue(Canvas.ZIndexProperty, (int)(brickZ));
        }

        /// <summary>
        /// Sets the shared outline brush and the side, bottom and front colour stops. Types 1 to 6
        /// are red, yellow, green, cyan, blue and magenta, with a dark grey end on the side and
        /// bottom; type 7 is black with a dark purple front. Any other value stores the type but
        /// keeps the current colours.
        /// </summary>
        public void update_type(short type)
        {
            Type = type;

            SolidColorBrush newStroke = new SolidColorBrush();

            switch (type)
            {
                case 1:
                    newStroke.Color = Color.FromArgb(255, 85, 0, 0);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 204, 0, 0);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 204, 0, 0);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 255, 0, 0);
                    gradMainCol2.Color = Color.FromArgb(255, 204, 0, 0);
                    gradMainCol3.Color = Color.FromArgb(255, 204, 0, 0);
                    break;
                case 2:
                    newStroke.Color = Color.FromArgb(255, 85, 85, 0);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 204, 204, 0);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 204, 204, 0);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 255, 255, 0);
                    gradMainCol2.Color = Color.FromArgb(255, 204, 204, 0);
                    gradMainCol3.Color = Color.FromArgb(255, 204, 204, 0);
                    break;
                case 3:
                    newStroke.Color = Color.FromArgb(255, 0, 85, 0);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 0, 204, 0);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 0, 204, 0);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 0, 255, 0);
                    gradMainCol2.Color = Color.FromArgb(255, 0, 204, 0);
                    gradMainCol3.Color = Color.FromArgb(255, 0, 204, 0);
                    break;
                case 4:
                    newStroke.Color = Color.FromArgb(255, 0, 85, 85);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 0, 204, 204);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 0, 204, 204);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 0, 255, 255);
                    gradMainCol2.Color = Color.FromArgb(255, 0, 204, 204);
                    gradMainCol3.Color = Color.FromArgb(255, 0, 204, 204);
                    break;
                case 5:
                    newStroke.Color = Color.FromArgb(255, 0, 0, 85);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 0, 0, 204);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 0, 0, 204);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 0, 0, 255);
                    gradMainCol2.Color = Color.FromArgb(255, 0, 0, 204);
                    gradMainCol3.Color = Color.FromArgb(255, 0, 0, 204);
                    break;
                case 6:
                    newStroke.Color = Color.FromArgb(255, 85, 0, 85);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 204, 0, 204);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 204, 0, 204);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 255, 0, 255);
                    gradMainCol2.Color = Color.FromArgb(255, 204, 0, 204);
                    gradMainCol3.Color = Color.FromArgb(255, 204, 0, 204);
                    break;
                case 7:
                    newStroke.Color = Color.FromArgb(255, 0, 0, 0);
                    botPlate.Stroke = newStroke;
                    sidePlate.Stroke = newStroke;
                    frontPlate.Stroke = newStroke;

                    gradSideCol1.Color = Color.FromArgb(255, 0, 0, 0);
                    gradSideCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradBotCol1.Color = Color.FromArgb(255, 0, 0, 0);
                    gradBotCol2.Color = Color.FromArgb(255, 51, 51, 51);
                    gradMainCol1.Color = Color.FromArgb(255, 0, 0, 0);
                    gradMainCol2.Color = Color.FromArgb(255, 50, 0, 50);
                    gradMainCol3.Color = Color.FromArgb(255, 50, 0, 50);
                    break;
            }
        }

        /// <summary>
        /// Points fall from 60 for type 1 to 10 for type 6; type 7 also gives 10, and any other
        /// type gives 0.
        /// </summary>
        public int getScore()
        {
            switch (Type)
            {
                case 1:
                    return 60;
                case 2:
                    return 50;
                case 3:
                    return 40;
                case 4:
                    return 30;
                case 5:
                    return 20;
                case 6:
                    return 10;
                case 7:
                    return 10;
            }

            return 0;
        }
    }
}
