/*
 * Runs the pause overlay as a small state machine that update advances one step per frame. Two
 * bars slide down, the screen flickers in, and then buttons offer to continue or, after
 * confirmation, to return to the menu. switch_stage keeps the visible buttons matched to the
 * stage. add must be called before each showing to reset the animation. update returns 0 while the
 * overlay stays, 2 to go to the menu and 3 to resume.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LanneRio.Input;

namespace Bricked {
    public partial class Pause : UserControl {
        /// <summary>
        /// Top of both bars: -450 is off screen above and 0 is fully down. The bars move 5 per
        /// frame, so a slide takes 90 frames.
        /// </summary>
        double curLocationY = -450;

        short stage = 0; //0 to entering, 1 pause, 2 confirm, 3 exiting, 4 cancel

        /// <summary>
        /// Number of random opacity changes left in the entrance flicker. One change happens every
        /// second frame, so 25 changes take 50 frames.
        /// </summary>
        int flickerOn = 25;
        short flickerDelay = 0;
        int timerOut = 90;

        button menuBut = new button(2, "images/Menu.png", "images/Menu_hover.png", new Point(235, 310));
        button menuYesBut = new button(2, "images/Yes.png", "images/Yes_hover.png", new Point(300, 300));
        button menuNoBut = new button(2, "images/No.png", "images/No_hover.png", new Point(464, 300));
        button continueBut = new button(3, "images/Continue.png", "images/Continue_hover.png", new Point(456, 310));

        public Pause() {
            InitializeComponent();
            screen.Children.Add(menuBut);
            screen.Children.Add(continueBut);
        }

        public void add() {
            curLocationY = -450;
            screen.Opacity = 0;
            flickerOn = 25;
            flickerDelay = 0;
            timerOut = 90;
            countdown.Text = "3";
            countdown.Opacity = 0;
            switch_stage(0);
        }

        /// <summary>
        /// Removes the buttons of the current stage before adding those of the new one, so a button
        /// is never added twice; stages 3 and 4 show no buttons. Because the constructor adds the
        /// stage 0 buttons, the first call from add removes them and then adds them again.
        /// </summary>
        public void switch_stage(short newStage) {
            if (stage == 1 || stage == 0) {
                screen.Children.Remove(menuBut);
                screen.Children.Remove(continueBut);
            } else if (stage == 2) {
                quitMessage.Opacity = 0;
                screen.Children.Remove(menuYesBut);
                screen.Children.Remove(menuNoBut);
            }

            if (newStage == 1 || newStage == 0) {
                screen.Children.Add(menuBut);
                screen.Children.Add(continueBut);
            } else if (newStage == 2) {
                quitMessage.Opacity = 1;
                screen.Children.Add(menuYesBut);
                screen.Children.Add(menuNoBut);
            }
            stage = newStage;
        }

        public short update(MouseHandler mouseHandler) {
            if (stage == 0) {
                if (curLocationY < 0) {
                    curLocationY += 5;
                    if (curLocationY > 0) curLocationY = 0;
                    barRight.SetValue(Canvas.TopProperty, curLocationY);
                    barLeft.SetValue(Canvas.TopProperty, curLocationY);
                } else {
                    if (flickerOn > 0) {
                        flickerDelay++;
                        if (flickerDelay >= 2) {
                            flickerDelay = 0;
                            flickerOn--;
                            Random r = new Random();
                            // Next(1, 750) gives 1 to 749, so the opacity lands between 0.001 and
                            // 0.749 before it settles on 0.75.
                            screen.Opacity = r.Next(1, 750) / 1000f;
                        }
                    } else {
                        screen.Opacity = .75;
                        switch_stage(1);
                    }
                }
            } else if (stage == 1) {
                if (menuBut.check_hover(mouseHandler, new Point(0, 0))) {
                    if (mouseHandler.left_click()) {
                        switch_stage(2);
                    }
                }
                if (continueBut.check_hover(mouseHandler, new Point(0, 0))) {
                    if (mouseHandler.left_click()) {
                        switch_stage(4);
                    }
                }
            } else if (stage == 2) {
                if (menuYesBut.check_hover(mouseHandler, new Point(0, 0))) {
                    if (mouseHandler.left_click()) {
                        switch_stage(3);
                    }
                }
                if (menuNoBut.check_hover(mouseHandler, new Point(0, 0))) {
                    if (mouseHandler.left_click()) {
                        switch_stage(1);
                    }
                }
            } else if (stage == 3) {
                // Stages 3 and 4 hide the screen at once and slide the bars back up. Only when the
                // bars reach -450 does update report the outcome: 2 for the menu, or 3 to resume
                // the game.
                screen.Opacity = 0;
                if (curLocationY > -450) {
                    curLocationY -= 5;
                    if (curLocationY < -450) curLocationY = -450;
                    barRight.SetValue(Canvas.TopProperty, curLocationY);
                    barLeft.SetValue(Canvas.TopProperty, curLocationY);
                } else {
                    return 2;
                }
            } else if (stage == 4) {
                screen.Opacity = 0;
                if (curLocationY > -450) {
                    curLocationY -= 5;
                    if (curLocationY < -450) curLocationY = -450;
                    barRight.SetValue(Canvas.TopProperty, curLocationY);
                    barLeft.SetValue(Canvas.TopProperty, curLocationY);
                } else {
                    countdown.Text = "0";
                    countdown.Opacity = 0;
                    return 3;
                }
            }
            // Returned on every frame of the entrance, while waiting for a click, and during the
            // slide out.
            return 0;
        }
    }
}
