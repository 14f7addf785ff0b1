/*
 * Checks TakeScreenShot: with no game it saves nothing, and with a game it saves the browser
 * control's image as a png beside the game, named after it, with later shots numbered " 002", "
 * 003".
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace VitalizeLauncher.Tests
{
    public class ScreenshotTests
    {
        [Fact]
        public void ShotsAreSavedBesideTheGameAndNumbered()
        {
            string folder = Ui.TempFolder();
            string game = Path.Combine(folder, "space.ccn");
            File.WriteAllBytes(game, Ui.Ccn("Space"));
            using (var form = new MainForm())
            {
                form.Show();
                form.TakeScreenShot();
                // No game is loaded yet, so no picture is written.
                Assert.Empty(Directory.GetFiles(folder, "*.png"));

                form.Url = game;
                var browser = Ui.Field<WebBrowser>(form, "webBrowser1");
                // Pumps for 300 ms so the page can load and paint before the shot.
                Ui.Pump(() => false, 300);
                form.TakeScreenShot();
                using (var shot = new Bitmap(Path.Combine(folder, "space.png")))
                {
                    Assert.Equal(browser.Size, shot.Size);
                    // The control shows its parent's colour, opaque.
                    Assert.Equal(Color.LightBlue.ToArgb(), shot.GetPixel(shot.Width / 2, shot.Height / 2).ToArgb());
                }

                form.TakeScreenShot();
                form.TakeScreenShot();
                // The first name is reused only for the first shot; the next two take the numbers
                // 002 and 003.
                Assert.True(File.Exists(Path.Combine(folder, "space.png")));
                Assert.True(File.Exists(Path.Combine(folder, "space 002.png")));
                Assert.True(File.Exists(Path.Combine(folder, "space 003.png")));
            }
        }
    }
}
