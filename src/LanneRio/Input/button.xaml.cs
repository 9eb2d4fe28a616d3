/*
 * Provides an image button placed on a Canvas. It swaps to a hover image while the mouse is over
 * it and carries a short target code that the menu acts on when it is clicked. check_hover runs
 * the hit test each frame against the Canvas position plus an offset, then calls onHover or
 * onLeave. Those two reload the image only when the hover state actually changes. With a null or
 * empty hover path, the picture never changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace LanneRio.Input
{
    public partial class button : UserControl
    {
        private short pointsTo = 0;
        private string imageLocation = "";
        private string hoverImageLocation = "";
        public Point location;
        public bool hover = false;

        public button(short sendTo, string image, string hoverImage, Point newLocation)
        {
            InitializeComponent();
            set_pointsTo(sendTo);
            imageLocation = image;
            hoverImageLocation = hoverImage;
            location = newLocation;
            hover = false;
            updateImage();
            set_location(location);
        }
        void updateImage()
        {
            // The hover image is used only when both the flag is set and a hover path exists;
            // otherwise the normal image is loaded.
            if (hover && is_hoverImage())
            {
                Image.Source = new BitmapImage(new Uri(hoverImageLocation, UriKind.Relative));
            }
            else
            {
                Image.Source = new BitmapImage(new Uri(imageLocation, UriKind.Relative));
            }
        }
        public void onHover()
        {
            if (is_hoverImage() && !hover)
            {
                hover = true;
                updateImage();
            }
        }
        public void onLeave()
        {
            if (is_hoverImage() && hover)
            {
                hover = false;
                updateImage();
            }
        }
        public bool check_hover(LanneRio.Input.MouseHandler mouseHandler, Point offset)
        {
            // Strict comparisons exclude the edges. Width and height come from ActualWidth and
            // ActualHeight, so while those are 0 nothing can be hit. Example: with offset (70,
            // 45), a button at (81, 20) that is 100 wide needs X strictly between 151 and 251.
            if (mouseHandler.get_location().X > offset.X + get_locationX() && mouseHandler.get_location().X < offset.X + get_locationX()+get_width() &&
                mouseHandler.get_location().Y > offset.Y + get_locationY() && mouseHandler.get_location().Y < offset.Y + get_locationY()+get_height())
            {
                onHover();
                return true;
            }
            else
            {
                onLeave();
            }
            return false;
        }
        public short get_pointsTo()
        {
            return pointsTo;
        }

        /// <summary>
        /// Private, so a button's target is fixed by the constructor.
        /// </summary>
        void set_pointsTo(short sendTo)
        {
            pointsTo = sendTo;
        }
        public double get_width()
        {
            return Image.ActualWidth;
        }
        public double get_height()
        {
            return Image.ActualHeight;
        }
        public double get_locationX()
        {
            return (double)GetValue(Canvas.LeftProperty);
        }
        public double get_locationY()
        {
            return (double)GetValue(Canvas.TopProperty);
        }
        public void set_location(Point location)
        {
            SetValue(Canvas.LeftProperty, location.X);
            SetValue(Canvas.TopProperty, location.Y);
        }

        public bool is_hoverImage()
        {
            if (hoverImageLocation == null || hoverImageLocation == "")
            {
                return false;
            }
            return true;
        }
    }
}
