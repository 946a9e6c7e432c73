using System;
using System.Windows.Forms;

namespace Mivavan
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            // Runs the Main form's message loop until it closes.
            Application.Run(new Main());
        }
    }
}
