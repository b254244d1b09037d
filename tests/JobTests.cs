/*
 * Drives the evveTix main window, its server list dialog, its drop box and its upload path through
 * their menus, and reads private fields by reflection to check state the controls don't show. Each
 * test gets a fresh folder that is both the current folder and the settings root, so relative
 * names such as "a.txt" and the server list at evveTix/evvetix.xml land there. Modal windows are
 * answered by a polling timer that must be started before the click that opens them. Upload tests
 * first write a server list aimed at a new folder on the local FTP server, then read the stored
 * files straight from that server's disk.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;

namespace evveTix.Tests {
    /// <summary>
    /// Each test works in its own settings folder (XDG_CONFIG_HOME, Mono's ApplicationData), which
    /// is also the current folder. The upload tests use the pyftpdlib server started by
    /// tests/run.sh, named by EVVETIX_FTP_PORT and EVVETIX_FTP_DIR.
    /// </summary>
    [TestFixture]
    public class JobTests {
        private string _temp;
        private evveTix _window;
        /// <summary>
        /// Set only by Answer; TearDown disposes just the latest one, so each test starts at most
        /// one.
        /// </summary>
        private Timer _answer;

        [SetUp]
        public void SetUp() {
            // The "N" format gives 32 hex digits without hyphens, so each run gets a folder of its
            // own.
            _temp = Path.Combine(Path.GetTempPath(), "evvetix-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_temp);
            Directory.SetCurrentDirectory(_temp);
            // Besides the settings lookup, the quick-upload test's child process inherits this
            // variable, so it reads the same server list.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _temp);
        }

        [TearDown]
        public void TearDown() {
            // The timer goes first so that no further tick walks Application.OpenForms while the
            // window is being torn down.
            if (_answer != null) _answer.Dispose();
            if (_window != null) _window.Dispose();
            // The current folder is moved out of _temp first, because Windows won't delete a
            // folder in use as a current directory.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(_temp, true);
        }

        #region helpers
        /// <summary>
        /// Finds only fields declared on the runtime type itself; an unknown name makes GetField
        /// return null and the call throw NullReferenceException, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        private static T Field<T>(object o, string name) {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// A null item returns the top-level entry itself, for menus that are clicked directly,
        /// such as menu_choose or menu_quit.
        /// </summary>
        private static ToolStripMenuItem MenuItem(Form form, string menu, string item) {
            ToolStripMenuItem top = (ToolStripMenuItem)form.MainMenuStrip.Items[menu];
            return item == null ? top : (ToolStripMenuItem)top.DropDownItems[item];
        }

        private void Tray(string item) {
            Field<ContextMenuStrip>(_window, "context_menu").Items[item].PerformClick();
        }

        /// <summary>
        /// Hands each modal window (message box or dialog) to answer once, while the test's click
        /// waits for it to close.
        /// </summary>
        private void Answer(Action<Form> answer) {
            // Remembers the forms already handed over, so a box still open on the next tick isn't
            // answered twice.
            List<Form> answered = new List<Form>();
            _answer = new Timer();
            // Ticks run on the UI thread while ShowDialog pumps messages, so they fire even though
            // the test's PerformClick is blocked until the window closes.
            _answer.Interval = 100;
            _answer.Tick += delegate {
                foreach (Form f in Application.OpenForms) {
                    if (f.Modal && f.Visible && !answered.Contains(f)) {
                        answered.Add(f);
                        // Posted, so that a window the answer opens gets answered too.
                        f.BeginInvoke(answer, f);
                        // One form per tick; any other open modal window is picked up on a later
                        // tick.
                        return;
                    }
                }
            };
            _answer.Start();
        }

        /// <summary>
        /// Answers each message box with OK and returns the titles in the order shown.
        /// </summary>
        private List<string> AnswerMessages() {
            List<string> titles = new List<string>();
            Answer(delegate(Form box) {
                titles.Add(box.Text);
                // Setting DialogResult on a modal form closes it and lets ShowDialog return.
                box.DialogResult = DialogResult.OK;
            });
            return titles;
        }

        /// <summary>
        /// Writes a server list whose only server points at a new folder on the local FTP server.
        /// </summary>
        private Server UseFtpServer(string password) {
            // A new folder per test keeps files left by one test from passing another test's
            // checks.
            string dir = "t" + Guid.NewGuid().ToString("N");
            Server server = new Server("", false, "localhost:" + Environment.GetEnvironmentVariable("EVVETIX_FTP_PORT"),
                                       "home", "", dir, "evvetix", password);
            // The target folder is made directly on disk under EVVETIX_FTP_DIR/home, where Served
            // looks for uploads.
            Directory.CreateDirectory(Served(server, ""));
            Directory.CreateDirectory(Path.Combine(_temp, "evveTix"));
            // The <last> element holds the server's ftp address, so the window starts with this
            // server chosen; the password is written as given.
            System.IO.File.WriteAllText(Path.Combine(_temp, "evveTix/evvetix.xml"), string.Format(
                "<evvetix><last>{0}</last><server><alias></alias><ssl>False</ssl><ftp>{1}</ftp><home>home</home>"
                + "<subdomain></subdomain><dir>{2}</dir><user>evvetix</user><pass>{3}</pass></server></evvetix>",
                server.MakeFtp(), server.Ftp, dir, password));
            return server;
        }

        /// <summary>
        /// An empty name gives the server's folder itself.
        /// </summary>
        private static string Served(Server server, string name) {
            return Path.Combine(Environment.GetEnvironmentVariable("EVVETIX_FTP_DIR"), "home", server.Directory, name);
        }
        #endregion

        [Test]
        public void FirstStartWritesDefaultServerListAndShowsItsServer() {
            _window = new evveTix(new string[0]);
            Assert.IsTrue(System.IO.File.Exists(Path.Combine(_temp, "evveTix/evvetix.xml")));
            Assert.IsTrue(_window.Visible);
            // With no settings folder, the window wrote and chose the built-in example server.
            Assert.AreEqual("Server: ftp://meine-subdomain.meine-domain.de/httpdocs/ordner/", _window.Controls["server_name"].Text);
        }

        [Test]
        public void FilesFromArgumentsAreListedAndARemovedOneLeavesTheQueue() {
            // 2500 bytes show as 2 kB and 10 bytes as 0 kB in the list, so sizes are cut to whole
            // kilobytes.
            System.IO.File.WriteAllBytes("a.txt", new byte[2500]);
            System.IO.File.WriteAllBytes("b.txt", new byte[10]);
            _window = new evveTix(new[] { "a.txt" });
            // "qs" among the names turns on Quickuse and isn't listed as a file.
            _window.AddFiles(new[] { "qs", "b.txt" });
            ListBox list = (ListBox)_window.Controls["files_list"];
            Assert.IsTrue(_window.Quickuse);
            Assert.AreEqual("a.txt (2 kB)|b.txt (0 kB)", string.Join("|", list.Items.Cast<object>()));

            list.SelectedIndex = 0;
            MenuItem(_window, "menu_file", "menu_file_remove_file").PerformClick();
            Assert.AreEqual(1, list.Items.Count);
            // The list and the private queue must still hold the same entries in the same order
            // after the removal.
            CollectionAssert.AreEqual(list.Items, Field<Queue<File>>(_window, "_file_queue"));
        }

        [Test]
        public void ServerListDialogAddsChoosesAndSavesTheServer() {
            _window = new evveTix(new string[0]);
            // Any modal window other than the server list gets OK, so a message box raised during
            // the adding doesn't stall the test.
            Answer(delegate(Form dialog) {
                if (!(dialog is Serverlist)) {
                    dialog.DialogResult = DialogResult.OK;
                    return;
                }
                dialog.Controls["text_ftp"].Text = "example.org";
                dialog.Controls["text_home"].Text = "htdocs";
                dialog.Controls["text_subdomain"].Text = "";
                dialog.Controls["text_directory"].Text = "bilder";
                MenuItem(dialog, "menu_server", "menu_add").PerformClick();
                ((ListBox)dialog.Controls["the_serverlist"]).SelectedItem = "ftp://example.org/htdocs/bilder/";
                MenuItem(dialog, "menu_choose", null).PerformClick();
                MenuItem(dialog, "menu_quit", null).PerformClick();
            });
            MenuItem(_window, "menu_file", "menu_file_server").PerformClick();
            Assert.AreEqual("Server: ftp://example.org/htdocs/bilder/", _window.Controls["server_name"].Text);
            // Typing the new server into the fields left the entry selected before unchanged.
            using (Serverlist again = new Serverlist()) {
                // A new Serverlist reads the saved file back: the chosen server is current, and
                // the example server kept its entry.
                Assert.AreEqual("ftp://example.org/htdocs/bilder/", again.CurrentServer.MakeFtp());
                CollectionAssert.AreEquivalent(new[] { "ftp://meine-subdomain.meine-domain.de/httpdocs/ordner/",
                    "ftp://example.org/htdocs/bilder/" }, Field<ListBox>(again, "the_serverlist").Items);
            }
        }

        [Test]
        public void ServerListReadsIncompleteFilesAndStartsOverFromABrokenOne() {
            // Answering starts before any Serverlist is built, because loading the broken file
            // below shows its error box during construction.
            List<string> messages = AnswerMessages();
            string file = Path.Combine(_temp, "evveTix/evvetix.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // No alias, subdomain, user or pass elements, so the reader must cope with missing
            // fields.
            string server = "<server><ftp>{0}</ftp><home>h</home><dir>d</dir>{1}</server>";
            // Two a.de entries differ only in ssl, and the list shows a.de once, so entries with
            // the same ftp address count as one.
            System.IO.File.WriteAllText(file, "<evvetix>" + string.Format(server, "a.de", "") + string.Format(server, "a.de", "<ssl>True</ssl>")
                + string.Format(server, "b.de", "<ssl>True</ssl>") + "</evvetix>");
            using (Serverlist sl = new Serverlist()) {
                CollectionAssert.AreEqual(new[] { "ftp://a.de/h/d/", "ftp://b.de/h/d/" }, Field<ListBox>(sl, "the_serverlist").Items);
            }

            // An unclosed root makes the file unreadable: one error box is shown and the list
            // starts empty.
            System.IO.File.WriteAllText(file, "<evvetix>");
            using (Serverlist sl = new Serverlist()) {
                CollectionAssert.AreEqual(new[] { "evveTix Fehler" }, messages);
                Field<TextBox>(sl, "text_ftp").Text = "c.de";
                MenuItem(sl, "menu_server", "menu_add").PerformClick();
                MenuItem(sl, "menu_quit", null).PerformClick();
            }
            using (Serverlist sl = new Serverlist()) {
                // Home, subdomain and folder were empty, so the address ends in three slashes.
                CollectionAssert.AreEqual(new[] { "ftp://c.de///" }, Field<ListBox>(sl, "the_serverlist").Items);
            }
        }

        [Test]
        public void HidingShowsTheDropBoxAndShowingHidesIt() {
            _window = new evveTix(new string[0]);
            NotifyIconDropBox box = Field<NotifyIconDropBox>(_window, "_drop_box");
            MenuItem(_window, "menu_options", "menu_options_hide").PerformClick();
            Assert.IsFalse(_window.Visible);
            Assert.IsTrue(box.Visible);
            // The box sits 5 pixels in from the right edge of the primary screen's working area.
            Assert.AreEqual(Screen.PrimaryScreen.WorkingArea.Right - 5, box.Right);

            Tray("context_menu_show");
            Assert.IsTrue(_window.Visible);
            Assert.IsFalse(box.Visible);

            MenuItem(_window, "menu_file", "menu_file_quit").PerformClick();
            // Quitting from the menu also disposes the drop box.
            Assert.IsTrue(box.IsDisposed);
        }

        [Test]
        public void ServerMakesFtpAndWebAddresses() {
            Server plain = new Server("", false, "domain.de", "httpdocs", "", "ordner", "u", "p");
            Assert.AreEqual("ftp://domain.de/httpdocs/ordner/", plain.MakeFtp());
            Assert.AreEqual("http://www.domain.de/ordner/", plain.MakeUrl());
            // A null alias behaves like an empty one here.
            Server sub = new Server(null, false, "domain.de", "httpdocs", "sub", "ordner", "u", "p");
            Assert.AreEqual("ftp://sub.domain.de/httpdocs/ordner/", sub.MakeFtp());
            Assert.AreEqual("http://sub.domain.de/ordner/", sub.MakeUrl());
            // An alias replaces the web address but leaves the ftp address as it was.
            sub.Alias = "http://kurz.example/";
            Assert.AreEqual("http://kurz.example/", sub.MakeUrl());
            Assert.AreEqual("ftp://sub.domain.de/httpdocs/ordner/", sub.MakeFtp());
        }

        [Test]
        public void FileIsNamedAfterTheLastBackslashAndShowsWholeKilobytes() {
            // The name is the text after the last backslash, or the whole text when there is none.
            Assert.AreEqual("b.txt", new File(@"C:\a\b.txt").Name);
            Assert.AreEqual("b.txt", new File("b.txt").Name);
            System.IO.File.WriteAllBytes("c.txt", new byte[999]);
            Assert.AreEqual("c.txt (0 kB)", new File("c.txt").ToString());
        }

        [Test]
        public void UploadFromTheMenuSendsTheQueuedFilesAndCopiesTheirLinks() {
            Server server = UseFtpServer("geheim");
            byte[] data = new byte[5000];
            // A fixed seed keeps the uploaded bytes the same on every run.
            new Random(1).NextBytes(data);
            System.IO.File.WriteAllBytes("a.bin", data);
            System.IO.File.WriteAllText("b.txt", "entfernt");
            _window = new evveTix(new[] { "a.bin", "b.txt" });
            ListBox list = (ListBox)_window.Controls["files_list"];
            // Removing b.txt before the upload checks that a removed file isn't sent.
            list.SelectedIndex = 1;
            MenuItem(_window, "menu_file", "menu_file_remove_file").PerformClick();
            Control status = _window.Controls["current_file_name"];
            string progress = null;
            // Keeps the last progress text, since the window is disposed once the upload ends.
            status.TextChanged += delegate { if (status.Text.Contains("Fortschritt")) progress = status.Text; };
            // With this option checked the window closes itself when the upload is done.
            MenuItem(_window, "menu_options", "close_after_upload").Checked = true;

            MenuItem(_window, "menu_file", "menu_file_start").PerformClick();
            CollectionAssert.AreEqual(data, System.IO.File.ReadAllBytes(Served(server, "a.bin")));
            Assert.IsFalse(System.IO.File.Exists(Served(server, "b.txt")));
            Assert.AreEqual(0, list.Items.Count);
            // 5000 bytes show as 5 kB, while 999 bytes showed as 0 kB above, which fits whole
            // thousands of bytes rounded down.
            StringAssert.EndsWith("Fortschritt: 5/5 kB", progress);
            // The clipboard holds the web address plus file name and a newline for each uploaded
            // file, here only a.bin.
            Assert.AreEqual(server.MakeUrl() + "a.bin\n", Clipboard.GetText());
            Assert.IsTrue(_window.IsDisposed);
        }

        [Test]
        public void QuickUploadSendsTheFilesWithoutTheWindowAndExits() {
            Server server = UseFtpServer("geheim");
            System.IO.File.WriteAllText("a.txt", "eins");
            System.IO.File.WriteAllText("b.txt", "zwei");
            // The program runs in its own mono process with "qs" last and inherits the current
            // folder and environment; it must upload and exit without any input within 60 seconds.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(evveTix).Assembly.Location + "\" a.txt b.txt qs");
            start.UseShellExecute = false;
            using (Process quick = Process.Start(start)) {
                Assert.IsTrue(quick.WaitForExit(60000));
            }
            Assert.AreEqual("eins", System.IO.File.ReadAllText(Served(server, "a.txt")));
            Assert.AreEqual("zwei", System.IO.File.ReadAllText(Served(server, "b.txt")));
        }

        [Test]
        public void FilesDroppedOnTheDropBoxAreUploaded() {
            Server server = UseFtpServer("geheim");
            System.IO.File.WriteAllText("c.txt", "drei");
            _window = new evveTix(new string[0]);
            MenuItem(_window, "menu_options", "menu_options_hide").PerformClick();
            NotifyIconDropBox box = Field<NotifyIconDropBox>(_window, "_drop_box");
            DataObject drop = new DataObject(DataFormats.FileDrop, new[] { "c.txt" });
            // A real drag can't be produced in a test, so the private drop handler is called by
            // reflection with a file drop of c.txt.
            box.GetType().GetMethod("drop_box_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box,
                new object[] { box, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
            // Checked right after the handler returns, so the upload it starts must have ended by
            // then.
            Assert.AreEqual("drei", System.IO.File.ReadAllText(Served(server, "c.txt")));
        }

        [Test]
        public void UploadWithAWrongPasswordStoresNothingAndCopiesNoLink() {
            // The other upload tests use "geheim" as the password.
            Server server = UseFtpServer("falsch");
            System.IO.File.WriteAllText("a.txt", "eins");
            _window = new evveTix(new[] { "a.txt" });
            List<string> messages = AnswerMessages();
            Tray("context_menu_start");
            CollectionAssert.AreEqual(new[] { "evveTix Fehler" }, messages);
            Assert.IsFalse(System.IO.File.Exists(Served(server, "a.txt")));
            // Only absence is checked, because the clipboard may still hold text from an earlier
            // test.
            StringAssert.DoesNotContain("a.txt", Clipboard.GetText());
        }

        [Test]
        public void AFailedFileLeavesTheRestOfTheQueueToUpload() {
            Server server = UseFtpServer("geheim");
            System.IO.File.WriteAllText("weg.txt", "weg");
            System.IO.File.WriteAllText("a.txt", "eins");
            _window = new evveTix(new[] { "weg.txt", "a.txt" });
            // Deleted after being queued, so its upload fails while a.txt behind it is still sent.
            System.IO.File.Delete("weg.txt");
            List<string> messages = AnswerMessages();
            MenuItem(_window, "menu_file", "menu_file_start").PerformClick();
            CollectionAssert.AreEqual(new[] { "evveTix Fehler" }, messages);
            Assert.AreEqual("eins", System.IO.File.ReadAllText(Served(server, "a.txt")));
            // Only the file that arrived has its link copied.
            Assert.AreEqual(server.MakeUrl() + "a.txt\n", Clipboard.GetText());
        }

        [Test]
        public void WithoutAChosenServerTheWindowAsksForOneAndUploadsNothing() {
            Server server = UseFtpServer("geheim");
            string list = Path.Combine(_temp, "evveTix/evvetix.xml");
            // Empties <last>, so the window starts with no server chosen.
            System.IO.File.WriteAllText(list, System.IO.File.ReadAllText(list).Replace("<last>" + server.MakeFtp(), "<last>"));
            System.IO.File.WriteAllText("a.txt", "eins");
            _window = new evveTix(new[] { "a.txt" });
            List<string> messages = new List<string>();
            Answer(delegate(Form dialog) {
                if (dialog is Serverlist) {
                    // Closing the server list without choosing leaves the window without a server.
                    MenuItem(dialog, "menu_quit", null).PerformClick();
                } else {
                    messages.Add(dialog.Text);
                    dialog.DialogResult = DialogResult.OK;
                }
            });
            MenuItem(_window, "menu_file", "menu_file_server").PerformClick();
            Assert.AreEqual("Bitte wählen sie einen Server aus (Datei/Serververwaltung)", _window.Controls["server_name"].Text);
            MenuItem(_window, "menu_file", "menu_file_start").PerformClick();
            CollectionAssert.AreEqual(new[] { "evveTix Fehler" }, messages);
            Assert.IsFalse(System.IO.File.Exists(Served(server, "a.txt")));
        }

        [Test]
        public void ExplorerEntriesAreWrittenAndRemoved() {
            _window = new evveTix(new string[0]);
            // Every question, such as the one the register entry asks, is answered Yes.
            Answer(delegate(Form question) { question.DialogResult = DialogResult.Yes; });
            MenuItem(_window, "menu_options", "menu_options_register").PerformClick();
            using (RegistryKey quick = Registry.ClassesRoot.OpenSubKey(@"*\shell\evveTix_qs\command")) {
                Assert.AreEqual("\"" + Application.ExecutablePath + "\" \"%L\" \"qs\"", quick.GetValue(null));
            }
            using (RegistryKey open = Registry.ClassesRoot.OpenSubKey(@"*\shell\evveTix\command")) {
                Assert.AreEqual("\"" + Application.ExecutablePath + "\" \"%L\"", open.GetValue(null));
            }

            MenuItem(_window, "menu_options", "menu_options_unregister").PerformClick();
            Assert.IsNull(Registry.ClassesRoot.OpenSubKey(@"*\shell\evveTix_qs"));
            Assert.IsNull(Registry.ClassesRoot.OpenSubKey(@"*\shell\evveTix"));
            // Removing an entry that is already gone throws ArgumentException instead of passing
            // silently.
            Assert.Throws<ArgumentException>(delegate { evveTix.UnregisterContextmenuEntry("*", "evveTix"); });
        }

        [Test]
        public void ManualLiesBesideTheProgram() {
            string folder = Path.GetDirectoryName(typeof(evveTix).Assembly.Location);
            // The manual must be copied next to the built program.
            Assert.IsTrue(System.IO.File.Exists(Path.Combine(folder, "manual.pdf")));
        }
    }
}
