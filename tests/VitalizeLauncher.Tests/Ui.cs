using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Every test drives Windows Forms on its own thread, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VitalizeLauncher.Tests
{
    static class Ui
    {
        /// <summary>
        /// Runs the message loop of this thread until the condition holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> until, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!until() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return until();
        }

        public static T Field<T>(object owner, string name) =>
            (T) owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        public static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "vitalize-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A game file header: magic, 16-bit little-endian version, then the name at offset 6.
        /// </summary>
        public static byte[] Ccn(string name, string magic = "PAPP", int version = 0x0200)
        {
            byte[] data = new byte[300];
            Encoding.ASCII.GetBytes(magic).CopyTo(data, 0);
            data[4] = (byte) version;
            data[5] = (byte) (version >> 8);
            Encoding.GetEncoding("ISO-8859-1").GetBytes(name).CopyTo(data, 6);
            return data;
        }

        /// <summary>
        /// Three games in one folder, in the order the launcher steps through them.
        /// </summary>
        public static string[] Games(string folder)
        {
            foreach (string name in new[] { "Alpha", "Beta", "Gamma" })
            {
                File.WriteAllBytes(Path.Combine(folder, name.ToLower() + ".ccn"), Ccn(name + " Game"));
            }
            return Directory.GetFiles(folder, "*.ccn");
        }

        public static string Title(string game)
        {
            string name = Path.GetFileNameWithoutExtension(game);
            return char.ToUpper(name[0]) + name.Substring(1) + " Game";
        }

        public static void Run(string file, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }
    }
}
