namespace evveTix {
using System;
using System.Windows.Forms;

    /// <summary>
    /// Command-line arguments go to the form: file paths, plus optionally "qs".
    /// </summary>
    class MainClass {

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            Application.Run(new evveTix(args));
        }
    }
}
