/*
 * Drives MainForm through its public properties and, by reflection, its private fields and its
 * static ReadApplicationName. Ui.Games gives alpha, beta and gamma in one folder. Setting Url
 * loads a game, takes the title from the name in its header, and enables the previous and next
 * items by the game's place among the .ccn files of its folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace VitalizeLauncher.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void OpensGameThroughUrl()
        {
            string[] games = Ui.Games(Ui.TempFolder());
            using (var form = new MainForm())
            {
                form.Show();
                form.Width += 100;
                form.Url = games[1];

                Assert.Equal(Ui.Title(games[1]), form.Text);
                Assert.True(form.PreviousGameMenuItem.Enabled);
                Assert.True(form.NextGameMenuItem.Enabled);
                var browser = Ui.Field<WebBrowser>(form, "webBrowser1");
                // The page's getValue script reports the src the form gave the game, the file uri
                // of beta.ccn.
                Assert.Equal(new Uri(games[1]).ToString(), browser.Document.InvokeScript("getValue", new object[] { "src" }));
                // Without the plugin no size is reported, so the game area falls back to 640x480.
                Assert.True(Ui.Pump(() => form.GetWidth() == 640 && form.GetHeight() == 480));
                Assert.True(form.AllowResize);
            }
        }

        [Fact]
        public void MissingFileClearsUrlAndKeepsTitle()
        {
            string[] games = Ui.Games(Ui.TempFolder());
            using (var form = new MainForm())
            {
                form.Url = games[0];
                // A file that does not exist clears Url but keeps the title of the game before it.
                form.Url = games[0] + ".missing";

                Assert.Null(form.Url);
                Assert.Equal(Ui.Title(games[0]), form.Text);
            }
        }

        [Fact]
        public void NeighboursFollowTheFolder()
        {
            string folder = Ui.TempFolder();
            string[] games = Ui.Games(folder);
            // The .dat file is not among the .ccn neighbours, so both items turn off while its
            // header name still becomes the title.
            string other = Path.Combine(folder, "other.dat");
            File.WriteAllBytes(other, Ui.Ccn("Other"));
            using (var form = new MainForm())
            {
                form.Url = games[0];
                Assert.False(form.PreviousGameMenuItem.Enabled);
                Assert.True(form.NextGameMenuItem.Enabled);

                form.Url = games[2];
                Assert.True(form.PreviousGameMenuItem.Enabled);
                Assert.False(form.NextGameMenuItem.Enabled);

                form.Url = other;
                Assert.Equal("Other", form.Text);
                Assert.False(form.PreviousGameMenuItem.Enabled);
                Assert.False(form.NextGameMenuItem.Enabled);
            }
        }

        public static IEnumerable<object[]> Headers()
        {
            // Each row pairs a header with the name expected from it; PAMU magic gives null.
            yield return new object[] { Ui.Ccn("Game", "PAMU"), null };
            // PAPP at version 770 (0x0302) gives null, while 0x0300 in the next row gives the
            // name.
            yield return new object[] { Ui.Ccn("Game", "PAPP", 770), null };
            yield return new object[] { Ui.Ccn("Game", "PAPP", 0x0300), "Game" };
            // An unknown magic at version 512 still gives the name at offset 6.
            yield return new object[] { Ui.Ccn("Game", "XXXX", 512), "Game" };
            yield return new object[] { Marked(768), "Marked" };
            yield return new object[] { Marked(769), "Marked" };
            // Without the marker, and for other versions, the name is read at offset 80.
            yield return new object[] { AtOffset80(768), "Far" };
            yield return new object[] { AtOffset80(100), "Far" };
            // A non-ASCII name and these three names all give null.
            yield return new object[] { Ui.Ccn("Gam\u00e9"), null };
            yield return new object[] { Ui.Ccn("Noname"), null };
            yield return new object[] { Ui.Ccn("Application1"), null };
            yield return new object[] { Ui.Ccn(""), null };
        }

        [Theory]
        [MemberData(nameof(Headers))]
        public void ReadsApplicationName(byte[] header, string expected)
        {
            // The method is private and static, so it is found by reflection and called with a
            // null target on a stream over the header.
            MethodInfo read = typeof(MainForm).GetMethod("ReadApplicationName", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal(expected, read.Invoke(null, new object[] { new MemoryStream(header) }));
        }

        private static byte[] Marked(int version)
        {
            byte[] data = Ui.Ccn("", "XXXX", version);
            // The name at offset 6 stays empty; "Marked", a NUL and two 0x22 bytes go at offset
            // 40, and the rows using this expect "Marked".
            Encoding.ASCII.GetBytes("Marked\0\x22\x22").CopyTo(data, 40);
            return data;
        }

        private static byte[] AtOffset80(int version)
        {
            byte[] data = Ui.Ccn("Near", "XXXX", version);
            // "Near" sits at offset 6 and "Far" at 80, and the rows expect "Far".
            Encoding.ASCII.GetBytes("Far").CopyTo(data, 80);
            return data;
        }
    }
}
