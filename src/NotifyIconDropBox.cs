using System;
using System.Windows.Forms;

namespace evveTix {
    /// <summary>
    /// Small box in the bottom-right corner that stands in for the hidden main window: dropped
    /// files go to the main window's queue and are uploaded at once.
    /// </summary>
    public class NotifyIconDropBox : Form {
        private evveTix _evvetix;
        private Label dropped_files;

        /// <summary>
        /// A 100x80 tool window without a close box or a taskbar entry, kept above the other windows;
        /// the tray menu shows and hides it.
        /// </summary>
        public NotifyIconDropBox(evveTix evvetix) {
            _evvetix = evvetix;
            // The label fills the box, so it is the one that takes the drops.
            this.dropped_files = new Label();
            this.dropped_files.Dock = DockStyle.Fill;
            this.dropped_files.AllowDrop = true;
            this.dropped_files.DragEnter += new DragEventHandler(this.drop_box_DragEnter);
            this.dropped_files.DragDrop += new DragEventHandler(this.drop_box_DragDrop);
            this.Controls.Add(this.dropped_files);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.StartPosition = FormStartPosition.Manual;
            this.Size = new System.Drawing.Size(100, 80);
            this.Text = "Drop Box";
        }

        /// <summary>
        /// Empties the shown names, once the upload has ended.
        /// </summary>
        public void ClearText() {
            dropped_files.Text = "";
        }

        /// <summary>
        /// Only file drops are accepted, as in the main window's list.
        /// </summary>
        private void drop_box_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        private void drop_box_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                foreach (string s in files) {
                    dropped_files.Text += new File(s).Name + "\n";
                }
                _evvetix.AddFiles(files);
                if (!_evvetix.IsUploading) {
                    _evvetix.StartUploading();
                }
            }
        }
    }
}
