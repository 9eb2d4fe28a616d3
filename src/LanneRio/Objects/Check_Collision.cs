/*
 * Tests whether a point lies in a rectangle, whether a point lies in a circle, and whether a
 * circle meets a rectangle. The circle and rectangle test builds on the other two: it checks the
 * centre, then each side, then each corner.
 */
using System;
using System.Windows;

namespace LanneRio.Objects
{
    public class Check_Collision
    {
        public bool check_collision(Point point, Rect rect)
        {
            // Edges count as inside, so a point on the rectangle's border returns true.
            if (point.X >= rect.X && point.X <= rect.X + rect.Width && point.Y >= rect.Y && point.Y <= rect.Y + rect.Height)
                return true;
            return false;
        }
        //recommended to check only circles with this
        public bool check_collision(Point point, Point circleCenter, double Radius)
        {
            // The comparison is strict, so a point exactly Radius away returns false.
            if (Math.Sqrt(Math.Pow(point.X - circleCenter.X, 2) + Math.Pow(point.Y - circleCenter.Y, 2)) < Radius)
                return true;
            return false;
        }
        /// <summary>
        /// True if the centre is inside the rectangle, or lies beyond one side within that side's
        /// span and less than Radius past it, or is less than Radius from any corner. For rect
        /// (0,0,10,10) and centre (12,5), radius 3 hits the right side since 12 - 3 &lt; 10, while
        /// radius 2 misses, since 10 &lt; 10 fails and the nearest corner is about 5.39 away.
        /// </summary>
        public bool check_collision(Rect Square, Point circleCenter, double Radius)
        {
            if (check_collision(circleCenter, Square))
            {
                return true;
            }
            else if (circleCenter.X > Square.X + Square.Width && circleCenter.X - Radius < Square.X + Square.Width
            && circleCenter.Y > Square.Y && circleCenter.Y < Square.Y + Square.Height)
            {
                return true;
            }
            else if (circleCenter.Y > Square.Y + Square.Height && circleCenter.Y - Radius < Square.Y + Square.Height
                && circleCenter.X > Square.X && circleCenter.X < Square.X + Square.Width)
            {
                return true;
            }
            else if (circleCenter.X < Square.X && circleCenter.X + Radius > Square.X
            && circleCenter.Y > Square.Y && circleCenter.Y < Square.Y + Square.Height)
            {
                return true;
            }
            else if (circleCenter.Y < Square.Y && circleCenter.Y + Radius > Square.Y
                && circleCenter.X > Square.X && circleCenter.X < Square.X + Square.Width)
            {
                return true;
            }
            else if (check_collision(new Point(Square.X, Square.Y), circleCenter, Radius))
            {
                return true;
            }
            else if (check_collision(new Point(Square.X + Square.Width, Square.Y), circleCenter, Radius))
            {
                return true;
            }
            else if (check_collision(new Point(Square.X + Square.Width, Square.Y + Square.Height), circleCenter, Radius))
            {
                return true;
            }
            else if (check_collision(new Point(Square.X, Square.Y + Square.Height), circleCenter, Radius))
            {
                return true;
            }

            return false;
        }

        
    }
}
