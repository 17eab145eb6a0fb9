using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonLib;

namespace CommonLibExample
{
    /// <summary>
    /// Shows a ResultBox of several lines with two buttons and prints the result of the one pressed.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            List<string> lines = new List<string> { "Red reached the last tile.", "", "Red 100, White 64, Blue 37", "Play again?" };
            DialogResult result = ResultBox.Show("Game Over", lines, null, false, ResultBox.CenterState.CENTER, MessageBoxButtons.YesNo);
            Console.WriteLine("DialogResult: " + result);
        }
    }
}
