/*
 * Shows a dialog for keeping a list of server entries, stored as XML in the user's application
 * data folder, and picking one of them. The constructor makes sure the file exists, writing a
 * placeholder entry if needed. It then loads the entries into a Hashtable keyed by each entry's
 * MakeFtp() value; the same values fill the list box. Selecting a list item copies that entry into
 * the edit fields, and each field's change handler writes straight back into the selected entry
 * object, so edits need no apply step. Only menu_quit writes the table back to the file. When
 * Silent is set, the dialog closes itself with OK as soon as it is shown, so the caller can read
 * CurrentServer without user input.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Xml;

namespace evveTix
{
	public class Serverlist : System.Windows.Forms.Form
	{
		/// <summary>
		/// When true, OnShown closes the form at once with DialogResult.OK, so it must be set
		/// before the form is shown.
		/// </summary>
		private bool _silent;
		public bool Silent
		{
			get
			{
				return _silent;
			}
			set 
			{
				_silent = value;
			}
		}
		
		/// <summary>
		/// Set from the file's &lt;last&gt; element on load, by menu_choose_Click, or to the
		/// placeholder on first run. It stays null when &lt;last&gt; names no loaded entry.
		/// </summary>
		private Server _current_server;
		public Server CurrentServer
		{
			get 
			{
				return _current_server;
			}
		}
		
		/// <summary>
		/// Index 0 means plain FTP and index 1 FTPS. The selection handler indexes this with
		/// Convert.ToInt32(Ssl) (false gives 0, true gives 1), so the order must stay.
		/// </summary>
		private string[] _cmb_ssl_yesno = {"FTP", "FTPS"};
		
		private string _evvetixfile = "evvetix.xml";
		
		/// <summary>
		/// Keys are the MakeFtp() values that are also the list box items, so the selected item is
		/// the lookup key.
		/// </summary>
		private Hashtable _server_table;
		
		// The selected entry as it was when selected; the edit fields write into the entry itself.
		private Server _unchanged_server;
		
		public Serverlist ()
		{
			InitializeComponent();
			this.cmb_ssl.Items.AddRange(_cmb_ssl_yesno);
			this.cmb_ssl.SelectedIndex = 0;
			// This handler is attached only after the initial SelectedIndex, while no server is
			// selected yet.
			this.cmb_ssl.SelectedValueChanged+=new EventHandler(cmb_ssl_SelectedValueChanged);
			
			_server_table = new Hashtable();
			this.the_serverlist.SelectedIndexChanged+=new EventHandler(the_serverlist_SelectedIndexChanged);
			this.text_alias.TextChanged+=new EventHandler(text_alias_TextChanged);
			this.text_directory.TextChanged+=new EventHandler(text_directory_TextChanged);
			this.text_ftp.TextChanged+=new EventHandler(text_ftp_TextChanged);
			this.text_home.TextChanged+=new EventHandler(text_home_TextChanged);
			this.text_password.TextChanged+=new EventHandler(text_password_TextChanged);
			this.text_subdomain.TextChanged+=new EventHandler(text_subdomain_TextChanged);
			this.text_user.TextChanged+=new EventHandler(text_user_TextChanged);

			// Stays No unless menu_quit_Click or silent OnShown changes it.
			this.DialogResult = DialogResult.No;
			
			// File Path for Configuration file
			_evvetixfile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) 
								+ @"\evveTix";
			
			// Create evvetix directory in user profile, if not existing
			if(!Directory.Exists(_evvetixfile))
				Directory.CreateDirectory(_evvetixfile);
			
			// The final path is ApplicationData\evveTix\evvetix.xml.
			_evvetixfile += @"\evvetix.xml";
			
			// Write a default file, if it is not existing
			if(!System.IO.File.Exists(_evvetixfile))
			{
				// On first run, this entry becomes the current server, so SaveServerList writes it
				// as <last> and loading makes it current again.
				_current_server = new Server("änder mich",false,"meine-domain.de","httpdocs",
				                             "meine-subdomain","ordner","benutzername","password");
				_server_table.Add(_current_server.MakeFtp(),_current_server);
				SaveServerList();
			}
			
			// LoadServerlist clears the placeholder setup above and rebuilds everything from the
			// file.
			LoadServerlist();
			
			// This fires the_serverlist_SelectedIndexChanged, which fills the fields and takes the
			// unchanged snapshot.
			if(this.the_serverlist.Items.Count > 0)
				this.the_serverlist.SelectedIndex = 0;
		}
		
		/// <summary>
		/// The field handlers all follow one pattern. While the selection handler fills the fields,
		/// each of them writes the value just read back into the same entry.
		/// </summary>
		private void text_user_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).User = this.text_user.Text;
		}

		private void text_subdomain_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Subdomain = this.text_subdomain.Text;
		}
		
		private void text_password_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Password = this.text_password.Text;
		}
		
		private void text_home_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Home = this.text_home.Text;
		}
		
		private void text_ftp_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Ftp = this.text_ftp.Text;
		}
		
		private void text_directory_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Directory = this.text_directory.Text;
		}
		
		private void text_alias_TextChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Alias = this.text_alias.Text;
		}
		
		/// <summary>
		/// Ssl becomes true only when the selected item is the "FTPS" string.
		/// </summary>
		private void cmb_ssl_SelectedValueChanged(object sender, EventArgs e)
		{
			if(this.the_serverlist.SelectedItem != null)
				(_server_table[this.the_serverlist.SelectedItem] as Server).Ssl = (this.cmb_ssl.SelectedItem as string == _cmb_ssl_yesno[1]);
		}

		
		/// <summary>
		/// In silent mode the form never waits for the user; base.OnShown and its Shown event are
		/// skipped.
		/// </summary>
		protected override void OnShown(EventArgs e)
		{
			if(_silent)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			} else {
				base.OnShown(e);
			}
		}
		
		/// <summary>
		/// On any exception the message box appears. Entries added before the failure remain, and
		/// the current server stays null.
		/// </summary>
		private void LoadServerlist()
		{
			_current_server = null;
			_server_table.Clear();
			this.the_serverlist.Items.Clear();
			
			try  {
				XmlDocument doc = new XmlDocument();
				// With no resolver, external resources referenced by the document are not fetched.
				doc.XmlResolver = null;
				
				doc.Load(_evvetixfile);
				
				// A missing <last> is read as "", which names no server.
				string last_ftp = XmlGetNodeText(doc.DocumentElement,"last");
				
				// GetElementsByTagName matches <server> elements at any depth, not only under the
				// root.
				XmlNodeList servers = doc.GetElementsByTagName("server");
				
				for(int i=0;i<servers.Count;i++)
				{
					string alias = XmlGetNodeText(servers[i],"alias");
					// A missing <ssl> yields "", which is read as false.
					bool ssl;
					bool.TryParse(XmlGetNodeText(servers[i],"ssl"), out ssl);
					string ftp = XmlGetNodeText(servers[i],"ftp");
					string home = XmlGetNodeText(servers[i],"home");
					string subdomain = XmlGetNodeText(servers[i],"subdomain");
					string dir = XmlGetNodeText(servers[i],"dir");
					string user = XmlGetNodeText(servers[i],"user");
					string pass = XmlGetNodeText(servers[i],"pass");
					
					Server cur_server = new Server(alias,ssl,ftp,home,subdomain,dir,user,pass);
					// An entry with the key of an earlier one is skipped.
					if(_server_table.ContainsKey(cur_server.MakeFtp()))
						continue;
					_server_table.Add(cur_server.MakeFtp(),cur_server);
					this.the_serverlist.Items.Add(cur_server.MakeFtp());
				}
				
				// The Hashtable indexer returns null for an absent key, so an empty or unknown
				// <last> leaves no current server.
				_current_server = (Server)_server_table[last_ftp];
				
			} catch (Exception e)  {
				MessageBox.Show("Fehler beim Einlesen der Serverliste:\n" + e.Message,
				                "evveTix Fehler");
			}
		}
		
		/// <summary>
		/// The name is used as an XPath relative to node. A missing element makes SelectSingleNode
		/// return null, and the resulting exception is turned into "".
		/// </summary>
		private string XmlGetNodeText(XmlNode node, string name)
		{
			try {
				return node.SelectSingleNode(name).InnerText;
			} catch {
				return "";
			}
		}
		
		private void SaveServerList()
		{
			// This stream is opened outside the try, so an error opening the file reaches the
			// caller rather than the message box.
			StreamWriter w = new StreamWriter(_evvetixfile);
			
			try {
				
				w.WriteLine("<evvetix>");
				// With no current server, <last> stays empty.
				w.WriteLine("\t<last>" + (_current_server == null ? "" : SecurityElement.Escape(_current_server.MakeFtp())) + "</last>");
				
				// Entries are written in Hashtable enumeration order, which need not match the
				// list box order.
				foreach(Server s in _server_table.Values)
				{
					w.WriteLine("\t<server>");
					w.WriteLine("\t\t<alias>" + SecurityElement.Escape(s.Alias) + "</alias>");
					// bool.ToString gives "True" or "False", which bool.TryParse reads back on
					// load.
					w.WriteLine("\t\t<ssl>" + s.Ssl.ToString() + "</ssl>");
					w.WriteLine("\t\t<ftp>" + SecurityElement.Escape(s.Ftp) + "</ftp>");
					w.WriteLine("\t\t<home>" + SecurityElement.Escape(s.Home) + "</home>");
					w.WriteLine("\t\t<subdomain>" + SecurityElement.Escape(s.Subdomain) + "</subdomain>");
					w.WriteLine("\t\t<dir>" + SecurityElement.Escape(s.Directory) + "</dir>");
					w.WriteLine("\t\t<user>" + SecurityElement.Escape(s.User) + "</user>");
					w.WriteLine("\t\t<pass>" + SecurityElement.Escape(s.Password) + "</pass>");
					w.WriteLine("\t</server>");
					
				}
				
				w.WriteLine("</evvetix>");
				
			} catch (Exception e) {
				MessageBox.Show("Fehler beim Speichern der Serverliste:\n" + e.Message,
				                "evveTix Fehler");
				
			}
			
			w.Close();
		}
		
		
		private void the_serverlist_SelectedIndexChanged(object sender, EventArgs e)
		{
			try {
				Server s = _server_table[this.the_serverlist.SelectedItem] as Server;
				// The snapshot is copied before the fields are filled, because filling them fires
				// the write-back handlers on the live entry.
				_unchanged_server = new Server(s.Alias,s.Ssl,s.Ftp,s.Home,s.Subdomain,s.Directory,s.User,s.Password);
				this.text_alias.Text = s.Alias;
				this.cmb_ssl.SelectedItem = _cmb_ssl_yesno[Convert.ToInt32(s.Ssl)];
				this.text_ftp.Text = s.Ftp;
				this.text_subdomain.Text = s.Subdomain;
				this.text_home.Text = s.Home;
				this.text_directory.Text = s.Directory;
				this.text_user.Text = s.User;
				this.text_password.Text = s.Password;
			} catch {
			}
		}
		
		private void menu_quit_Click(object sender, System.EventArgs e)
		{
			// Only the item named menu_quit saves and returns OK. Any other ToolStripMenuItem
			// routed here returns Cancel without saving.
			if((sender as ToolStripMenuItem).Name == "menu_quit")	{
				SaveServerList();
				
				this.DialogResult = DialogResult.OK;
			} else {
				this.DialogResult = DialogResult.Cancel;
			}
			
			this.Close();
		}

		private void menu_choose_Click(object sender, System.EventArgs e)
		{
			try {
				// With no selection, the Hashtable indexer gets a null key and throws, which leads
				// to the message. The choice only reaches the file as <last> when menu_quit saves.
				_current_server = (Server)_server_table[the_serverlist.SelectedItem];
			} catch {
				MessageBox.Show("Kein Server Eintrag ausgewählt.",
				                "evveTix Fehler");
			}
			
		}
		
		private void menu_add_Click(object sender, System.EventArgs e)
		{
			if(!string.IsNullOrEmpty(text_ftp.Text))
			{
				try {
					// The new entry is built from the fields, which by now also hold the selected
					// entry's edited data.
					bool ssl = (cmb_ssl.SelectedItem as string == _cmb_ssl_yesno[1]);
					Server new_server = new Server(text_alias.Text,ssl,text_ftp.Text,text_home.Text,
					                               text_subdomain.Text,text_directory.Text,
					                               text_user.Text,text_password.Text);
					
					// Hashtable.Add throws on a duplicate key. The catch then reports it before
					// the list box is touched.
					_server_table.Add(new_server.MakeFtp(),new_server);
					this.the_serverlist.Items.Add(new_server.MakeFtp());
					// The typed data went into the selected entry too, which gets its old data
					// back. The new entry is selected, as the fields show its data.
					if(this.the_serverlist.SelectedItem != null) {
						// If the current server is the edited entry object, it is moved to the
						// snapshot so it still matches what the table holds.
						if(_current_server == _server_table[this.the_serverlist.SelectedItem])
							_current_server = _unchanged_server;
						_server_table[this.the_serverlist.SelectedItem] = _unchanged_server;
					}
					// Selecting by value fires the selection handler for the new entry and takes a
					// fresh snapshot.
					this.the_serverlist.SelectedItem = new_server.MakeFtp();
					
				} catch (Exception ex) {
					MessageBox.Show("Fehler beim Hinzufügen: " + ex.Message,
					                "evveTix Fehler");
				}
				
			} else	{
				MessageBox.Show("Keine Server FTP URL angegeben.",
				                "evveTix Fehler");
			}
			
		}

		private void menu_remove_Click(object sender, EventArgs e)
		{
			try {
				// With no selection, Hashtable.Remove gets a null key and throws, which leads to
				// the message. The removal reaches the file only when menu_quit saves.
				_server_table.Remove(this.the_serverlist.SelectedItem);
				this.the_serverlist.Items.Remove(this.the_serverlist.SelectedItem);
			} catch {
				MessageBox.Show("Kein Server Eintrag ausgewählt.",
				                "evveTix Fehler");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Only the menu clicks are wired in InitializeComponent. The list box, text box and combo
		/// box handlers are attached in the constructor after it runs.
		/// </summary>
		System.Windows.Forms.ListBox the_serverlist;
		System.Windows.Forms.MenuStrip menu;
		System.Windows.Forms.ToolStripMenuItem menu_server;
		System.Windows.Forms.ToolStripMenuItem menu_choose;
		System.Windows.Forms.ToolStripMenuItem menu_quit;
		System.Windows.Forms.TextBox text_ftp;
		System.Windows.Forms.TextBox text_subdomain;
		System.Windows.Forms.TextBox text_home;
		System.Windows.Forms.TextBox text_directory;
		System.Windows.Forms.Label label2;
		System.Windows.Forms.Label label3;
		System.Windows.Forms.Label label4;
		System.Windows.Forms.TextBox text_user;
		System.Windows.Forms.Label label5;
		System.Windows.Forms.TextBox text_password;
		System.Windows.Forms.Label label6;
		System.Windows.Forms.ComboBox cmb_ssl;
		System.Windows.Forms.Label label1;
		System.Windows.Forms.TextBox text_alias;
		System.Windows.Forms.ToolStripMenuItem menu_add;
		System.Windows.Forms.ToolStripMenuItem menu_remove;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Serverlist));
			this.the_serverlist = new System.Windows.Forms.ListBox();
			this.menu = new System.Windows.Forms.MenuStrip();
			this.menu_server = new System.Windows.Forms.ToolStripMenuItem();
			this.menu_add = new System.Windows.Forms.ToolStripMenuItem();
			this.menu_remove = new System.Windows.Forms.ToolStripMenuItem();
			this.menu_choose = new System.Windows.Forms.ToolStripMenuItem();
			this.menu_quit = new System.Windows.Forms.ToolStripMenuItem();
			this.text_ftp = new System.Windows.Forms.TextBox();
			this.text_subdomain = new System.Windows.Forms.TextBox();
			this.text_home = new System.Windows.Forms.TextBox();
			this.text_directory = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.text_user = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.text_password = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.cmb_ssl = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.text_alias = new System.Windows.Forms.TextBox();
			this.menu.SuspendLayout();
			this.SuspendLayout();
			// 
			// the_serverlist
			// 
			this.the_serverlist.FormattingEnabled = true;
			this.the_serverlist.Location = new System.Drawing.Point(0, 27);
			this.the_serverlist.Name = "the_serverlist";
			this.the_serverlist.ScrollAlwaysVisible = true;
			this.the_serverlist.Size = new System.Drawing.Size(284, 56);
			this.the_serverlist.TabIndex = 0;
			// 
			// menu
			// 
			this.menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.menu_server,
									this.menu_choose,
									this.menu_quit});
			this.menu.Location = new System.Drawing.Point(0, 0);
			this.menu.Name = "menu";
			this.menu.Size = new System.Drawing.Size(284, 24);
			this.menu.TabIndex = 1;
			this.menu.Text = "menuStrip1";
			// 
			// menu_server
			// 
			this.menu_server.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.menu_add,
									this.menu_remove});
			this.menu_server.Name = "menu_server";
			this.menu_server.Size = new System.Drawing.Size(51, 20);
			this.menu_server.Text = "Server";
			// 
			// menu_add
			// 
			this.menu_add.Name = "menu_add";
			this.menu_add.Size = new System.Drawing.Size(136, 22);
			this.menu_add.Text = "Hinzufügen";
			this.menu_add.Click += new System.EventHandler(this.menu_add_Click);
			// 
			// menu_remove
			// 
			this.menu_remove.Name = "menu_remove";
			this.menu_remove.Size = new System.Drawing.Size(136, 22);
			this.menu_remove.Text = "Entfernen";
			this.menu_remove.Click += new System.EventHandler(this.menu_remove_Click);
			// 
			// menu_choose
			// 
			this.menu_choose.Name = "menu_choose";
			this.menu_choose.Size = new System.Drawing.Size(77, 20);
			this.menu_choose.Text = "Auswählen";
			this.menu_choose.Click += new System.EventHandler(this.menu_choose_Click);
			// 
			// menu_quit
			// 
			this.menu_quit.Name = "menu_quit";
			this.menu_quit.Size = new System.Drawing.Size(49, 20);
			this.menu_quit.Text = "Fertig";
			this.menu_quit.Click += new System.EventHandler(this.menu_quit_Click);
			// 
			// text_ftp
			// 
			this.text_ftp.Location = new System.Drawing.Point(87, 115);
			this.text_ftp.Name = "text_ftp";
			this.text_ftp.Size = new System.Drawing.Size(185, 20);
			this.text_ftp.TabIndex = 2;
			// 
			// text_subdomain
			// 
			this.text_subdomain.Location = new System.Drawing.Point(87, 141);
			this.text_subdomain.Name = "text_subdomain";
			this.text_subdomain.Size = new System.Drawing.Size(185, 20);
			this.text_subdomain.TabIndex = 3;
			// 
			// text_home
			// 
			this.text_home.Location = new System.Drawing.Point(87, 167);
			this.text_home.Name = "text_home";
			this.text_home.Size = new System.Drawing.Size(185, 20);
			this.text_home.TabIndex = 4;
			// 
			// text_directory
			// 
			this.text_directory.Location = new System.Drawing.Point(87, 193);
			this.text_directory.Name = "text_directory";
			this.text_directory.Size = new System.Drawing.Size(185, 20);
			this.text_directory.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(12, 144);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "Subdomain";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 170);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(35, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Home";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 196);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(39, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "Ordner";
			// 
			// text_user
			// 
			this.text_user.Location = new System.Drawing.Point(87, 219);
			this.text_user.Name = "text_user";
			this.text_user.Size = new System.Drawing.Size(185, 20);
			this.text_user.TabIndex = 10;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 222);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(49, 13);
			this.label5.TabIndex = 11;
			this.label5.Text = "Benutzer";
			// 
			// text_password
			// 
			this.text_password.Location = new System.Drawing.Point(87, 245);
			this.text_password.Name = "text_password";
			this.text_password.PasswordChar = '*';
			this.text_password.Size = new System.Drawing.Size(185, 20);
			this.text_password.TabIndex = 12;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(12, 248);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(50, 13);
			this.label6.TabIndex = 13;
			this.label6.Text = "Passwort";
			// 
			// cmb_ssl
			// 
			this.cmb_ssl.FormattingEnabled = true;
			this.cmb_ssl.Location = new System.Drawing.Point(15, 115);
			this.cmb_ssl.Name = "cmb_ssl";
			this.cmb_ssl.Size = new System.Drawing.Size(57, 21);
			this.cmb_ssl.TabIndex = 15;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 92);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(29, 13);
			this.label1.TabIndex = 16;
			this.label1.Text = "Alias";
			// 
			// text_alias
			// 
			this.text_alias.Location = new System.Drawing.Point(87, 89);
			this.text_alias.Name = "text_alias";
			this.text_alias.Size = new System.Drawing.Size(185, 20);
			this.text_alias.TabIndex = 17;
			// 
			// Serverlist
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 274);
			this.Controls.Add(this.text_alias);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmb_ssl);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.text_password);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.text_user);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.text_directory);
			this.Controls.Add(this.text_home);
			this.Controls.Add(this.text_subdomain);
			this.Controls.Add(this.text_ftp);
			this.Controls.Add(this.the_serverlist);
			this.Controls.Add(this.menu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menu;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(300, 310);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(300, 310);
			this.Name = "Serverlist";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Serverliste - evveTix";
			this.menu.ResumeLayout(false);
			this.menu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
