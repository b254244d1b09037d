/*
 * Starts the application by building the main form from the command-line arguments and then either
 * running it or discarding it. Any exception thrown while building or running the form lands in a
 * single handler. The handler shows the message in a dialog and then lets the user save a text
 * report with the message and stack trace.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace evveTix
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                evveTix db = new evveTix(args);

                // When Quickuse is set, no message loop is started and the form is only disposed.
                if (!db.Quickuse)
                    Application.Run(db);
                else
                    db.Dispose();
            }
            catch (Exception error)
            {
                MessageBox.Show("Ein unerwarteter Fehler ist aufgetreten:\n\n" + error.Message + "\n\nBitte wenden sie sich an support@uploader.example falls der Fehler wiederholt auftritt.\nSie können eine Datei mit weiteren Informationen zum aufgetretenen Fehler nach dem Klick auf OK speichern.\nDanke.", "evveTix Unerwarteter Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // The save dialog opens on the desktop with a default file name, and nothing is
                // written if the user cancels.
                string desktopdir = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = desktopdir;
                sfd.Title = "Wählen sie einen Speicherort für die Fehler Informations Datei...";
                sfd.Filter = "evveTix Fehler Text Datei|*.txt";
                sfd.FileName = "evveTix.txt";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The writer is closed explicitly after the last line, which flushes the
                    // report to disk.
                    StreamWriter sw = new StreamWriter(sfd.FileName);
                    sw.Write("evveTix v1.5 (14. Dezember 2008)\n(c) 2008 Max Mustermann - www.uploader.example\r\n");
                    sw.WriteLine("(" + DateTime.Now.ToLongDateString() + ", " + DateTime.Now.ToLongTimeString() + ")");
                    sw.WriteLine("Bitte wenden sie sich mit dieser Datei an support@uploader.example.");
                    sw.WriteLine("");
                    sw.WriteLine("Message:");
                    sw.WriteLine(error.Message);
                    sw.WriteLine("");
                    sw.WriteLine("Stacktrace:");
                    sw.WriteLine(error.StackTrace);
                    sw.Close();
                }
                sfd.Dispose();
            }
        }


    }
}
