using System;
using System.Windows.Forms;

namespace WlsVerify
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must run before the first form is created on the next line.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormWlsVerify());
        }
    }
}
