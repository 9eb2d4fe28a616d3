/*
 * Builds an 800 by 500 ScreenManager inside the page and drives it once per rendered frame,
 * passing it keyboard state and the mouse state that the page's mouse events keep up to date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using LanneRio;
using LanneRio.Input;

namespace Bricked
{
    public partial class MainPage : UserControl
    {
        KeyHandler keyHandler;
        MouseHandler mouseHandler = new MouseHandler();
        ScreenManager screenManager;

        public MainPage()
        {
            InitializeComponent();
            screenManager = new ScreenManager(new Point(800,500));
            LayoutRoot.Children.Add(screenManager);
            // CompositionTarget.Rendering fires before each frame is drawn, so each game step
            // happens once per frame.
            CompositionTarget.Rendering += new EventHandler(gameLoop);
            keyHandler = new KeyHandler(this);
            MouseMove += mouseHandler.set_location;
            MouseLeftButtonUp += mouseHandler.set_leftUp;
            MouseLeftButtonDown += mouseHandler.set_leftDown;
        }
        void gameLoop(object sender, EventArgs e)
        {
            screenManager.update(keyHandler,mouseHandler);
        }
    }
}
