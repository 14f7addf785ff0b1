using System.ComponentModel;
using System.Windows.Forms;

namespace VitalizeLauncher
{
    partial class DownloadForm
    {
        private IContainer components = null;
        private ProgressBar progressBar1;
        private System.Net.WebClient webClient1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing)
            {
                webClient1.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            progressBar1 = new System.Windows.Forms.ProgressBar();
            webClient1 = new System.Net.WebClient();
            SuspendLayout();
            // 
            // progressBar1
            // 
            progressBar1.Location = new System.Drawing.Point(12, 12);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(360, 23);
            progressBar1.TabIndex = 0;
            // 
            // webClient1
            // 
            webClient1.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(webClient1_DownloadProgressChanged);
            webClient1.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webClient1_DownloadFileCompleted);
            // 
            // DownloadForm
            // 
            ClientSize = new System.Drawing.Size(384, 47);
            Controls.Add(progressBar1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DownloadForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "DownloadForm";
            Shown += new System.EventHandler(DownloadForm_Shown);
            ResumeLayout(false);

        }
    }
}
