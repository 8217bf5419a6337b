/*
 * Shows a numeric entry window whose digit, dot, backspace and done images all route through
 * Keypad. Keypad edits the text kept in sValue and copies it into the TextBG display and the
 * window's Tag. Callers read the entered text from Tag, which starts as the given input or "0".
 * When the window closes, WindowClosing completes a trailing dot with a zero.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;
using DRAVAVIK;

namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for NumericKeypad.xaml
    /// </summary>
    public partial class NumericKeypad : Window
    {
        /// <summary>
        /// Starts as "0" for the parameterless constructor; the other constructor replaces it with
        /// the caller's text.
        /// </summary>
        private string sValue = "0";

        public NumericKeypad()
        {
            InitializeComponent();
            this.Tag = this.sValue;
            TextBG.Text = sValue;
            TextBG.FontSize = 24;
            TextBG.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TextBG.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            TextBG.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            BrushConverter converter = new BrushConverter();
            TextBG.Foreground = (Brush)converter.ConvertFrom("#01FFFF");
        }
        /// <summary>
        /// Starts from the caller's text exactly as given, and later keys append to it.
        /// </summary>
        public NumericKeypad(string sInput)
        {
            InitializeComponent();
            this.sValue = sInput;
            this.Tag = this.sValue;
            TextBG.Text = sValue;
            TextBG.FontSize = 24;
            TextBG.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TextBG.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            TextBG.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            BrushConverter converter = new BrushConverter();
            TextBG.Foreground = (Brush)converter.ConvertFrom("#01FFFF");
        }


        /// <summary>
        /// Digits are appended as pressed, so "0" followed by 5 gives "05". A dot pressed when one
        /// is already present, or backspace on empty text, matches no branch and leaves the text
        /// unchanged.
        /// </summary>
        private void Keypad(object sender, MouseButtonEventArgs e)
        {
            Image image = sender as Image;
            if (image.Name == "Keypad_Dot" && sValue.IndexOf('.') == -1)//小數點只能按一次
            {
                sValue += ".";
            }
            else if (image.Name == "Keypad_0")
            {
                sValue += "0";
            }
            else if (image.Name == "Keypad_1")
            {
                sValue += "1";
            }
            else if (image.Name == "Keypad_2")
            {
                sValue += "2";
            }
            else if (image.Name == "Keypad_3")
            {
                sValue += "3";
            }
            else if (image.Name == "Keypad_4")
            {
                sValue += "4";
            }
            else if (image.Name == "Keypad_5")
            {
                sValue += "5";
            }
            else if (image.Name == "Keypad_6")
            {
                sValue += "6";
            }
            else if (image.Name == "Keypad_7")
            {
                sValue += "7";
            }
            else if (image.Name == "Keypad_8")
            {
                sValue += "8";
            }
            else if (image.Name == "Keypad_9")
            {
                sValue += "9";
            }
            else if (image.Name == "Keypad_Backspace" && sValue.Length > 0)
            {
                sValue = sValue.Remove(sValue.Length - 1);
            }
            else if (image.Name == "Keypad_Done")
            {
                // Close raises the window's closing handlers before it returns, so the two lines
                // after this branch copy whatever sValue holds afterwards into TextBG and Tag.
                this.Close();
            }
            TextBG.Text = sValue;
            this.Tag = this.sValue;
        }
        /// <summary>
        /// Example: "3." becomes "3.0", while empty text is left empty.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (sValue.EndsWith("."))
            {
                sValue += "0";
            }
        }
    }
}
