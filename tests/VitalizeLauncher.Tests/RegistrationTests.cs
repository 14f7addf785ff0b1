/*
 * Runs the registration helper under mono with both switches, then expects MainForm's two register
 * items disabled, showing its checks see what the helper wrote. It then points the .ccn class's
 * open command at another program and expects the file item enabled again. The finally block
 * removes the keys whatever happened.
 */
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace VitalizeLauncher.Tests
{
    public class RegistrationTests
    {
        [Fact]
        public void HelperWritesWhatTheChecksRead()
        {
            string launcher = typeof(MainForm).Assembly.Location;
            string helper = Path.Combine(Path.GetDirectoryName(launcher), "RegisterVitalizeLauncher.exe");
            try
            {
                Ui.Run("mono", $"\"{helper}\" -p \"{launcher}\"");
                Ui.Run("mono", $"\"{helper}\" -f \"{launcher}\" \"{Path.Combine(Path.GetDirectoryName(launcher), "fileicon.ico")}\"");
                using (var form = new MainForm())
                {
                    Assert.False(Ui.Field<ToolStripMenuItem>(form, "registerProtocolMenuItem1").Enabled);
                    Assert.False(Ui.Field<ToolStripMenuItem>(form, "registerFileMenuItem1").Enabled);
                }

                // A .ccn class that opens another program leaves the file association to register.
                string fileClass = (string) Registry.ClassesRoot.OpenSubKey(".ccn").GetValue("");
                using (RegistryKey command = Registry.ClassesRoot.CreateSubKey(fileClass + @"\shell\open\command"))
                {
                    command.SetValue("", "\"/usr/bin/other\" \"%1\"");
                }
                using (var form = new MainForm())
                {
                    Assert.True(Ui.Field<ToolStripMenuItem>(form, "registerFileMenuItem1").Enabled);
                }
            }
            finally
            {
                // The .ccn key may be absent if the helper failed, hence the null checks; false
                // keeps a missing tree from throwing.
                string fileClass = (string) Registry.ClassesRoot.OpenSubKey(".ccn")?.GetValue("");
                Registry.ClassesRoot.DeleteSubKeyTree("vitalize", false);
                Registry.ClassesRoot.DeleteSubKeyTree(".ccn", false);
                if (fileClass != null) Registry.ClassesRoot.DeleteSubKeyTree(fileClass, false);
            }
        }
    }
}
