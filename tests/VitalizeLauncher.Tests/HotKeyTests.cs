using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace VitalizeLauncher.Tests
{
    public class HotKeyTests
    {
        /// <summary>
        /// Keys typed on the X server reach the filter that MainForm registers when it is activated.
        /// </summary>
        [Fact]
        public void KeysActOnlyWithTheirModifiers()
        {
            string[] games = Ui.Games(Ui.TempFolder());
            using (var form = new MainForm())
            {
                form.Show();
                form.Url = games[1];
                // Xvfb runs no window manager to activate the window, so the test raises Activated.
                typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
                Ui.Run("xdotool", $"windowfocus --sync {form.Handle}");

                Type("F6");
                Assert.True(Ui.Pump(() => form.Text == Ui.Title(games[2])));

                int height = form.Height;
                int menuHeight = Ui.Field<MenuStrip>(form, "menuStrip1").Height;
                Type("ctrl+F8");
                Ui.Pump(() => form.Height != height, 500);
                Assert.Equal(height, form.Height);

                Type("F8");
                Assert.True(Ui.Pump(() => form.Height == height - menuHeight));
                HotKeyManager.UnregisterAll();
            }
        }

        private static void Type(string keys)
        {
            Ui.Run("xdotool", "key " + keys);
        }
    }
}
