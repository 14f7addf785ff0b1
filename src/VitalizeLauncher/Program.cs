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
            // The file association passes a file path; the protocol handler passes a vitalize: link,
            // which is downloaded over http with its query kept and whose query holds settings.
            if (args.Length == 1 && args[0].StartsWith("vitalize:", StringComparison.OrdinalIgnoreCase))
            {
                form.DownloadUrl = "http" + args[0].Substring("vitalize".Length);
                form.Query = new Uri(form.DownloadUrl).Query;
            }
            else if (args.Length == 1)
            {
                form.Url = Path.GetFullPath(args[0]);
            }
            Application.Run(form);
        }
    }
}
