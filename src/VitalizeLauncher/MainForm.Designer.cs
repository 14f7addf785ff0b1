using System.ComponentModel;
using System.Windows.Forms;

namespace VitalizeLauncher
{
    partial class MainForm
    {
        private IContainer components = null;
        private MenuStrip menuStrip1;
        public ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem quitToolStripMenuItem;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripMenuItem takeScreenshotToolStripMenuItem;
        public ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem hideMenuToolStripMenuItem;
        private Panel panel1;
        public ToolStripSeparator toolStripSeparator3;
        public ToolStripMenuItem PreviousGameMenuItem;
        public ToolStripMenuItem NextGameMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem registerProtocolMenuItem1;
        private ToolStripMenuItem eltenixMenuItem1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem registerFileMenuItem1;
        private ToolStripSeparator toolStripSeparator5;
        private WebBrowser webBrowser1;
        private TextBox textBox1;
        private System.Windows.Forms.Timer resizeTimer1;
        private ToolStripMenuItem debugMenuItem;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            PreviousGameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            NextGameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            hideMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            takeScreenshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            registerProtocolMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            registerFileMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            debugMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            eltenixMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            quitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            panel1 = new System.Windows.Forms.Panel();
            textBox1 = new System.Windows.Forms.TextBox();
            webBrowser1 = new System.Windows.Forms.WebBrowser();
            resizeTimer1 = new Timer(components);
            menuStrip1.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem });
            menuStrip1.Location = new System.Drawing.Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new System.Drawing.Size(640, 24);
            menuStrip1.TabIndex = 1;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            openToolStripMenuItem,
            toolStripSeparator3,
            resetToolStripMenuItem,
            PreviousGameMenuItem,
            NextGameMenuItem,
            toolStripSeparator2,
            hideMenuToolStripMenuItem,
            takeScreenshotToolStripMenuItem,
            toolStripSeparator5,
            registerProtocolMenuItem1,
            registerFileMenuItem1,
            toolStripSeparator1,
            debugMenuItem,
            eltenixMenuItem1,
            toolStripSeparator4,
            quitToolStripMenuItem});
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new System.Drawing.Size(80, 20);
            fileToolStripMenuItem.Text = "&Application";
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.ShortcutKeyDisplayString = "";
            openToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            openToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            openToolStripMenuItem.Text = "&Open";
            openToolStripMenuItem.Click += new System.EventHandler(openToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(194, 6);
            // 
            // resetToolStripMenuItem
            // 
            resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            resetToolStripMenuItem.ShortcutKeyDisplayString = "F2";
            resetToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            resetToolStripMenuItem.Text = "&New";
            resetToolStripMenuItem.Click += new System.EventHandler(resetToolStripMenuItem_Click);
            // 
            // PreviousGameMenuItem
            // 
            PreviousGameMenuItem.Name = "PreviousGameMenuItem";
            PreviousGameMenuItem.ShortcutKeyDisplayString = "F4";
            PreviousGameMenuItem.Size = new System.Drawing.Size(197, 22);
            PreviousGameMenuItem.Text = "Previous";
            PreviousGameMenuItem.Click += new System.EventHandler(PreviousGameMenuItem_Click);
            // 
            // NextGameMenuItem
            // 
            NextGameMenuItem.Name = "NextGameMenuItem";
            NextGameMenuItem.ShortcutKeyDisplayString = "F6";
            NextGameMenuItem.Size = new System.Drawing.Size(197, 22);
            NextGameMenuItem.Text = "Next";
            NextGameMenuItem.Click += new System.EventHandler(NextGameMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(194, 6);
            // 
            // hideMenuToolStripMenuItem
            // 
            hideMenuToolStripMenuItem.Name = "hideMenuToolStripMenuItem";
            hideMenuToolStripMenuItem.ShortcutKeyDisplayString = "F8";
            hideMenuToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            hideMenuToolStripMenuItem.Text = "&Hide menu";
            hideMenuToolStripMenuItem.Click += new System.EventHandler(hideMenuToolStripMenuItem_Click);
            // 
            // takeScreenshotToolStripMenuItem
            // 
            takeScreenshotToolStripMenuItem.Name = "takeScreenshotToolStripMenuItem";
            takeScreenshotToolStripMenuItem.ShortcutKeyDisplayString = "F10";
            takeScreenshotToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            takeScreenshotToolStripMenuItem.Text = "&Screenshot";
            takeScreenshotToolStripMenuItem.Click += new System.EventHandler(takeScreenshotToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(194, 6);
            // 
            // registerProtocolMenuItem1
            // 
            registerProtocolMenuItem1.Name = "registerProtocolMenuItem1";
            registerProtocolMenuItem1.Size = new System.Drawing.Size(197, 22);
            registerProtocolMenuItem1.Text = "Register protocol";
            registerProtocolMenuItem1.Click += new System.EventHandler(registerProtocolMenuItem1_Click);
            // 
            // registerFileMenuItem1
            // 
            registerFileMenuItem1.Name = "registerFileMenuItem1";
            registerFileMenuItem1.Size = new System.Drawing.Size(197, 22);
            registerFileMenuItem1.Text = "Register file association";
            registerFileMenuItem1.Click += new System.EventHandler(registerFileMenuItem1_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(194, 6);
            // 
            // debugMenuItem
            // 
            debugMenuItem.Name = "debugMenuItem";
            debugMenuItem.Size = new System.Drawing.Size(197, 22);
            debugMenuItem.Text = "View/hide source";
            debugMenuItem.Visible = false;
            debugMenuItem.Click += new System.EventHandler(debugMenuItem_Click);
            // 
            // eltenixMenuItem1
            // 
            eltenixMenuItem1.Image = VitalizeLauncher.Properties.Resources.EltenixIcon;
            eltenixMenuItem1.Name = "eltenixMenuItem1";
            eltenixMenuItem1.Size = new System.Drawing.Size(197, 22);
            eltenixMenuItem1.Text = "More at Eltenix...";
            eltenixMenuItem1.Click += new System.EventHandler(eltenixMenuItem1_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new System.Drawing.Size(194, 6);
            // 
            // quitToolStripMenuItem
            // 
            quitToolStripMenuItem.Name = "quitToolStripMenuItem";
            quitToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Q";
            quitToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            quitToolStripMenuItem.Text = "&Quit";
            quitToolStripMenuItem.Click += new System.EventHandler(quitToolStripMenuItem_Click);
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.LightBlue;
            panel1.BackgroundImage = global::VitalizeLauncher.Properties.Resources.Eltenix_Shadow_Logo;
            panel1.BackgroundImageLayout = ImageLayout.Center;
            panel1.Controls.Add(textBox1);
            panel1.Controls.Add(webBrowser1);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 24);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(640, 480);
            panel1.TabIndex = 2;
            // 
            // textBox1
            // 
            textBox1.Dock = DockStyle.Bottom;
            textBox1.Location = new System.Drawing.Point(0, 227);
            textBox1.Multiline = true;
            textBox1.Name = "textBox1";
            textBox1.Size = new System.Drawing.Size(640, 253);
            textBox1.TabIndex = 2;
            textBox1.Visible = false;
            // 
            // webBrowser1
            // 
            webBrowser1.AllowWebBrowserDrop = false;
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.IsWebBrowserContextMenuEnabled = false;
            webBrowser1.Location = new System.Drawing.Point(0, 0);
            webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser1.Name = "webBrowser1";
            webBrowser1.ScrollBarsEnabled = false;
            webBrowser1.Size = new System.Drawing.Size(640, 480);
            webBrowser1.TabIndex = 0;
            webBrowser1.Visible = false;
            webBrowser1.WebBrowserShortcutsEnabled = false;
            webBrowser1.DocumentCompleted += webBrowser1_DocumentCompleted;
            // 
            // resizeTimer1
            // 
            resizeTimer1.Tick += resizeTimer1_Tick;
            // 
            // MainForm
            // 
            ClientSize = new System.Drawing.Size(640, 504);
            Controls.Add(panel1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Vitalize! Launcher";
            Activated += new System.EventHandler(MainForm_Activated);
            Deactivate += new System.EventHandler(MainForm_Deactivate);
            Shown += new System.EventHandler(MainForm_Shown);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
