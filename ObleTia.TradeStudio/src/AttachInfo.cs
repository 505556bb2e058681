/*
 * Keeps an attachment's text in a file named by its GUID, inside an Attachments folder next to the
 * application. Both constructors find and create that folder first. The GUID constructor then
 * reads the file at once, and Save, Load and Delete all act on that same path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ObleTia.TradeStudio
{
	internal class AttachInfo
	{
		private string _attach;
		private string _name;
		private Guid _attGuid;
		private string _path;

        private void checkPath()
        {
            // Drops an optional leading file: scheme and its slashes, so a URI-style startup path
            // becomes a plain folder path.
            Match m = Regex.Match(Application.StartupPath, @"^(file:/+)?(?<path>.*)$");
            _path = Regex.Replace(m.Groups["path"].Value, @"/", @"\") + @"\Attachments\";
		    if (!System.IO.Directory.Exists(_path))
			{
				System.IO.Directory.CreateDirectory(_path);
			}
		}

		public AttachInfo(string name)
		{
			checkPath();
			_attGuid = Guid.NewGuid();
			_name = name;
		}

		public AttachInfo(Guid attGuid)
		{
			checkPath();		
			_attGuid = attGuid;
			// The file for this GUID must already exist, because it is read here.
			Load();
		}

		public void Save()
		{
			// Overwrites any earlier content. Only the text is written, so Name is not kept in the
			// file.
			StreamWriter sw = new StreamWriter(_path + _attGuid, false);
			sw.Write(_attach);
			sw.Close();
		}

		public void Load()
		{
			StreamReader sr = new StreamReader(_path + _attGuid);
			_attach = sr.ReadToEnd();
			sr.Close();
		}

		public void Delete()
		{
			File.Delete(_path + _attGuid);
		}

		public string Attach
		{
			get
			{
				return _attach;
			}
			set
			{
				_attach = value;
			}
		}
	
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}
	
		public Guid AttGuid
		{
			get
			{
				return _attGuid;
			}
			set
			{
				_attGuid = value;
			}
		}

	}

	/// <summary>
	/// Carries the TradeDocState linked to an attachment click.
	/// </summary>
	public class AttachClickedEventArgs : EventArgs
	{
		private TradeDocState state;
		public AttachClickedEventArgs(TradeDocState state)
		{
			this.state = state;
		}
		public TradeDocState State
		{
			get
			{
				return state;
			}
		}

	}
}
