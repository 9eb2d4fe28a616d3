/*
 * Tracks keys held on one element: its KeyDown and KeyUp events add and remove keys in a list that
 * IsKeyPressed polls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace LanneRio.Input
{
    public class KeyHandler
    {
        /// <summary>
        /// Keys that have gone down and not yet up on the control.
        /// </summary>
        private List<Key> keysDown = new List<Key>();

        public KeyHandler(UIElement control)
        {
            control.KeyDown += set_keyDown;
            control.KeyUp += set_keyUp;
        }

        public void set_keyDown(object sender, KeyEventArgs e)
        {
            // A repeated KeyDown for a held key adds it once, so one KeyUp clears it.
            if (!keysDown.Contains(e.Key))
                keysDown.Add(e.Key);
        }

        public void set_keyUp(object sender, KeyEventArgs e)
        {
            keysDown.Remove(e.Key);
        }

        public bool IsKeyPressed(Key key)
        {
            return keysDown.Contains(key);
        }
    }
}
