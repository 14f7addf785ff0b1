/*
 * Runs a .ccn file inside an embedded WebBrowser page and controls it from the window's menu and
 * hotkeys. The constructor writes a small HTML page whose script functions openUrl, getValue and
 * setValue are later called through InvokeScript; once DocumentCompleted sets isLoaded, assigning
 * Url places the file in an embed element, applies .ini and query settings, sizes the window from
 * the embed's reported default size, and finds the neighbouring .ccn files for previous/next
 * navigation. When the form is shown, a DownloadUrl is fetched into a Games folder first. Registry
 * lookups decide whether the two registration commands are enabled, and a separate helper
 * executable does the registering.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Text;
using Microsoft.Win32;
using System.Media;

namespace VitalizeLauncher
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Read once in MainForm_Shown; when it is null or empty no download happens and the form
        /// waits for a file to be opened.
        /// </summary>
        public string DownloadUrl = null;
        
        #region url
        /// <summary>
        /// Played after each screenshot is saved; it is created once per form so each capture
        /// doesn't reload the sound resource.
        /// </summary>
        private readonly SoundPlayer _cameraSound = new System.Media.SoundPlayer(VitalizeLauncher.Properties.Resources.CameraSound);

        /// <summary>
        /// Full path of the .ccn file listed just before the current one in its folder, or null
        /// when there is none.
        /// </summary>
        private string _previousGame;
        private string PreviousUrl
        {
            get => _previousGame;
            set
            {
                _previousGame = value;
                // The Previous command is enabled only when the stored path is non-empty and still
                // exists on disk, so a file deleted after listing disables it.
                PreviousGameMenuItem.Enabled = !String.IsNullOrEmpty(_previousGame) && File.Exists(_previousGame);
            }
        }
        private string _nextGame;
        private string NextUrl
        {
            get => _nextGame;
            set
            {
                _nextGame = value;
                // Same rule as PreviousUrl: the Next command tracks whether the stored path names
                // an existing file.
                NextGameMenuItem.Enabled = !String.IsNullOrEmpty(_nextGame) && File.Exists(_nextGame);
            }
        }

        private string _url;
        /// <summary>
        /// -1 until SetWidth or SetHeight is called.
        /// </summary>
        private int _width = -1;
        private int _height = -1;

        /// <summary>
        /// Countdown for resizeTimer1_Tick, reset to 10 by SetDefaultSize.
        /// </summary>
        private int retries;
        
        public MainForm()
        {
            CheckForIllegalCrossThreadCalls = false;
            Icon = VitalizeLauncher.Properties.Resources.VitalizeIcon;
            // Must run before the menu items below are touched, because InitializeComponent
            // creates them.
            InitializeComponent();
            
            // Each register command stays enabled only while the registry doesn't already point at
            // this executable.
            registerFileMenuItem1.Enabled = !CheckFileAssociation();
            registerProtocolMenuItem1.Enabled = !CheckProtocolHandler();
            
            // Built now so the page's script functions exist by the time a Url is assigned;
            // GotoUrl waits for isLoaded before calling them.
            CreateWebPage();
        }
        
        public string Url
        {
            get => _url;
            set
            {
                // Converting through Uri throws UriFormatException for text that isn't an absolute
                // path or URI, before any state below changes.
                string url = "";
                if (!string.IsNullOrEmpty(value))
                {
                    url = new Uri(value).ToString();
                }
                
                // Set before LoadIni and SetDefaultSize so either can fix the size and clear it
                // again for this file.
                AllowResize = true;
                // Null, empty and missing paths all end here: _url becomes null and the title,
                // size and previous/next links keep their old values.
                if (!File.Exists(value))
                {
                    _url = null;
                    return;
                }
                string fileName = Path.GetFileNameWithoutExtension(value);
                using (FileStream stream = new FileStream(value, FileMode.Open, FileAccess.Read))
                {
                    // The window title falls back to the file name without extension whenever
                    // ReadApplicationName finds no usable name.
                    string name = ReadApplicationName(stream);
                    if (name != null)
                    {
                        fileName = name;
                    }
                }
                Text = fileName;

                // Settings from the .ini are applied for every file, before the file itself is
                // sent to the page.
                LoadIni();
                _url = url;
                // Before the page has loaded, webBrowser1_DocumentCompleted calls GotoUrl and
                // LoadQuery for the stored _url instead.
                if (isLoaded)
                {
                    GotoUrl();
                    LoadQuery();
                }
                
                SetDefaultSize();
                
                // Neighbours come from the .ccn files in the same folder, in the order
                // Directory.GetFiles returns them; e.g. with [A, B, C] and value B, Previous is A
                // and Next is C.
                string[] availableGames = Directory.GetFiles(Path.GetDirectoryName(value), "*.ccn");
                List<string> games = availableGames.ToList();
                // Compared case-insensitively against the full paths GetFiles returns; a value not
                // found in that listing clears both links.
                int index = games.FindIndex(g => string.Equals(g, value, StringComparison.OrdinalIgnoreCase));

                if (index == -1)
                {
                    PreviousUrl = null;
                    NextUrl = null;
                    return;
                }
                
                if (index > 0)
                {
                    PreviousUrl = games[index - 1];
                }
                else
                {
                    PreviousUrl = null;
                }

                if (index < games.Count - 1)
                {
                    NextUrl = games[index + 1];
                }
                else
                {
                    NextUrl = null;
                }
            }
        }

        /// <summary>
        /// Reads the first 256 bytes of the file and, depending on its four-character signature and
        /// a version number, picks the offset of a zero-terminated ASCII name, then reads that name
        /// byte by byte. Returns null for files it chooses not to name, for an empty or non-ASCII
        /// name, and for the two default names checked at the end; the caller then keeps the file
        /// name.
        /// </summary>
        private static string ReadApplicationName(Stream stream)
        {
            // Default offset, used when the version matches none of the branches below.
            int position = 80;
            
            byte[] data = new byte[256];
            // The stream is positioned again before the name is read, so this buffer is only used
            // to detect the format and search for the name.
            stream.Read(data, 0, data.Length);

            string magic = new string(data.Take(4).Select(b => (char) b).ToArray());
            // Little-endian 16-bit value from bytes 4 and 5; e.g. byte 4 = 0x02 and byte 5 = 0x03
            // give 0x0302 = 770.
            int version = (data[5] << 8) | data[4];
            
            if (magic == "PAMU") //All MMF versions <= 2.5 use PAMU as magic bytes
            {
                return null;
            }
            if (magic == "PAPP")
            {
                if (version == 770) //All Vitalize Applications use this version
                {
                    return null;
                }
                // For this signature, any version other than 770 reads the name starting at byte
                // 6.
                position = 6;
            }
            else
            {
                if (version >= 512 && version < 768)
                {
                    position = 6;
                }
                else if (version == 768 || version == 769) //MMF versions >= 4.0 use version 768 or 769
                {
                    //Find start of Application Name
                    for (int p = 0; p < 200; p++)
                    {
                        // Packs three consecutive bytes little-endian, so the match needs byte p =
                        // 0x00, p+1 = 0x22 and p+2 = 0x22; p stops at 199 so p+2 stays inside the
                        // 256-byte buffer.
                        int dword = (data[p]) | (data[p + 1] << 8) | (data[p + 2] << 16);
                        if (dword == 0x222200)
                        {
                            // Walks back from the match to the byte just after the previous zero
                            // byte and takes that as the start of the name.
                            while (data[p - 1] != 0)
                            {
                                p--;
                            }

                            position = p;
                            break;
                        }
                    }
                }
            }

            stream.Position = position;
            var builder = new System.Text.StringBuilder();
            int ch;
            // Reading stops at the first zero byte or at end of stream, so a name without a
            // terminator runs to the end of the file.
            while ((ch = stream.ReadByte()) != -1 && ch != 0)
            {
                // Any byte of 128 or above rejects the whole name rather than guessing its text
                // encoding.
                if (ch >= 128) return null;
                builder.Append((char)ch);
            }

            if (builder.Length == 0) return null;
            string name = builder.ToString();
            if (name == "Noname" || name == "Application1") return null;
            return name;
        }

        /// <summary>
        /// Calls the page's openUrl, which empties the container and inserts a new embed for the
        /// file; calling it again for the same Url restarts the application, which is what Reset
        /// relies on. Does nothing when Url is null or empty.
        /// </summary>
        private void GotoUrl()
        {
            if (string.IsNullOrEmpty(Url)) return;
            string url = new Uri(Url).ToString();
            webBrowser1.Document.InvokeScript("openUrl", new object[] { url });
        }
        
        #endregion
        
        #region control
        
        public int GetWidth()
        {
            // The panel fills the form below the menu, so its size is the area the embed actually
            // gets.
            return panel1.Width;
        }

        public int GetHeight()
        {
            return panel1.Height;
        }
 
        /// <summary>
        /// Grows or shrinks the form by the gap between the wanted and current panel width and
        /// moves it left by half that gap, keeping it centred; e.g. panel 640, width 800: diff 160,
        /// Left -= 80, Width += 160. This works because the docked panel changes by exactly as much
        /// as the form.
        /// </summary>
        public void SetWidth(int width)
        {
            _width = width;
            int diff = _width - GetWidth();
            Left -= diff / 2;
            Width += diff;
        }
 
        /// <summary>
        /// Same arithmetic as SetWidth on the vertical axis; e.g. panel 480, height 400: diff -80,
        /// Top += 40, Height -= 80.
        /// </summary>
        public void SetHeight(int height)
        {
            _height = height;
            int diff = _height - GetHeight();
            Top -= diff / 2;
            Height += diff;
        }
        
        #endregion

        #region page
        /// <summary>
        /// Replaces the browser's document with a generated page: a black, full-size container
        /// showing a loading message, plus three script functions. getValue and setValue read and
        /// write properties on the element with id vitalize, returning or doing nothing while none
        /// exists; openUrl creates that element as an embed with the file URL and fixed plugin
        /// attributes. The page text is also copied to textBox1 for the source view.
        /// </summary>
        public void CreateWebPage()
        {
            webBrowser1.Navigate("about:blank");
            // OpenNew followed by Write supplies the HTML directly, with no file or server behind
            // about:blank.
            webBrowser1.Document.OpenNew(false);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("  <style>");
            sb.AppendLine("    html, body {");
            sb.AppendLine("      margin: 0;");
            sb.AppendLine("      padding: 0;");
            sb.AppendLine("      height: 100%;");
            sb.AppendLine("      width: 100%;");
            sb.AppendLine("      background-color: black;");
            sb.AppendLine("    }");
            sb.AppendLine("    #vitalize, #vitalize-container {");
            sb.AppendLine("      position: absolute;");
            sb.AppendLine("      left: 0;");
            sb.AppendLine("      top: 0;");
            sb.AppendLine("      width: 100%;");
            sb.AppendLine("      height: 100%;");
            sb.AppendLine("    }");
            sb.AppendLine("    .loading {");
            sb.AppendLine("      color: white;");
            sb.AppendLine("      font-family: sans-serif;");
            sb.AppendLine("      padding: 10px;");
            sb.AppendLine("    }");
            sb.AppendLine("  </style>");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            sb.AppendLine("  <script type='text/javascript'>");
            sb.AppendLine("    function getValue(key) {");
            sb.AppendLine("      var el = document.getElementById('vitalize');");
            sb.AppendLine("      if (el == null) return null;");
            sb.AppendLine("      return el[key];");
            sb.AppendLine("    };");
            sb.AppendLine("    function setValue(key, value) {");
            sb.AppendLine("      var el = document.getElementById('vitalize');");
            sb.AppendLine("      if (el == null) return;");
            sb.AppendLine("      el[key] = value;");
            sb.AppendLine("    };");

            sb.AppendLine("    function openUrl(url) {");
            sb.AppendLine("      var el = document.createElement('embed');")  ;           
            sb.AppendLine("      el.setAttribute('id', 'vitalize');");
            sb.AppendLine("      el.setAttribute('src', url);");
            sb.AppendLine("      el.setAttribute('type', 'application/x-cnc');");
            sb.AppendLine("      el.setAttribute('checkversion', '4,0,254,0');");
            sb.AppendLine("      el.setAttribute('pluginspage', 'http://www.clickteam.com/vitalize4/download.html');");
            sb.AppendLine("      el.setAttribute('backcolor', '173,216,230');");
            sb.AppendLine("      el.setAttribute('taskpriority', '100');");
            sb.AppendLine("      var container = document.getElementById('vitalize-container');");
            // Clearing the container first means there is only ever one element with id vitalize
            // for getValue and setValue to find.
            sb.AppendLine("      container.innerHTML = '';");
            sb.AppendLine("      container.appendChild(el);");
            sb.AppendLine("    };");
            sb.AppendLine("  </script>");
            sb.AppendLine("  <div id='vitalize-container'>");
            sb.AppendLine("    <p class='loading'>Loading...</p>");
            sb.AppendLine("  </div>");
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            
            webBrowser1.Document.Write(sb.ToString());
            textBox1.Text = webBrowser1.DocumentText;
            webBrowser1.Refresh();
        }
        #endregion
        
        #region helpers
        private void DisableRegisterFileCommandItem()
        {
            registerFileMenuItem1.Enabled = false;
        }

        private void DisableRegisterProtocolCommandItem()
        {
            registerProtocolMenuItem1.Enabled = false;
        }

        /// <summary>
        /// True only when .ccn maps to a ProgID whose shell\open\command default value equals this
        /// executable's quoted path followed by "%1", compared case-insensitively; any missing key
        /// or value gives false.
        /// </summary>
        private bool CheckFileAssociation()
        {
            using (var ccn = Registry.ClassesRoot.OpenSubKey(".ccn"))
            {
                if (ccn == null) return false;
                var reg = ccn.GetValue("") as string;
                if (reg == null) return false;
                using (var open = Registry.ClassesRoot.OpenSubKey(reg + @"\shell\open\command"))
                {
                    if (open == null) return false;
                    var shell = open.GetValue("") as string;
                    string myExecutable = $"\"{Assembly.GetExecutingAssembly().Location}\" \"%1\"";
                    return string.Equals(shell, myExecutable, StringComparison.OrdinalIgnoreCase);
                }
            }
        }
        /// <summary>
        /// True only when the vitalize protocol key's open command is exactly this executable's
        /// quoted path followed by "%1", ignoring case.
        /// </summary>
        private bool CheckProtocolHandler()
        {
            using (var handler = Registry.ClassesRoot.OpenSubKey(@"vitalize\shell\open\command"))
            {
                if (handler == null) return false;
                var shell = handler.GetValue("") as string;
                string myExecutable = $"\"{Assembly.GetExecutingAssembly().Location}\" \"%1\"";
                return string.Equals(shell, myExecutable, StringComparison.OrdinalIgnoreCase);
            }
        }

        private void RegisterProtocolHandler()
        {
            // Nothing happens unless the user answers Yes.
            if (MessageBox.Show(this, "This will register a Protocol Handler (vitalize://).\r\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                bool successful = true;
                try
                {
                    // The helper must sit in the same folder as this executable; if it is missing,
                    // Start throws and the failure message is shown.
                    string helper = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "RegisterVitalizeLauncher.exe");
 
                    // ReSharper disable once UseObjectOrCollectionInitializer
                    using (Process register = new Process())
                    {
                        register.StartInfo = new ProcessStartInfo
                        {
                            UseShellExecute = true,
                            FileName = helper,
                            Arguments = $"-p \"{Assembly.GetExecutingAssembly().Location}\""
                        };
                        // On Windows major version 6 and above, the runas verb makes the shell ask
                        // for elevation; declining that prompt makes Start throw, which counts as
                        // failure.
                        if (Environment.OSVersion.Version.Major >= 6) // Windows Vista or higher
                        {
                            register.StartInfo.Verb = "runas";
                        }
                        register.Start();
                    }
                }
                catch
                {
                    successful = false;
                }
                finally
                {
                    // Success here means only that the helper process started without an
                    // exception; its exit code is not read, so the command is disabled as soon as
                    // the helper is launched.
                    if (successful)
                    {
                        MessageBox.Show(this, "Registration successful! :-)");
                        DisableRegisterProtocolCommandItem();
                    }
                    else
                    {
                        MessageBox.Show(this, "Registration failed. :-(");
                    }
                }
            }
        }
        
        /// <summary>
        /// Same flow as RegisterProtocolHandler, but passes -f with this executable's path and the
        /// fileicon.ico path beside it, and disables the file-association command afterwards.
        /// </summary>
        private void RegisterFileAssociation()
        {
            if (MessageBox.Show(this, "This will register this program as default for running .ccn files.\r\nDo you wish to continue?", "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                bool successful = true;
                try
                {
                    string helper = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "RegisterVitalizeLauncher.exe");

                    using (Process register = new Process { StartInfo = new ProcessStartInfo
                    {
                        UseShellExecute = true,
                        FileName = helper,
                        Arguments = $"-f \"{Assembly.GetExecutingAssembly().Location}\" \"{Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "fileicon.ico")}\""
                    } })
                    {
                        if (Environment.OSVersion.Version.Major >= 6) // Windows Vista or higher
                        {
                            register.StartInfo.Verb = "runas";
                        }
                        register.Start();
                    }
                }
                catch
                {
                    successful = false;
                }
                finally
                {
                    if (successful)
                    {
                        MessageBox.Show(this, "Registration successful! :-)");
                        DisableRegisterFileCommandItem();
                    }
                    else
                    {
                        MessageBox.Show(this, "Registration failed. :-(");
                    }
                }
            }
        }

        #region 'Allow Resize'

        /// <summary>
        /// Maps to the border style: Sizable when true, FixedSingle when false. A WIDTH or HEIGHT
        /// setting, or a default size read from the page, sets it to false.
        /// </summary>
        public bool AllowResize
        {
            get => FormBorderStyle == FormBorderStyle.Sizable;
            set => FormBorderStyle = value ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
        }
        
        #endregion
        
        #endregion
        
        #region settings
        /// <summary>
        /// Set from outside the form; LoadQuery parses it after each file is opened, so query
        /// values override the .ini and the page's defaults.
        /// </summary>
        public string Query { get; internal set; }
        public DownloadForm DownloadForm { get; internal set; }

        /// <summary>
        /// Splits the query on '?' and '&amp;', then each part on '=', unescaping key and value;
        /// e.g. "?title=My%20Game&amp;width=800" gives TITLE and WIDTH entries that UpdateSetting
        /// applies. A part with no '=' gets an empty value, text after a second '=' is dropped, and
        /// a key repeated in the query makes ToDictionary throw ArgumentException.
        /// </summary>
        public void LoadQuery()
        {
            if (string.IsNullOrEmpty(Query)) return;
            var values = Query
                .Split(new[] { '?', '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(q => q.Split('='))
                .ToDictionary(a => Uri.UnescapeDataString(a[0]), a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
            foreach (var kvp in values)
                UpdateSetting(kvp.Key, kvp.Value);
        }
        
        public void LoadIni()
        {
            string loc = Assembly.GetExecutingAssembly().Location;
            // The .ini has the executable's name with its extension swapped; e.g.
            // C:\App\VitalizeLauncher.exe reads C:\App\VitalizeLauncher.ini.
            string ini = $"{loc.Substring(0, loc.Length - Path.GetExtension(loc).Length)}.ini";

            if (!File.Exists(ini))
                return;

            // Only reached when the .ini exists; its WIDTH or HEIGHT lines can then set this back
            // to false.
            AllowResize = true;
            using (StreamReader read = File.OpenText(ini))
            {
                string line;
                while ((line = read.ReadLine()) != null)
                {
                    line = line.Trim();

                    // Blank lines and lines starting with ';' are skipped.
                    if (line.Length == 0 || line[0] == ';')
                        continue;
                    
                    // settings
                    string[] parts = line.Split('=');
                    // Lines with no '=' or with more than one are ignored; the key is trimmed and
                    // upper-cased, the value keeps any spaces after the '='.
                    if (parts.Length != 2) continue;
                    string k = parts[0].Trim().ToUpper();
                    string v = parts[1];
                    UpdateSetting(k, v);
                }
            }
        }
        
        /// <summary>
        /// Handles TITLE, WIDTH, HEIGHT, HIDE_MENU and MAXIMIZED on the form, matching them
        /// case-insensitively. Any other key is passed with its value to the page's setValue, which
        /// sets that property on the embed (or does nothing if no embed exists yet). Numbers and
        /// booleans that fail to parse are silently ignored.
        /// </summary>
        private void UpdateSetting(string key, string value)
        {
           switch (key.ToUpperInvariant())
            {
                case "TITLE":
                    // title
                    Text = Uri.UnescapeDataString(value);
                    break;
                case "WIDTH":
                    // width
                    if (int.TryParse(value, out int width))
                    {
                        SetWidth(width);
                        // A fixed dimension turns off user resizing, which also stops
                        // SetDefaultSize from replacing it with the page's default size.
                        AllowResize = false;
                    }
                    break;
                case "HEIGHT":
                    // height
                    if (int.TryParse(value, out int height))
                    {
                        SetHeight(height);
                        AllowResize = false;
                    }
                    break;
                case "HIDE_MENU":
                    // hide menu
                    if (bool.TryParse(value, out bool hideMenu) && hideMenu)
                    {
                        // Toggles rather than hides, so applying this setting while the menu is
                        // already hidden shows it again.
                        ToggleMenu();
                    }
                    break;
                case "MAXIMIZED":
                    // maximized
                    if (bool.TryParse(value, out bool maximized) && maximized)
                    {
                        WindowState = FormWindowState.Maximized;
                    }
                    break;
                default:
                    // pass setting
                    webBrowser1.Document.InvokeScript("setValue", new object[] { key, value });
                    break;
            }
        }
        #endregion

        #region 'GUI handlers'
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
           // Cancelling the dialog assigns null, which the Url setter turns into a null _url
           // without reloading the page.
           Url = OpenFile();    
        }

        public string OpenFile()
        {
            string ret = null;
            // CheckFileExists makes the dialog itself reject names that don't exist; returns null
            // on cancel.
            using (OpenFileDialog d = new OpenFileDialog { CheckFileExists = true, Filter = @"Vitalize! Class (*.ccn)|*.ccn" })
                if (d.ShowDialog(this) == DialogResult.OK)
                {
                    ret = d.FileName;
                }

            return ret;
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExitProgram();
        }
        
        public void ExitProgram()
        {
            Application.Exit();
        }

        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Reset();
        }
        
        private void hideMenuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleMenu();
        }

        private void takeScreenshotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TakeScreenShot();
        }
        #endregion
        
        #region safecalls
        
        public void Reset()
        {
            GotoUrl();
        }
        
        private delegate void SafeCallDelegate();
        
        /// <summary>
        /// Each *Safe method re-invokes itself on the thread that created the control when called
        /// from another thread, so the menu, browser and form are only touched from the UI thread.
        /// </summary>
        private void ToggleMenuSafe()
        {
            if (menuStrip1.InvokeRequired)
            {
                SafeCallDelegate d = ToggleMenuSafe;
                menuStrip1.Invoke(d);
            }
            else
            {
                ToggleMenu();
            }
        }
        
        private void NextGameSafe()
        {
            if (webBrowser1.InvokeRequired)
            {
                SafeCallDelegate d = NextGameSafe;
                webBrowser1.Invoke(d);
            }
            else
            {
                NextGame();
            }
        }
        
        private void PreviousGameSafe()
        {
            if (webBrowser1.InvokeRequired)
            {
                SafeCallDelegate d = PreviousGameSafe;
                webBrowser1.Invoke(d);
            }
            else
            {
                PreviousGame();
            }
        }
        
        private void ResetSafe()
        {
            if (menuStrip1.InvokeRequired)
            {
                SafeCallDelegate d = ResetSafe;
                menuStrip1.Invoke(d);
            }
            else
            {
                Reset();
            }
        }

        private void TakeScreenShotSafe()
        {
            if (webBrowser1.InvokeRequired)
            {
                SafeCallDelegate d = TakeScreenShotSafe;
                webBrowser1.Invoke(d);
            }
            else
            {
                TakeScreenShot();
            }
        }
        #endregion

        #region menu
        /// <summary>
        /// In the Normal window state, the form height changes by the menu's height so the panel,
        /// and the application in it, keeps its size; e.g. a 24-pixel menu makes hiding shrink the
        /// form by 24 and showing grow it by 24. Maximized or minimized windows only change
        /// visibility.
        /// </summary>
        private void ToggleMenu()
        {
            if (WindowState == FormWindowState.Normal)
            {
                // fix size
                Height += (menuStrip1.Visible ? -1 : 1) * menuStrip1.Height;
            }

            menuStrip1.Visible = !menuStrip1.Visible;
        }

        #endregion
        
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool PrintWindow(IntPtr hwnd, IntPtr hDC, uint nFlags);

        /// <summary>
        /// Layout matches the Win32 RECT filled by GetWindowRect: screen coordinates of the four
        /// edges.
        /// </summary>
        internal struct RECT
        {
             public int Left, Top, Right, Bottom;
 
             public int Width
             {
                 get
                 {
                     // Width and Height clamp to 0 when the edges are reversed, rather than going
                     // negative.
                     if (Right <= Left)
                         return 0;
                     return Right - Left;
                 }
             }
 
             public int Height
             {
                 get
                 {
                     if (Bottom <= Top)
                         return 0;
                     return Bottom - Top;
                 }
             }
 
             public int Area
             {
                 get { return Width * Height; }
             }
        }

        /// <summary>
        /// Captures the browser control with PrintWindow into a bitmap of its screen size and saves
        /// it as a PNG beside the open file. The newest capture always takes the unnumbered name,
        /// e.g. Foo.png for Foo.ccn; an existing Foo.png is first moved to the first free numbered
        /// name, starting at "Foo 002.png".
        /// </summary>
        public void TakeScreenShot()
        {
            if (Url == null) return; 

            IntPtr handle = webBrowser1.Handle;

            RECT rect;
            // If the window rectangle can't be read, nothing is captured.
            if (!GetWindowRect(handle, out rect)) return;
            using(var bitmap = new Bitmap(rect.Width, rect.Height))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                bool success = PrintWindow(handle, graphics.GetHdc(), 0);
                
                // The device context must be released before the bitmap is saved or the Graphics
                // object is used again.
                graphics.ReleaseHdc();
 
                if (!success)  return;
                
                // Braces in the folder or file name are doubled so String.Format treats them as
                // text and only {0} is replaced; the Url is a file URI, so LocalPath turns it back
                // into a folder path.
                string savePath = Path.Combine(Path.GetDirectoryName(new Uri(Url).LocalPath), Path.GetFileNameWithoutExtension(Url)).Replace("{", "{{").Replace("}", "}}") + "{0}.png";
                int start = 2;
                string result;
                string alt = String.Format(savePath, "");
                // Counts up from 2, formatted to three digits, until a numbered name is free; e.g.
                // with "Foo 002.png" taken this settles on "Foo 003.png".
                while(File.Exists(result = String.Format(savePath, start == 1 ? "" : String.Format(" {0:000}", start))))
                {
                    start++;
                }

                if (File.Exists(alt))
                {
                    File.Move(alt, result);
                }
                
                bitmap.Save(alt, ImageFormat.Png);
                _cameraSound.Play();
            }
        }

        #region hotkeys

        /// <summary>
        /// Hotkeys are registered each time the window becomes active and all removed in
        /// MainForm_Deactivate, so they act only while this window is in front. The callbacks go
        /// through the *Safe methods so the controls are changed on the UI thread.
        /// </summary>
        private void MainForm_Activated(object sender, EventArgs e)
        {
            // F2 - Reset
            HotKeyManager.RegisterHotKey(Keys.F2, KeyModifiers.None, (o, a) => { ResetSafe(); });
            // F4 - Previous Game
            HotKeyManager.RegisterHotKey(Keys.F4, KeyModifiers.None, (o, a) => { PreviousGameSafe(); });
            // F6 - Next Game
            HotKeyManager.RegisterHotKey(Keys.F6, KeyModifiers.None, (o, a) => { NextGameSafe(); });
            // F8 - Hide menu
            HotKeyManager.RegisterHotKey(Keys.F8, KeyModifiers.None, (o, a) => { ToggleMenuSafe(); });
            // F10 - Take screenshot
            HotKeyManager.RegisterHotKey(Keys.F10, KeyModifiers.None, (o, a) => { TakeScreenShotSafe(); });
            // Ctrl-Q - Exit
            HotKeyManager.RegisterHotKey(Keys.Q, KeyModifiers.Control, (o, a) => { Application.Exit(); });
        }
        
        private void MainForm_Deactivate(object sender, EventArgs e)
        {
            HotKeyManager.UnregisterAll();
        }

        #endregion

        #region navigation

        /// <summary>
        /// With NextUrl null, this assignment goes through the Url setter's missing-file path and
        /// changes nothing but _url.
        /// </summary>
        private void NextGame()
        {
            Url = NextUrl;
        }

        private void PreviousGame()
        {
            Url = PreviousUrl;
        }
        
        #endregion

        #region commands

        private void PreviousGameMenuItem_Click(object sender, EventArgs e)
        {
            PreviousGame();
        }

        private void NextGameMenuItem_Click(object sender, EventArgs e)
        {
            NextGame();
        }

        private void registerFileMenuItem1_Click(object sender, EventArgs e)
        {
            RegisterFileAssociation();
        }

        private void registerProtocolMenuItem1_Click(object sender, EventArgs e)
        {
            RegisterProtocolHandler();
        }

        #endregion

        private void MainForm_Shown(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(DownloadUrl))
                return;
            string folder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Games");
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            string fileName = Path.GetFileName(DownloadUrl);
            if (!string.Equals(Path.GetExtension(fileName), ".ccn", StringComparison.OrdinalIgnoreCase))
            {
                fileName = Path.GetFileNameWithoutExtension(fileName) + ".ccn";
            }

            // Unescaping can introduce path separators (e.g. %2F), so the name is trimmed to its
            // last segment again before being combined with the folder.
            fileName = Path.GetFileName(Uri.UnescapeDataString(fileName));
            string fullPath = Path.Combine(folder, fileName);
            bool gameExists = File.Exists(fullPath);
            if (gameExists)
            {
                long length = -1;
                // An existing copy is reused when the reported length is unknown (-1), including
                // when the server can't be reached or answers with an error, or equals the local
                // file's length; otherwise it is downloaded again.
                try
                {
                    // A full GET is issued just to read the Content-Length; the body is not read.
                    using (HttpWebResponse response = (HttpWebResponse) WebRequest.Create(DownloadUrl).GetResponse())
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            length = response.ContentLength;
                        }
                    }
                }
                catch (WebException)
                {
                }
                FileInfo fi = new FileInfo(fullPath);
                if (length == -1 || length == fi.Length)
                {
                    Url = fullPath;
                    return;
                }
            }
            
            DownloadForm = new DownloadForm(DownloadUrl, fullPath, "Downloading Vitalize! Application");
            // Runs when the download window closes for any reason; the file is opened only if it
            // exists by then.
            DownloadForm.FormClosed += (fSender, fE) => {
                Url = File.Exists(fullPath) ? fullPath : null;
            };
            DownloadForm.Show();
        }

        private void eltenixMenuItem1_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://eltenix.org");
        }
        
        /// <summary>
        /// Set once, by webBrowser1_DocumentCompleted; until then Url assignments only store _url.
        /// </summary>
        bool isLoaded;
        private void button1_Click(object sender, EventArgs e)
        {
            textBox1.Visible = !textBox1.Visible;
        }

        /// <summary>
        /// Starts polling the page for its default size, but only when no fixed WIDTH or HEIGHT
        /// turned off resizing. With the timer's default 100 ms interval the 10 retries give
        /// roughly a second before the fallback.
        /// </summary>
        private void SetDefaultSize()
        {
            if (!AllowResize) return;
            resizeTimer1.Enabled = true;
            retries = 10;
        }

        private void resizeTimer1_Tick(object sender, EventArgs e)
        {
            if (isLoaded)
            {
                // Reads defaultWidth and defaultHeight from the embed through getValue; a null
                // result, non-numeric text or a negative number makes the check fail and the next
                // tick try again.
                if (int.TryParse(webBrowser1.Document.InvokeScript("getValue", new object[]{"defaultWidth"}) ?.ToString(), out int width) && width >= 0 &&
                    int.TryParse(webBrowser1.Document.InvokeScript("getValue", new object[]{"defaultHeight"})?.ToString(), out int height) && height >= 0)
                {
                    resizeTimer1.Enabled = false;
                    SetWidth(width);
                    SetHeight(height);
                    AllowResize = false;
                    return;
                }
            }
            
            // Post-decrement means the fallback runs on the tick that sees 0: starting at 10, the
            // eleventh failed tick sets 640 x 480 and leaves the window resizable.
            if (retries-- == 0)
            {
                resizeTimer1.Enabled = false;
                SetWidth(640);
                SetHeight(480);
                AllowResize = true;
            }
        }

        private void debugMenuItem_Click(object sender, EventArgs e)
        {
            // Shows or hides the text box holding the page source copied in CreateWebPage.
            textBox1.Visible = !textBox1.Visible;
        }
        
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The browser stays hidden until the generated page has finished loading, so the
            // panel's background shows until then.
            webBrowser1.Visible = true;
            isLoaded = true;
            GotoUrl();
            LoadQuery(); // Load query after vitalize has loaded because file will override query.
        }
    }
}
