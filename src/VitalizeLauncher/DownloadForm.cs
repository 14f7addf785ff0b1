using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace VitalizeLauncher
{
    public partial class DownloadForm : Form
    {
        private readonly string _url;
        private readonly string _path;

        public DownloadForm(string url, string path, string title)
        {
            _url = url;
            _path = path;
            InitializeComponent();
            Text = title;
        }

        /// <summary>
        /// Starts the download once the window is shown, so the progress bar is visible while it runs.
        /// </summary>
        private void DownloadForm_Shown(object sender, EventArgs e)
        {
            webClient1.DownloadFileAsync(new Uri(_url), _path);
        }

        private void webClient1_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
        }

        /// <summary>
        /// A failed or cancelled download leaves no file behind, so the caller can tell it failed.
        /// </summary>
        private void webClient1_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if ((e.Error != null || e.Cancelled) && File.Exists(_path))
            {
                File.Delete(_path);
            }
            Close();
        }
    }
}
