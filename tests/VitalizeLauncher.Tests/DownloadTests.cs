/*
 * Runs a small HTTP server on a loopback port in a background thread and checks three download
 * paths. A vitalize: link passed to a launcher process lands in the Games folder beside the
 * launcher with its query sent on. A 404 answer falls back to a copy already in that folder. A
 * failed DownloadForm download leaves no file. _requested keeps the target of the latest request
 * so the assertions can see what was asked for.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace VitalizeLauncher.Tests
{
    public class DownloadTests : IDisposable
    {
        private readonly byte[] _game = Ui.Ccn("Space");
        /// <summary>
        /// Port 0 lets the system pick a free port, which the constructor reads back.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly int _port;
        private string _requested;

        /// <summary>
        /// Serves the game at /dir/space.ccn on this machine over plain HTTP and answers 404 for
        /// anything else.
        /// </summary>
        public DownloadTests()
        {
            _listener.Start();
            _port = ((IPEndPoint) _listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                // Stopping the listener in Dispose makes the accept throw, which ends this thread.
                try { client = _listener.AcceptTcpClient(); } catch (SocketException) { return; }
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    // The request line "GET /dir/space.ccn?WIDTH=800 HTTP/1.1" splits to the
                    // second token "/dir/space.ccn?WIDTH=800"; an empty line or one with no space
                    // gives "".
                    _requested = (new StreamReader(stream).ReadLine() ?? "").Split(' ').Skip(1).FirstOrDefault() ?? "";
                    // The query is ignored for matching, so "/dir/space.ccn?WIDTH=800" is still
                    // found.
                    bool found = _requested.Split('?')[0] == "/dir/space.ccn";
                    // Content-Length together with Connection: close tells the client where the
                    // body ends.
                    byte[] header = Encoding.ASCII.GetBytes((found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
                        $"\r\nContent-Length: {(found ? _game.Length : 0)}\r\nConnection: close\r\n\r\n");
                    stream.Write(header, 0, header.Length);
                    if (found) stream.Write(_game, 0, _game.Length);
                }
            }
        }

        [Fact]
        public void LinkDownloadsIntoGames()
        {
            string launcher = typeof(MainForm).Assembly.Location;
            string copy = Path.Combine(Path.GetDirectoryName(launcher), "Games", "space.ccn");
            // A copy left from an earlier run would let the wait below pass at once.
            File.Delete(copy);
            // The upper-case scheme checks that the launcher's prefix test ignores case before it
            // swaps in http.
            using (Process process = Process.Start(new ProcessStartInfo("mono", $"\"{launcher}\" \"VITALIZE://127.0.0.1:{_port}/dir/space.ccn?WIDTH=800\"") { UseShellExecute = false }))
            {
                try
                {
                    // The file can exist before it is fully written, so the wait also compares its
                    // length.
                    Assert.True(Ui.Pump(() => File.Exists(copy) && new FileInfo(copy).Length == _game.Length, 30000));
                    Assert.Equal("/dir/space.ccn?WIDTH=800", _requested);
                    Assert.Equal(_game, File.ReadAllBytes(copy));
                }
                finally
                {
                    // The launcher keeps its window open, so the process is killed whatever the
                    // assertions found.
                    process.Kill();
                }
            }
        }

        [Fact]
        public void ErrorAnswerOpensExistingCopy()
        {
            string copy = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Games", "gone.ccn");
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllBytes(copy, _game);
            // The server answers 404 for gone.ccn, so the form must open the copy written above.
            using (var form = new MainForm { DownloadUrl = $"http://127.0.0.1:{_port}/dir/gone.ccn" })
            {
                form.Show();
                Assert.Equal(new Uri(copy).ToString(), form.Url);
                Assert.Equal("Space", form.Text);
            }
        }

        [Fact]
        public void FailedDownloadLeavesNoFile()
        {
            string path = Path.Combine(Ui.TempFolder(), "missing.ccn");
            bool closed = false;
            using (var form = new DownloadForm($"http://127.0.0.1:{_port}/dir/missing.ccn", path, "Downloading"))
            {
                form.FormClosed += (sender, e) => closed = true;
                form.Show();
                // The completion handler closes the form only while this thread's messages are
                // pumped.
                Assert.True(Ui.Pump(() => closed));
            }
            Assert.False(File.Exists(path));
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
