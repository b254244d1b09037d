/*
 * Collects local file paths from command-line arguments, drag-and-drop and an open-file dialog
 * into a list box and a parallel queue, then uploads them one after another to the chosen FTP
 * server and puts the resulting links on the clipboard. A "qs" argument switches on quick-use
 * mode, where the constructor hides the form, uploads at once and closes. The upload loop runs on
 * the UI thread and calls Application.DoEvents between steps, so menu clicks and closing can
 * happen mid-upload; _uploading, _web_req and _remote_stream are the state those handlers share
 * with the loop. It can also add and remove Explorer context-menu entries under
 * HKEY_CLASSES_ROOT\*\shell that start the executable with a file path, and it can hide in the
 * tray behind a separate drop-box window.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic; //Dynamisches array
using System.Net; //Webupload

namespace evveTix {
    /// <summary>
    /// Main window, which passes itself to NotifyIconDropBox, so its public members (Quickuse,
    /// IsUploading, AddFiles, StartUploading) are what that object can reach.
    /// </summary>
    public class evveTix : Form {

        #region designer members
        /// <summary>
        /// Owns notify_icon and context_menu, which are created with this container, so disposing
        /// it in Dispose releases the tray icon as well.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MenuStrip menu;
        private ToolStripMenuItem menu_file;
        private ProgressBar progress_upload;
        private ListBox files_list;
        private Label current_action;
        private Label server_name;
        private NotifyIcon notify_icon;
        private ContextMenuStrip context_menu;
        private ToolStripMenuItem context_menu_start;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem context_menu_show;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem context_menu_quit;
        private ToolStripMenuItem menu_file_start;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem menu_file_add_file;
        private ToolStripMenuItem menu_file_remove_file;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem menu_file_server;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem menu_file_quit;
        private ToolStripMenuItem menu_options;
        private ToolStripMenuItem menu_help;
        private ToolStripMenuItem menu_help_usage;
        private ToolStripMenuItem menu_help_about;
        private ToolStripMenuItem menu_options_register;
        private ToolStripMenuItem menu_options_unregister;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem menu_options_hide;
        private TextBox current_file_name;
        private ToolStripMenuItem menu_start;
        private ToolStripMenuItem context_menu_dropbox_toggle;
        private ToolStripSeparator toolStripMenuItem7;
        /// <summary>
        /// Toggles its own check mark on click; StartUploading reads it at the very end to decide
        /// whether to close the form.
        /// </summary>
        private ToolStripMenuItem close_after_upload;
        #endregion

        #region private members
        /// <summary>
        /// Read from Serverlist in the constructor and replaced only by an accepted server dialog;
        /// every upload builds its target address and credentials from it.
        /// </summary>
        private Server _server;
        private NotifyIconDropBox _drop_box;
        /// <summary>
        /// _uploading is what keeps the start handlers from starting a second upload while DoEvents
        /// lets clicks through during the loop; _quickuse is set only by AddFiles.
        /// </summary>
        private bool _uploading, _quickuse; //uploading: Soll ein Hochladeprozess gestartet werden, quickuse: Sollen die übergebenen Dateien direkt hochgeladen werden
        /// <summary>
        /// Kept as a field rather than a local so OnClosing can abort the request of the file that
        /// is being sent.
        /// </summary>
        private FtpWebRequest _web_req;
        /// <summary>
        /// Also a field for OnClosing; StartUploading sets it back to null after each file.
        /// </summary>
        private Stream _remote_stream;
        /// <summary>
        /// Holds the same File objects as files_list in the same order; StartUploading drains it
        /// and UpdateQueue rebuilds it from the list.
        /// </summary>
        private Queue<File> _file_queue;
        #endregion
        /// <summary>
        /// Shown unchanged by the Help/About handler.
        /// </summary>
        public const string __about = "evveTix v1.5 (14. Dezember 2008)\n(c) 2008 Max Beispiel - www.uploader.example";

        #region public methods
        public bool Quickuse {
            get {
                return _quickuse;
            }
        }
        public bool IsUploading {
            get {
                return _uploading;
            }
        }
        #endregion

        /// <summary>
        /// Standard form disposal: the components container first, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menus, tray icon, context menu and controls and wires the click handlers; the
        /// top-level start item and the tray start item share menu_start_Click, and both quit items
        /// share menu_context_quit_Click. Equal minimum and maximum sizes fix the window at
        /// 300x240.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(evveTix));
            this.menu = new MenuStrip();
            this.menu_file = new ToolStripMenuItem();
            this.menu_file_start = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.menu_file_add_file = new ToolStripMenuItem();
            this.menu_file_remove_file = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.menu_file_server = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.menu_file_quit = new ToolStripMenuItem();
            this.menu_options = new ToolStripMenuItem();
            this.menu_options_register = new ToolStripMenuItem();
            this.menu_options_unregister = new ToolStripMenuItem();
            this.toolStripMenuItem6 = new ToolStripSeparator();
            this.menu_options_hide = new ToolStripMenuItem();
            this.toolStripMenuItem7 = new ToolStripSeparator();
            this.close_after_upload = new ToolStripMenuItem();
            this.menu_help = new ToolStripMenuItem();
            this.menu_help_usage = new ToolStripMenuItem();
            this.menu_help_about = new ToolStripMenuItem();
            this.menu_start = new ToolStripMenuItem();
            this.progress_upload = new ProgressBar();
            this.files_list = new ListBox();
            this.current_action = new Label();
            this.server_name = new Label();
            this.notify_icon = new NotifyIcon(this.components);
            this.context_menu = new ContextMenuStrip(this.components);
            this.context_menu_start = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.context_menu_show = new ToolStripMenuItem();
            this.context_menu_dropbox_toggle = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.context_menu_quit = new ToolStripMenuItem();
            this.current_file_name = new TextBox();
            this.menu.SuspendLayout();
            this.context_menu.SuspendLayout();
            this.SuspendLayout();
            // menu
            this.menu.Items.AddRange(new ToolStripItem[] {
                this.menu_file,
                this.menu_options,
                this.menu_help,
                this.menu_start});
            this.menu.Location = new System.Drawing.Point(0, 0);
            this.menu.Name = "menu";
            this.menu.Size = new System.Drawing.Size(284, 24);
            this.menu.TabIndex = 0;
            this.menu.Text = "menuStrip1";
            // menu_file
            this.menu_file.DropDownItems.AddRange(new ToolStripItem[] {
                this.menu_file_start,
                this.toolStripMenuItem2,
                this.menu_file_add_file,
                this.menu_file_remove_file,
                this.toolStripMenuItem4,
                this.menu_file_server,
                this.toolStripMenuItem3,
                this.menu_file_quit});
            this.menu_file.Name = "menu_file";
            this.menu_file.Size = new System.Drawing.Size(46, 20);
            this.menu_file.Text = "Datei";
            // menu_file_start
            this.menu_file_start.Name = "menu_file_start";
            this.menu_file_start.Size = new System.Drawing.Size(165, 22);
            this.menu_file_start.Text = "Upload starten";
            this.menu_file_start.Click += new EventHandler(this.menu_file_start_Click);
            // toolStripMenuItem2
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(162, 6);
            // menu_file_add_file
            this.menu_file_add_file.Name = "menu_file_add_file";
            this.menu_file_add_file.Size = new System.Drawing.Size(165, 22);
            this.menu_file_add_file.Text = "Datei hinzufügen";
            this.menu_file_add_file.Click += new EventHandler(this.menu_file_add_file_Click);
            // menu_file_remove_file
            this.menu_file_remove_file.Name = "menu_file_remove_file";
            this.menu_file_remove_file.Size = new System.Drawing.Size(165, 22);
            this.menu_file_remove_file.Text = "Datei entfernen";
            this.menu_file_remove_file.Click += new EventHandler(this.menu_file_remove_file_Click);
            // toolStripMenuItem4
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(162, 6);
            // menu_file_server
            this.menu_file_server.Name = "menu_file_server";
            this.menu_file_server.Size = new System.Drawing.Size(165, 22);
            this.menu_file_server.Text = "Serververwaltung";
            this.menu_file_server.Click += new EventHandler(this.menu_file_server_Click);
            // toolStripMenuItem3
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(162, 6);
            // menu_file_quit
            this.menu_file_quit.Name = "menu_file_quit";
            this.menu_file_quit.Size = new System.Drawing.Size(165, 22);
            this.menu_file_quit.Text = "Beenden";
            this.menu_file_quit.Click += new EventHandler(this.menu_context_quit_Click);
            // menu_options
            this.menu_options.DropDownItems.AddRange(new ToolStripItem[] {
                this.menu_options_register,
                this.menu_options_unregister,
                this.toolStripMenuItem6,
                this.menu_options_hide,
                this.toolStripMenuItem7,
                this.close_after_upload});
            this.menu_options.Name = "menu_options";
            this.menu_options.Size = new System.Drawing.Size(69, 20);
            this.menu_options.Text = "Optionen";
            // menu_options_register
            this.menu_options_register.Name = "menu_options_register";
            this.menu_options_register.Size = new System.Drawing.Size(312, 22);
            this.menu_options_register.Text = "evveTix dem Kontextmenü hinzufügen";
            this.menu_options_register.Click += new EventHandler(this.menu_options_register_Click);
            // menu_options_unregister
            this.menu_options_unregister.Name = "menu_options_unregister";
            this.menu_options_unregister.Size = new System.Drawing.Size(312, 22);
            this.menu_options_unregister.Text = "evveTix aus dem Kontextmenü entfernen";
            this.menu_options_unregister.Click += new EventHandler(this.menu_options_unregister_Click);
            // toolStripMenuItem6
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(309, 6);
            // menu_options_hide
            this.menu_options_hide.Name = "menu_options_hide";
            this.menu_options_hide.Size = new System.Drawing.Size(312, 22);
            this.menu_options_hide.Text = "Verbergen";
            this.menu_options_hide.Click += new EventHandler(this.menu_options_hide_Click);
            // toolStripMenuItem7
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(309, 6);
            // close_after_upload
            this.close_after_upload.CheckOnClick = true;
            this.close_after_upload.Name = "close_after_upload";
            this.close_after_upload.Size = new System.Drawing.Size(312, 22);
            this.close_after_upload.Text = "evveTix nach dem Hochladen beenden?";
            // menu_help
            this.menu_help.DropDownItems.AddRange(new ToolStripItem[] {
                this.menu_help_usage,
                this.menu_help_about});
            this.menu_help.Name = "menu_help";
            this.menu_help.Size = new System.Drawing.Size(44, 20);
            this.menu_help.Text = "Hilfe";
            // menu_help_usage
            this.menu_help_usage.Name = "menu_help_usage";
            this.menu_help_usage.Size = new System.Drawing.Size(152, 22);
            this.menu_help_usage.Text = "Anleitung";
            this.menu_help_usage.Click += new EventHandler(this.menu_help_usage_Click);
            // menu_help_about
            this.menu_help_about.Name = "menu_help_about";
            this.menu_help_about.Size = new System.Drawing.Size(152, 22);
            this.menu_help_about.Text = "Über";
            this.menu_help_about.Click += new EventHandler(this.menu_help_about_Click);
            // menu_start
            this.menu_start.Alignment = ToolStripItemAlignment.Right;
            this.menu_start.Margin = new Padding(0, 0, 5, 0);
            this.menu_start.Name = "menu_start";
            this.menu_start.Size = new System.Drawing.Size(112, 20);
            this.menu_start.Text = "-> Upload starten";
            this.menu_start.Click += new EventHandler(this.menu_start_Click);
            // progress_upload
            this.progress_upload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progress_upload.Location = new System.Drawing.Point(0, 168);
            this.progress_upload.Name = "progress_upload";
            this.progress_upload.Size = new System.Drawing.Size(284, 30);
            this.progress_upload.TabIndex = 3;
            // files_list
            this.files_list.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.files_list.FormattingEnabled = true;
            this.files_list.Location = new System.Drawing.Point(0, 27);
            this.files_list.Name = "files_list";
            this.files_list.ScrollAlwaysVisible = true;
            this.files_list.Size = new System.Drawing.Size(284, 69);
            this.files_list.TabIndex = 5;
            // current_action
            this.current_action.AutoSize = true;
            this.current_action.Location = new System.Drawing.Point(0, 112);
            this.current_action.Name = "current_action";
            this.current_action.Size = new System.Drawing.Size(147, 13);
            this.current_action.TabIndex = 6;
            this.current_action.Text = "Ziehe eine Datei in die Liste...";
            // server_name
            this.server_name.AutoSize = true;
            this.server_name.BackColor = System.Drawing.Color.Transparent;
            this.server_name.Location = new System.Drawing.Point(0, 99);
            this.server_name.Name = "server_name";
            this.server_name.Size = new System.Drawing.Size(62, 13);
            this.server_name.TabIndex = 7;
            this.server_name.Text = "Kein Server";
            // notify_icon
            this.notify_icon.Icon = ((System.Drawing.Icon)(resources.GetObject("notify_icon.Icon")));
            this.notify_icon.Text = "evveTix";
            this.notify_icon.Visible = true;
            // context_menu
            this.context_menu.Items.AddRange(new ToolStripItem[] {
                this.context_menu_start,
                this.toolStripMenuItem1,
                this.context_menu_show,
                this.context_menu_dropbox_toggle,
                this.toolStripMenuItem5,
                this.context_menu_quit});
            this.context_menu.Name = "context_menu";
            this.context_menu.Size = new System.Drawing.Size(179, 104);
            // context_menu_start
            this.context_menu_start.Name = "context_menu_start";
            this.context_menu_start.Size = new System.Drawing.Size(178, 22);
            this.context_menu_start.Text = "Upload Starten";
            this.context_menu_start.Click += new EventHandler(this.menu_start_Click);
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(175, 6);
            // context_menu_show
            this.context_menu_show.Name = "context_menu_show";
            this.context_menu_show.Size = new System.Drawing.Size(178, 22);
            this.context_menu_show.Text = "Zeigen";
            this.context_menu_show.Click += new EventHandler(this.menu_context_show_Click);
            // context_menu_dropbox_toggle
            this.context_menu_dropbox_toggle.Name = "context_menu_dropbox_toggle";
            this.context_menu_dropbox_toggle.Size = new System.Drawing.Size(178, 22);
            this.context_menu_dropbox_toggle.Text = "Drop Box zeigen";
            this.context_menu_dropbox_toggle.Click += new EventHandler(this.context_menu_dropbox_toggle_Click);
            // toolStripMenuItem5
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(175, 6);
            // context_menu_quit
            this.context_menu_quit.Name = "context_menu_quit";
            this.context_menu_quit.Size = new System.Drawing.Size(178, 22);
            this.context_menu_quit.Text = "Beenden";
            this.context_menu_quit.Click += new EventHandler(this.menu_context_quit_Click);
            // current_file_name
            this.current_file_name.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.current_file_name.Location = new System.Drawing.Point(0, 128);
            this.current_file_name.Multiline = true;
            this.current_file_name.Name = "current_file_name";
            this.current_file_name.ReadOnly = true;
            this.current_file_name.Size = new System.Drawing.Size(284, 34);
            this.current_file_name.TabIndex = 8;
            // evveTix
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 204);
            this.Controls.Add(this.menu);
            this.Controls.Add(this.current_file_name);
            this.Controls.Add(this.server_name);
            this.Controls.Add(this.files_list);
            this.Controls.Add(this.current_action);
            this.Controls.Add(this.progress_upload);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menu;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(300, 240);
            this.MinimumSize = new System.Drawing.Size(300, 240);
            this.Name = "evveTix";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "evveTix";
            this.menu.ResumeLayout(false);
            this.menu.PerformLayout();
            this.context_menu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Step order matters: the queue must exist before AddFiles runs, AddFiles must run before
        /// the _quickuse check, and the drop box must exist before StartUploading because that
        /// method ends with _drop_box.ClearText().
        /// </summary>
        public evveTix(string[] args) {
            InitializeComponent();
            notify_icon.ContextMenuStrip = context_menu;
            notify_icon.DoubleClick += new EventHandler(this.notify_icon_DoubleClick);
            
            this._file_queue = new Queue<File>();
            // Without AllowDrop the list box never raises DragEnter or DragDrop.
            files_list.AllowDrop = true;
            this.files_list.DragEnter += new DragEventHandler(this.files_list_DragEnter);
            this.files_list.DragDrop += new DragEventHandler(this.files_list_DragDrop);

            // The arguments may include the "qs" token, which switches on quick-use mode instead
            // of adding a file.
            if (args.Length > 0) { this.AddFiles(args); } //Dateien übernehmen

            // The server list is never shown here; it is created only to read its CurrentServer
            // and is disposed right after.
            Serverlist sl = new Serverlist();
            sl.Silent = true;
            this._server = sl.CurrentServer;
            sl.Dispose();

            // If building the FTP address throws, for example because no server is selected, the
            // label asks the user to pick one.
            try {
                server_name.Text = "Server: " + _server.MakeFtp();
            }
            catch (Exception) {
                server_name.Text = "Bitte wählen sie einen Server aus (Datei/Serververwaltung)";
            }
            int sw, sh;

            //Bildschirmgröße holen und Drop-Box entsprechend positionieren
            System.Drawing.Rectangle r = Screen.PrimaryScreen.WorkingArea;
            // Right and bottom edges of the primary working area; with a 1920x1040 area and a
            // 200x100 drop box, the box lands at (1715, 935), five pixels from the corner.
            sw = r.Right;
            sh = r.Bottom;

            _drop_box = new NotifyIconDropBox(this);
            _drop_box.Location = new System.Drawing.Point(sw - _drop_box.Size.Width - 5, sh - _drop_box.Size.Height - 5);

            // Quick use: the form is hidden, all queued files are uploaded inside the constructor,
            // the thread sleeps two seconds and the form is closed before Application.Run would
            // show it.
            if (_quickuse) {
                Update(); //Versteckt sich sonst nicht, da erst zum Schluss ausgeführt.
                Hide(); //Ganz verstecken, wird erst in StartUploading angezeigt
                Application.DoEvents(); //Update anstoßen

                StartUploading();
                System.Threading.Thread.Sleep(2000); //2 Sekunden warten
                Close(); //Feddisch!    
            }
            else {
                // Normal start: the form is shown with whatever files the arguments added.
                this.Show(); //Form normal anzeigen.
            }

        }
        /// <summary>
        /// Brings the main window back and hides the drop box, and resets the toggle label so it
        /// matches the drop box being hidden.
        /// </summary>
        private void notify_icon_DoubleClick(object sender, EventArgs e) {
            WindowState = FormWindowState.Normal;
            Show();
            this.Focus();
            _drop_box.Hide();
            context_menu_dropbox_toggle.Text = "Drop Box zeigen";
        }
        /// <summary>
        /// Runs while StartUploading may still be on the stack through DoEvents; if an upload is
        /// active, the open request stream is closed and the request aborted.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
            base.OnClosing(e);
            _drop_box.Close();
            if (_uploading) {
                if (_remote_stream != null) _remote_stream.Close();
                if (_web_req != null) _web_req.Abort();
            }
        }
        #region private methods
        /// <summary>
        /// Each entry is either the "qs" token, which only sets _quickuse, or a path that is
        /// wrapped in File and appended to both queue and list; ["a.txt", "qs"] queues one file and
        /// enables quick use. Duplicates are added again.
        /// </summary>
        public void AddFiles(string[] files) { //Fügt nur die Dateien hinzu...
            File file;
            foreach (string s in files) {
                // The token is recognised at any position in the array, not only at the end.
                if (s == "qs") { //quick start
                    _quickuse = true;
                    continue;
                }
                file = new File(s); //Erstelle File, jetzt sind Dateigröße und -name bekannt
                _file_queue.Enqueue(file); //Adde File in die File-Queue
                files_list.Items.Add(file); //Adde nur den namen zur ListBox (ToString überschrieben) 
            }
        }
        /// <summary>
        /// Throws away the queue contents and refills it in list order, so removals from the list
        /// also leave the queue.
        /// </summary>
        private void UpdateQueue() { //Wird z.B. gebraucht, wenn jemand eine Datei aus der Liste entfernt. 
            //Denn diese darf dann auch nicht hochgeladen werden.
            _file_queue.Clear();
            foreach (File file in files_list.Items) {
                _file_queue.Enqueue(file);
            }
        }
        /// <summary>
        /// FileDrop data is an array of full paths, passed straight to AddFiles.
        /// </summary>
        private void files_list_DragDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                AddFiles(files);
            }
        }
        /// <summary>
        /// Link signals that file drops are accepted; any other data gets None, so it cannot be
        /// dropped.
        /// </summary>
        private void files_list_DragEnter(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }
        #endregion

        #region Uploader Isch wohl foggenor Spahgettikode
        /// <summary>
        /// Let's roll!
        /// </summary>
        public void StartUploading() {
            // Set before anything else so start clicks reaching the menu handlers through DoEvents
            // are ignored.
            _uploading = true; //Uploading geht los
            bool ok = true; //Alles okay? braucht man hier noch, weil eigentlich bei Abbruch die Queue mit .Clear() gelehrt wird
            notify_icon.ShowBalloonTip(10, "evveTix", "Upload wird vorbereitet...", ToolTipIcon.Info);

            // Gains one line per successfully uploaded file: server URL, file name, newline.
            string urls = ""; //Die hochgeladenen URLS
            // Chained assignment sets the tray tooltip and the label to the same text.
            notify_icon.Text = current_action.Text = "Datei wird hochgeladen:";
            notify_icon.Text = current_file_name.Text = "Hole neue Datei...";
            File file = null;
            // Dequeue throws on an empty queue; the exception is swallowed, file stays null, the
            // loop is skipped and the finishing steps run with an empty link list.
            try {
                file = _file_queue.Dequeue(); //Erste Datei holen
            } catch (Exception) { //Falls keine Datei mehr vorhanden ist
            }
            while (file != null) {
                ok = true;
                // The list only shows files still waiting; the current one leaves it as soon as it
                // is taken.
                files_list.Items.Remove(file); //Datei aus der Liste löschen
                notify_icon.Text = current_file_name.Text = "Herstellen der FTP-Verbindung...";
                Application.DoEvents();
                #region Upload-FTP Code
                try {
                    // The remote file gets the local file name, appended to the server's FTP
                    // address.
                    string uri = _server.MakeFtp() + file.Name;
                    _web_req = (FtpWebRequest)WebRequest.Create(uri);
                    _web_req.Credentials = new NetworkCredential(_server.User, _server.Password);
                    _web_req.KeepAlive = true;
                    _web_req.Method = WebRequestMethods.Ftp.UploadFile;
                    _web_req.UseBinary = true;
                    // Binary mode and a declared length equal to the local file size; SSL follows
                    // the server setting.
                    _web_req.ContentLength = file.FileInfo.Length;
                    _web_req.EnableSsl = _server.Ssl;
                } catch (Exception ex) {
                    MessageBox.Show("Fehler beim Herstellen der FTP-Verbindung: " + ex.Message, "evveTix Fehler");
                    ok = false;
                }
                // A failed request setup skips the transfer; the file is not retried and gets no
                // link.
                if (ok) {
                    // The file is sent in chunks of 2048 bytes.
                    int buffLength = 2048;
                    byte[] buff = new Byte[buffLength];
                    long content_length = 0;
                    long current_length = 0;
                    // Progress is counted in bytes: the maximum is the file size and the value is
                    // the running total sent.
                    progress_upload.Maximum = (int)file.FileInfo.Length;
                    progress_upload.Value = 0;
                    notify_icon.Text = current_file_name.Text = "Vorbereiten der Dateien...";
                    Application.DoEvents();
                    FileStream fs = null;
                    try {
                        fs = file.FileInfo.OpenRead();
                        // Opening the request stream is where the connection and login happen, so
                        // server errors land in the catch below.
                        _remote_stream = _web_req.GetRequestStream();
                        content_length = fs.Read(buff, 0, buffLength);
                        notify_icon.ShowBalloonTip(10, "evveTix", "Starte Upload von " + file.Name, ToolTipIcon.Info);
                        notify_icon.Text = current_file_name.Text = "Hochladen beginnt...";
                        Application.DoEvents();
                        // Read returns 0 at end of file. A 5000-byte file reads 2048, 2048, 904
                        // and then 0, and the progress value goes 2048, 4096, 5000.
                        while (content_length != 0) {
                            //Senden an den Server
                            _remote_stream.Write(buff, 0, (int)content_length);
                            current_length = current_length + content_length;
                            content_length = fs.Read(buff, 0, buffLength);
                            progress_upload.Value = (int)current_length;
                            // Sizes in kB use integer division by 1000, so 4096 bytes show as 4;
                            // the tooltip is cut to 63 characters because NotifyIcon.Text rejects
                            // longer strings.
                            string tip = file.Name + " - " + (current_length / 1000) + "/" + (file.FileInfo.Length / 1000) + " kB)";
                            notify_icon.Text = tip.Length > 63 ? tip.Substring(0, 63) : tip;
                            current_file_name.Text = file.Name + "\r\nFortschritt: " + (current_length / 1000) + "/" + (file.FileInfo.Length / 1000) + " kB";
                            // Repaints and lets pending events run after every chunk, which is
                            // where clicks and closing can come in.
                            Update();
                            Application.DoEvents();
                        }
                        notify_icon.Text = current_file_name.Text = "Abschließen...";
                        Application.DoEvents();
                        //Uploading beendet
                        fs.Close();
                        // Closing the request stream is the last step for this file; GetResponse
                        // is not called.
                        _remote_stream.Close();
                    }
                    catch (Exception ex) {
                        // On any failure the local file is closed and the request aborted, and the
                        // loop goes on with the next file.
                        if (fs != null) fs.Close();
                        _web_req.Abort();
                        current_file_name.Text = "Fehler: " + ex.Message;
                        MessageBox.Show("Fehler während dem Hochladen: " + ex.Message, "evveTix Fehler");
                        ok = false;
                    }
                    // Only files that got through without an exception add a link.
                    if (ok) {
                        //Fertig
                        urls = urls + _server.MakeUrl() + file.Name + "\n"; //Lege hochgeladene URLs fest
                    }
                }
                #endregion
                notify_icon.Text = current_file_name.Text = "Hole neue Datei...";
                Application.DoEvents();
                // Checks Count here instead of relying on an exception as the first Dequeue does.
                if (_file_queue.Count > 0) {
                    file = _file_queue.Dequeue(); //Nächste Datei holen
                } else {
                    file = null; //Falls keine mehr vorhanden, auf null setzen, damit alles wieder von vorne los gehen kann
                }
                // Cleared so OnClosing does not touch the finished stream of this file.
                _remote_stream = null;
            }

            //Alle Dateien Hochgeladen.
            notify_icon.ShowBalloonTip(10, "evveTix", "Upload fertig.", ToolTipIcon.Info);
            // After the loop the tooltip, progress bar and labels go back to their idle state,
            // with the bar shown full.
            notify_icon.Text = "evveTix";
            progress_upload.Maximum = 100;
            progress_upload.Value = 100;
            current_action.Text = "Ziehe eine Datei in die Liste...";
            current_file_name.Text = "Linkliste wird erstellt...";
            Application.DoEvents();
            // If the clipboard cannot be written, the links are shown in a message box instead.
            try {
                Clipboard.Clear();
                Clipboard.SetData(DataFormats.Text, urls); //Schreibe URLS in die Zwischenablage.
            } catch (Exception ex) {
                MessageBox.Show("Es ist ein Fehler beim Kopieren der Links aufgetreten: " + ex.Message + "\n\nBenutzen sie bitte folgende Links:\n" + urls, "evveTix - Fehler aufgetreten", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            current_file_name.Text = "Alles fertig.";
            // Reset before the possible Close so OnClosing does not try to close or abort objects
            // from the finished upload.
            _uploading = false;
            // _drop_box.ClearText() below runs whether or not Close was called.
            if (close_after_upload.Checked) {
                current_file_name.Text += " - evveTix wird beendet...";
                Application.DoEvents();
                Close();
            }
            _drop_box.ClearText();
        }

        #endregion

        #region Manual code
        private void menu_help_about_Click(object sender, EventArgs e) {
            MessageBox.Show(__about, "Über evveTix", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Removes the selected entry from the list, then rebuilds the queue so that file is not
        /// uploaded.
        /// </summary>
        private void menu_file_remove_file_Click(object sender, EventArgs e) {
            files_list.Items.Remove(files_list.SelectedItem);
            UpdateQueue();
        }

        /// <summary>
        /// The dialog starts in the current working directory, allows multiple selection and hands
        /// the chosen full paths to AddFiles.
        /// </summary>
        private void menu_file_add_file_Click(object sender, EventArgs e) {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Directory.GetCurrentDirectory();
            ofd.Multiselect = true;
            ofd.DefaultExt = "*.*";
            ofd.Filter = "Alle Dateien (*.*) |*.*"; //Filter
            if (ofd.ShowDialog(this) == DialogResult.OK) {
                AddFiles(ofd.FileNames);
            }
            ofd.Dispose();
        }

        /// <summary>
        /// File-menu start; it has the same guard as menu_start_Click, which serves the top-level
        /// and tray start items.
        /// </summary>
        private void menu_file_start_Click(object sender, EventArgs e) {
            if (!_uploading) { //Soll nur gestartet werden, wenn er nicht schon läuft
                StartUploading();
            }
        }

        private void menu_start_Click(object sender, EventArgs e) {
            if (!_uploading) { //Soll nur gestartet werden, wenn er nicht schon läuft
                StartUploading();
            }
        }

        /// <summary>
        /// Adds two entries for all file types: one passes the long path (%L) plus "qs" for an
        /// instant upload, the other only the path. Any exception is reported as a missing
        /// administrator right.
        /// </summary>
        private void menu_options_register_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Soll im Explorer-Kontextmenü ein Eintrag zum Hochladen von Dateien erstellt werden?", "evveTix Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                try {
                    string uploadcmd = string.Format("\"{0}\" \"%L\" \"qs\"", Application.ExecutablePath);
                    RegisterContextmenuEntry("*", "evveTix_qs", "evveTix - Datei hochladen", uploadcmd);

                    uploadcmd = string.Format("\"{0}\" \"%L\"", Application.ExecutablePath);
                    RegisterContextmenuEntry("*", "evveTix", "evveTix - starten", uploadcmd);
                } catch (Exception) {
                    MessageBox.Show("Sie müssen den evveTix mit Administrator-Rechten starten um den Eintrag im Kontextmenü hinzufügen zu können.", "evveTix Wichtiger Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// If the first key is missing, DeleteSubKeyTree throws and the second deletion is not
        /// attempted; the message covers both cases.
        /// </summary>
        private void menu_options_unregister_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Soll der Eintrag zum Hochladen von Dateien im Explorer-Kontextmenü entfernt werden?", "evveTix Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                try {
                    UnregisterContextmenuEntry("*", "evveTix");
                    UnregisterContextmenuEntry("*", "evveTix_qs");
                } catch (Exception) {
                    MessageBox.Show("Sie haben noch keinen Eintrag hinzugefügt. Falls doch müssen sie den evveTix mit Administrator-Rechten starten um den Eintrag im Kontextmenü entfernen zu können.", "evveTix Wichtiger Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// The dialog is disposed whether or not it was accepted.
        /// </summary>
        private void menu_file_server_Click(object sender, EventArgs e) {
            Serverlist sl = new Serverlist();
            // The current server changes only when the dialog returns OK with a server chosen.
            if (sl.ShowDialog(this) == DialogResult.OK && sl.CurrentServer != null) {
                _server = sl.CurrentServer;
                server_name.Text = "Server: " + _server.MakeFtp();
            }
            sl.Dispose();
        }

        private void menu_help_usage_Click(object sender, EventArgs e) {
            // Opens manual.pdf from the executable's folder through the shell's file association.
            System.Diagnostics.Process.Start(Application.StartupPath + @"\manual.pdf");
        }

        /// <summary>
        /// Hides the main window, shows the drop box instead and switches the toggle label to
        /// match.
        /// </summary>
        private void menu_options_hide_Click(object sender, EventArgs e) {
            Hide();
            _drop_box.Show();
            context_menu_dropbox_toggle.Text = "Drop Box verbergen";
        }

        /// <summary>
        /// Shares the tray double-click behaviour.
        /// </summary>
        private void menu_context_show_Click(object sender, EventArgs e) {
            notify_icon_DoubleClick(sender, e);
        }

        /// <summary>
        /// Close goes through OnClosing, which also closes the drop box and aborts an active
        /// upload.
        /// </summary>
        private void menu_context_quit_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// The label always names the action the next click will take, opposite to the drop box's
        /// current visibility.
        /// </summary>
        private void context_menu_dropbox_toggle_Click(object sender, EventArgs e) {
            if (_drop_box.Visible) { //Sichtbar? -> Unsichtbar
                context_menu_dropbox_toggle.Text = "Drop Box zeigen";
                _drop_box.Hide();
            } else {
                context_menu_dropbox_toggle.Text = "Drop Box verbergen";
                _drop_box.Show();
            }
        }
        #endregion

        #region Registry Mobbing
        /// <summary>
        /// Registriert einen Eintrag im Kontextmenü (RECHTSKLICK).
        /// </summary>
        /// <param name="file_type">File type extension (without leading "."), e.g., "txt". "*" targets all file types.</param>
        /// <param name="shell_key_name">A system-wide unique name for the entry in the registry, e.g. "MySoftware_Hello". Cannot contain spaces.</param>
        /// <param name="menu_text">The text that should be displayed in the context menu.</param>
        /// <param name="menu_command">The command that should be executed when the user clicks menu_text. E.g., "c:\program files\myeditor\edit.exe" "%1" or "c:\program files\myeditor\edit.exe" -a "%L". Note: relative paths do not seem to be valid. %1 is a shortname path, %L is a longname path.</param>
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="System.Security.SecurityException" />
        /// <exception cref="ArgumentException" />
        public static void RegisterContextmenuEntry(string file_type, string shell_key_name, string menu_text, string menu_command) {
            // Layout: HKCR\{type}\shell\{name} holds the menu text as its default value, and its
            // "command" subkey holds the command line. Example: *\shell\evveTix_qs\command.
            string subkey = string.Format(@"{0}\shell\{1}", file_type, shell_key_name);
            // CreateSubKey opens the key if it already exists, so registering again overwrites the
            // text; a null value name sets the key's default value.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(subkey)) {
                k.SetValue(null, menu_text);
            }
            // The command subkey sits under the entry key, for example *\shell\evveTix\command.
            using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(string.Format(@"{0}\command", subkey))) {
                k.SetValue(null, menu_command);
            }
        }
        /// <summary>
        /// Entfernt einen Eintrag im Kontextmenü.
        /// </summary>
        /// <param name="file_type">File type extension (without leading "."), e.g., "txt". "*" targets all file types.</param>
        /// <param name="shell_key_name">The system-wide unique name for this entry, as specified during registration.</param>
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="System.Security.SecurityException" />
        /// <exception cref="ArgumentException" />
        public static void UnregisterContextmenuEntry(string file_type, string shell_key_name) {
            // DeleteSubKeyTree removes the entry key together with its command subkey.
            string subkey = string.Format(@"{0}\shell\{1}", file_type, shell_key_name);
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(subkey);
        }
        #endregion
    }
}
