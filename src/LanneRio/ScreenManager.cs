/*
 * Holds every screen of the game and switches between them, using codes 1 for the opening, 2 for
 * the menu, 3 for the game, 4 for game over and 5 for pause. curScreens works as a stack: only its
 * last entry is updated each frame. The code that entry's update returns decides, through
 * add_screen, which screen comes next. Game over and pause are laid over the game without clearing
 * the stack, while the other switches replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LanneRio.Input;
using Bricked;

namespace LanneRio {
    public partial class ScreenManager : UserControl {
        /// <summary>
        /// Screen codes in the order they were added. The last one is the active screen, and a code
        /// appears at most once.
        /// </summary>
        public List<short> curScreens = new List<short>();

        ExtraScreens.Opening.Ixdalix ixdalix;
        Menu menu;
        Game game;
        GameOver gameOver;
        Pause pause;

        public Point screenSize;

        /// <summary>
        /// Level handed to a new Game; going back to the menu sets it to 1 again.
        /// </summary>
        short starting_level = 1;

        public ScreenManager(Point nScreenSize) {
            InitializeComponent();
            screenSize = nScreenSize;
            Screen.Width = screenSize.X;
            Screen.Height = screenSize.Y;

            ixdalix = new ExtraScreens.Opening.Ixdalix();
            menu = new Menu();
            game = new Game(1);
            gameOver = new GameOver();
            pause = new Pause();

            add_screen(1, false, true);
        }

        /// <summary>
        /// impose keeps the screens already listed, so the new one is laid over them; reset
        /// reinitialises the screen before showing it. Removing and re-adding a screen's control
        /// puts it last among the children, so it is drawn above the others.
        /// </summary>
        public void add_screen(short screen, bool impose, bool reset) {
            if (!impose) curScreens.Clear();

            switch (screen) {
                case 1:
                    if (Screen.Children.Contains(ixdalix)) Screen.Children.Remove(ixdalix);
                    if (reset) ixdalix.add(screenSize);
                    Screen.Children.Add(ixdalix);
                    break;
                case 2:
                    if (Screen.Children.Contains(menu)) Screen.Children.Remove(menu);
                    if (reset) menu.add();
                    starting_level = 1;
                    Screen.Children.Add(menu);
                    break;
                case 3:
                    if (Screen.Children.Contains(game)) Screen.Children.Remove(game);
                    if (reset) {
                        // A reset builds a new Game from starting_level, while a game resumed from
                        // pause keeps its state. Either way, reload_bat runs before the game is
                        // shown.
                        game = new Game(starting_level);
                    }
                    game.reload_bat();
                    Screen.Children.Add(game);
                    break;
                case 4:
                    if (Screen.Children.Contains(gameOver)) Screen.Children.Remove(gameOver);
                    // Reads the score from the game still in place, since game over is imposed
                    // over it without resetting the game.
                    if (reset) gameOver.add(game.get_score());
                    Screen.Children.Add(gameOver);
                    break;
                case 5:
                    if (Screen.Children.Contains(pause)) Screen.Children.Remove(pause);
                    if (reset) pause.add();
                    Screen.Children.Add(pause);
                    break;
            }
            // Moves a code that is already listed to the end instead of listing it twice.
            if (curScreens.Contains(screen))
                curScreens.Remove(screen);
            curScreens.Add(screen);
        }

        public void update(KeyHandler keyHandler, MouseHandler mouseHandler) {
            if (curScreens.Count() > 0) {
                short screen = curScreens.Last();
                switch (screen) {
                    case 1:
                        int finish = ixdalix.update();
                        if (finish == 1) {
                            add_screen(2, false, true);
                        }
                        break;
                    case 2:
                        screen = menu.update(mouseHandler);
                        if (screen == 3) {
                            add_screen(3, false, true);
                        }
                        // Holding K, A and T together on the menu starts a game with
                        // starting_level -1 instead of 1.
                        if (keyHandler.IsKeyPressed(Key.K) && keyHandler.IsKeyPressed(Key.A) && keyHandler.IsKeyPressed(Key.T)) {
                            starting_level = -1;
                            add_screen(3, false, true);
                        }
                        break;
                    case 3:
                        screen = game.update(keyHandler, mouseHandler);
                        if (screen == 2) {
                            add_screen(2, false, true);
                        } else if (screen == 4) {
                            add_screen(4, true, true);
                        } else if (screen == 5) {
                            add_screen(5, true, true);
                        }
                        break;
                    case 4:
                        screen = gameOver.update(mouseHandler);
                        if (screen == 2) {
                            add_screen(2, false, true);
                        } else if (screen == 3) {
                            add_screen(3, false, true);
                        }
                        break;
                    case 5:
                        screen = pause.update(mouseHandler);
                        if (screen == 2) {
                            add_screen(2, false, true);
                        } else if (screen == 3) {
                            // Resuming from pause passes reset false, so the running game is kept,
                            // and impose false, so the stack again holds only the game.
                            add_screen(3, false, false);
                        }
                        break;
                }
            }
        }
    }
}
