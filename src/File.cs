/*
 * Wraps a file path, derives a display name from the text after the last backslash, and keeps a
 * FileInfo for the same path so that ToString can report the size.
 */
using System;
using System.IO;

namespace evveTix
{
    public class File
    {
        private string _path;
        private string _name;
        private FileInfo _file_info;

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public FileInfo FileInfo
        {
            get { return _file_info; }
        }

        public File(string path)
        {
            _path = path;

            try
            {
                // With "C:\a\b.txt", LastIndexOf gives 4, so Substring(5, 5) yields "b.txt"; with
                // no backslash it gives -1, so the whole path is kept.
                _name = path.Substring(path.LastIndexOf("\\") + 1, path.Length - path.LastIndexOf("\\") - 1);
            }
            catch  
            {
                _name = path;
            }

            _file_info = new FileInfo(path);
        }

        public override string ToString()
        {
            // Integer division by 1000: a 1500-byte file shows "1 kB", and files under 1000 bytes
            // show "0 kB".
            return _name + " (" + _file_info.Length / 1000 + " kB)";
        }
    }
}
