using System;
using System.Windows.Forms;

namespace FtpGuarder
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new frmFtpGMain());
        }
    }
}
