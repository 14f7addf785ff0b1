using System;
using System.IO;
using System.Windows.Forms;

namespace VitalizeLauncher
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm form = new MainForm();
            if (args.Length == 1)
            {
                form.Url = Path.GetFullPath(args[0]);
            }
            Application.Run(form);
        }
    }
}
