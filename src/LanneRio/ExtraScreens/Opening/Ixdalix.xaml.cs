/*
 * Shows a centred logo that fades in. add sizes the canvas to the screen, narrows the logo if it
 * is wider than the screen, and centres it at zero opacity. Each update then raises opacity by
 * 0.005, returning 0 until the logo is fully visible and 1 after that, about 200 calls.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace LanneRio.ExtraScreens.Opening
{
    public partial class Ixdalix : UserControl
    {
        public Ixdalix()
        {
            InitializeComponent();
        }

        public void add(Point screenSize)
        {
            IxdalixCanvas.Width = screenSize.X;
            IxdalixCanvas.Height = screenSize.Y;
            if (Logo.Width > IxdalixCanvas.Width) Logo.Width = IxdalixCanvas.Width;
            Logo.SetValue(Canvas.LeftProperty, (screenSize.X - Logo.Width) / 2);
            Logo.SetValue(Canvas.TopProperty, (screenSize.Y - Logo.Height) / 2);
            Logo.Opacity = 0;
        }
        public int update()
        {
            Logo.Opacity += 0.005;
            if (Logo.Opacity >= 1)
            {
                return 1;
            }
            return 0;
        }
    }
}
