/*
 * Holds a wall's top-left corner and its width and height, both stored as Points, and returns them
 * or the Rect they describe.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace Bricked
{
    public class Wall
    {
        private Point position;
        private Point size;

        public Wall(Point newPosition, Point newSize)
        {
            position = newPosition;
            size = newSize;
        }

        public Point get_position()
        {
            return position;
        }
        public Point get_size()
        {
            return size;
        }
        public Rect get_rect()
        {
            return new Rect(position.X, position.Y, size.X, size.Y);
        }
    }
}
