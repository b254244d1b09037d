/*
 * Holds the connection settings for one remote site and builds two addresses from them: a web URL
 * for browsing and an FTP path for uploads. Both addresses use the same host, subdomain and
 * directory fields, and the FTP path also inserts the home folder.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace evveTix {
    public class Server {
        private string _alias = "";
        private bool _ssl;
        private string _ftp = "";
        private string _home = "";
        private string _subdomain = "";
        private string _directory = "";
        private string _user = "";
        private string _password = "";

        public Server(string alias, bool ssl, string ftp, string home, string subdomain, string directory, string user, string password) {
            _alias = alias;
            _ssl = ssl;
            _ftp = ftp;
            _home = home;
            _subdomain = subdomain;
            _directory = directory;
            _user = user;
            _password = password;
        }

        public string Alias { get { return _alias; } set { _alias = value; } }
        public bool Ssl { get { return _ssl; } set { _ssl = value; } }
        public string Ftp { get { return _ftp; } set { _ftp = value; } }
        public string Home { get { return _home; } set { _home = value; } }
        public string Subdomain { get { return _subdomain; } set { _subdomain = value; } }
        public string Directory { get { return _directory; } set { _directory = value; } }
        public string User { get { return _user; } set { _user = value; } }
        public string Password { get { return _password; } set { _password = value; } }

        public string MakeUrl() {
            return (!String.IsNullOrEmpty(_alias)) ? _alias
                : (!String.IsNullOrEmpty(_subdomain)) ?
                    "http://" + _subdomain + "." + _ftp + "/" + _directory + "/"
                    : "http://www." + _ftp + "/" + _directory + "/";
        }
        public string MakeFtp() {
            return (!String.IsNullOrEmpty(_subdomain)) ?
                    "ftp://" + _subdomain + "." + _ftp + "/" + _home + "/" + _directory + "/"
                    : "ftp://" + _ftp + "/" + _home + "/" + _directory + "/";
        }
    }
}
