/*
 * Stores the latest mouse position and the state of the left button, filled in by handlers wired
 * to mouse events and read by screens when they update. A release sets a time 20 ms ahead, and
 * left_click reports true until that moment.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace LanneRio.Input
{

    public class MouseHandler
    {
        public void set_location(object sender, MouseEventArgs e)
        {
            location = e.GetPosition(null);
        }

        public void set_leftDown(object sender, MouseButtonEventArgs e)
        {
            leftDown = true;
        }

        public void set_leftUp(object sender, MouseButtonEventArgs e)
        {
            // The deadline is set 20 ms past the release, so any poll within that window counts as
            // one click.
            last_leftDown = DateTime.Now;
            last_leftDown = last_leftDown.AddMilliseconds(20);
            leftDown = false;
        }

        public Point get_location()
        {
            return location;
        }

        public bool get_leftDown()
        {
            return leftDown;
        }

        public bool left_click()
        {
            // Before any release, last_leftDown keeps its default of DateTime.MinValue, so
            // left_click returns false.
            if (DateTime.Now < last_leftDown)
            {
                return true;
            }
            return false;
        }
        private Point location = new Point(0, 0);
        private bool leftDown = false;
        DateTime last_leftDown;
    }

}
