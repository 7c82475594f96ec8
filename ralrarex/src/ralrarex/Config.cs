/*
 * Stores every option as a string row in an in-memory DataSet table keyed by id, and converts
 * values to and from bool and int at the edges. The constructor builds only the empty table. Load
 * then fills it from the XML file, or from the built-in defaults when no file exists or it cannot
 * be read. Reads never throw: a null id, a missing key or an unreadable value returns the caller's
 * default. Save writes the table to the path chosen by FileName, or, when CanSave is false,
 * removes that file and a folder left without files.
 */
using System;
using System.IO;
using System.Data;
using System.Management;
using System.Windows.Forms;
using System.Text;
using System.Drawing;
using System.Collections;
using Microsoft.Win32;

namespace ralrarex
{
	internal sealed class Config
	{
		/// <summary>
		/// Holds the single table built by Init. While it is null, getters return their defaults
		/// and setters do nothing.
		/// </summary>
		DataSet config = null;

		/// <summary>
		/// Load sets this to false when no file exists, so Save then deletes instead of writing
		/// until something sets it back to true.
		/// </summary>
		bool    canSave = true;

		internal Config()
		{
			Init();
		}

		internal bool GetBool(string id, bool defVal)
		{
			string df = defVal ? "true" : "false";
			string val = GetString(id, df);
			// Only a case-insensitive "true" counts. Any other stored text, such as "yes" or "1",
			// reads as false even when defVal is true.
			if (val.ToLower().Equals("true")) {
				return true;
			}
			return false;
		}

		internal void SetBool(string id, bool val)
		{
			SetString(id, val ? "true" : "false");
		}

		internal int GetInt(string id, int defVal)
		{
			string df = defVal.ToString();
			string val = GetString(id, df);
			// A stored value such as "12abc", or one beyond the Int32 range, makes Convert throw.
			// The exception is swallowed and defVal is returned.
			try {
				return Convert.ToInt32(val);
			} catch(Exception) {
			}

			return defVal;
		}

		internal void SetInt(string id, int val)
		{
			SetString(id, val.ToString());
		}

		internal string GetString(string id, string defVal)
		{
			if (id == null || config == null) {
				return defVal;
			}

			try {
				// The lookup relies on the primary key set in Init. If the table or a column is
				// missing, the exception is swallowed and the default is returned.
				DataRow row = config.Tables[TABLE_NAME].Rows.Find(id);
				if (row == null) {
					return defVal;
				}

				// A DBNull value fails this cast and lands in the catch, so it also yields defVal.
				string str = (string)row[COLUMN_VALUE];
				if (str == null) {
					return defVal;
				}
				
				return str;
			} catch(Exception) {
			}

			return defVal;
		}

		internal void SetString(string id, string val)
		{
			if (id == null || config == null) {
				return;
			}

			// Null is stored as an empty string, so a later GetString returns "" rather than the
			// caller's default.
			string nval = val == null ? "" : val;

			// Unlike GetString, errors here are not caught. A new id is added as a row that
			// already holds the value, so the assignment below only changes existing rows.
			DataRow row = config.Tables[TABLE_NAME].Rows.Find(id);
			if (row == null) {
				row = config.Tables[TABLE_NAME].Rows.Add(new object[] {id, nval});
			}
			if (row != null) {
				row[COLUMN_VALUE] = nval;
			}
		}

		/// <summary>
		/// Builds the schema that ReadXml loads into and that Rows.Find needs: one table with a
		/// unique string id as primary key, plus a string value.
		/// </summary>
		void Init()
		{
			config = new DataSet("belteren");

			DataTable configTable = new DataTable(TABLE_NAME);
			DataColumn configId = configTable.Columns.Add(COLUMN_ID, typeof(System.String));
			configId.Unique = true;
			configTable.Columns.Add(COLUMN_VALUE, typeof(System.String));

			// Without a primary key Rows.Find throws, and every GetString call would end in the
			// caller's default.
			configTable.PrimaryKey = new DataColumn[] {
				configId
			};

			config.Tables.Add(configTable);
		}

		void AddDefaults()
		{
			if (config == null) {
				return;
			}

			// Rows are cleared first because the unique id would reject a second row for a key
			// already read. Clearing also means a partly read file leaves nothing behind.
			config.Tables[TABLE_NAME].Rows.Clear();

			config.Tables[TABLE_NAME].Rows.Add(new object [] {CFM_EXIT, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {CFM_CREG, "true"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {CFM_RUN, "true"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {REN_TMP, "true"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {CHK_UPD, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {SLIDE_DEFTIME, "2"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {CFM_SLIDE, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {USE_ICON, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {ICON_PATH, ""});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {TREE_RCLICK, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {CFM_LINK, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {GOTO_FILE, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {SLIDE_DIRS, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {COMPARE_COMPATIBLE, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {COMPARE_ENCRYPT_IDX, "false"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {HIDE_MOUSE, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {ZIP_SUFF, ".jar"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {FILE_ENC, "true"});
			
			// The colour is kept as its signed ARGB integer in text. For opaque black that is
			// -16777216, which can be read back with GetInt.
			config.Tables[TABLE_NAME].Rows.Add(new object [] {VIEW_BGCOLOR, Color.Black.ToArgb().ToString()});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {TIME_ACTIVE, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {TIME_TIME, "60"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {TIME_NOSTOP, "false"});
			
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_ENABLE, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_PROG, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_ARGS, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_DIR, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_NOWIN, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_S_ERRS, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_ENABLE, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_PROG, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_ARGS, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_DIR, ""});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_NOWIN, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {RUN_E_ERRS, "true"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {WIPE_FAST, "false"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {COMP_METHOD, "0"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {UNZIP_CREATEDIRS, "true"});
			config.Tables[TABLE_NAME].Rows.Add(new object [] {UNZIP_SKIPFILES, "false"});

			config.Tables[TABLE_NAME].Rows.Add(new object [] {SLIDE_FULLSCREEN, "true"});
			
			config.Tables[TABLE_NAME].Rows.Add(new object [] {CHK_EFS, "true"});

		}

		/// <summary>
		/// Decides whether Save writes the file or deletes it. Load sets it again on every call.
		/// </summary>
		internal bool CanSave {
			get {
				return canSave;
			}

			set {
				canSave = value;
			}
		}

		internal void Load()
		{
			if (!FileExists()) {
				CanSave = false; // Do not overwrite defaults

				// No config file, config table recreated with defaults
				AddDefaults();
				return;
			}

			try {
				CanSave = true;
				string name = FileName();

				// ReadXml fills the schema built by Init. Keys absent from the file are not added
				// from AddDefaults, so their getters fall back to the caller's defVal.
				config.ReadXml(name);
				try {
					DirUtils.SetFileTime(name);
				} catch(Exception) {
				}
			} catch(Exception) {
				// Any read failure replaces whatever was read with the full default set. CanSave
				// stays true here, so the next Save overwrites the unreadable file.
				AddDefaults();
			}
		}

		internal void Save()
		{
			// With saving off, the file is removed through DeleteFile. Its folder is then handed
			// to DeleteDirFile when no files remain in it.
			if (!CanSave) {
				if (FileExists()) {
					string name = FileName();

					string path = Path.GetDirectoryName(name);

					DeleteFile deleter = new DeleteFile();
					deleter.Delete(name);

					string[] files = Directory.GetFiles(path);
					if (name == null || files.Length <= 0) {
						ArrayList all = null;
						deleter.DeleteDirFile(path, ref all, null);
					}
				}
				return;
			}

			if (config == null) {
				return;
			}

			string fname = FileName();

			string pth = Path.GetDirectoryName(fname);
			// CreateDirectory does nothing when the folder already exists, and creates the BELTEREN
			// folder on the first save.
			Directory.CreateDirectory(pth);

			// WriteXml errors are not caught and reach the caller. Only a failure to set the file
			// time is ignored.
			config.WriteXml(fname);
			try {
				DirUtils.SetFileTime(fname);
			} catch(Exception) {
			}
		}

		static internal bool FileExists()
		{
			return File.Exists(FileName());
		}

		/// <summary>
		/// Picks the path in this order: a non-empty custom path from Utils.pre, then the
		/// machine-wide folder when the license type matches LICENSE_TYPE_MACHINE, otherwise the
		/// per-user local application data folder.
		/// </summary>
		static internal string FileName()
		{
			// Any exception while reading Utils.pre ends in the per-user path below. This includes
			// an unset license type, because ToLower on a null type throws.
			try {
				if (Utils.pre != null) {
					string custom = Utils.pre.GetValue(PreInit.CONFIG_PATH);
					if (custom != null && custom.Length > 0) {
						return custom;
					}
					string type = Utils.pre.GetValue(PreInit.LICENSE_TYPE);
					if (type != null) {
						type = type.Trim().ToLower();
					}

					if (type.ToLower().Equals(PreInit.LICENSE_TYPE_MACHINE)) {
						string special = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
						if (!special.EndsWith("\\")) {
							special += "\\";
						}
						special += "BELTEREN\\belteren.conf";
						return special;
					}
				}
			} catch(Exception) {
			}

			// A trailing backslash is added only when missing. A folder with or without one
			// therefore yields the folder, then BELTEREN\belteren.conf, with a single separator.
			string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			if (!path.EndsWith("\\")) {
				path += "\\";
			}
			path += "BELTEREN\\belteren.conf";
			return path;
		}

		/// <summary>
		/// Reads the shared Utils.config instance rather than this object. Returns null when the
		/// custom icon is off or its file does not exist.
		/// </summary>
		static internal Icon GetIcon()
		{
			Icon retVal = null;

			if (Utils.config.GetBool(USE_ICON, false)) {
				string pth = Utils.config.GetString(ICON_PATH, "");
				if (pth != null && File.Exists(pth)) {
					retVal = ListImage.GetFileIcon(pth);
					return retVal;
				}
			}

			// Default
			return retVal;
		}

		/// <summary>
		/// These names also name the table and columns in the XML file, so changing them stops
		/// existing files from matching the table.
		/// </summary>
		const string TABLE_NAME     = "config";
		const string COLUMN_ID      = "id";
		const string COLUMN_VALUE   = "value";

		/// <summary>
		/// Each value is the id stored in the file. Renaming one leaves an existing setting
		/// unmatched, so it reads as the caller's default.
		/// </summary>
		internal static readonly  string    CFM_EXIT                = "confirmExit";
		internal static readonly  string    CFM_CREG                = "cleanReg";
		internal static readonly  string    CFM_RUN                 = "confirmRun";
		internal static readonly  string    REN_TMP                 = "renameTemp";
		internal static readonly  string    CHK_EFS                 = "requireEFS";
		internal static readonly  string    CHK_UPD                 = "checkUpdate";
		internal static readonly  string    SLIDE_DEFTIME           = "slideDefTimeSec";
		internal static readonly  string    CFM_SLIDE               = "confirmSlide";
		internal static readonly  string    SLIDE_DIRS              = "slideStopOnDir";
		internal static readonly  string    SLIDE_FULLSCREEN        = "slideFullScreen";
		internal static readonly  string    ICON_PATH               = "iconPath";
		internal static readonly  string    USE_ICON                = "useIcon";
		internal static readonly  string    TREE_RCLICK             = "treeSelectOnRightClick";
		internal static readonly  string    CFM_LINK                = "confirmLinks";
		internal static readonly  string    GOTO_FILE               = "gotoFile";
		internal static readonly  string    COMPARE_COMPATIBLE      = "compareCompatible";
		internal static readonly  string    COMPARE_ENCRYPT_IDX     = "compareEncryptIndex";
		internal static readonly  string    HIDE_MOUSE              = "hideMouse";
		internal static readonly  string    ZIP_SUFF                = "zipSuff";
		internal static readonly  string    FILE_ENC                = "enableFileEncrypt";
		internal static readonly  string    VIEW_BGCOLOR            = "viewerBGColor";

		internal static readonly  string    TIME_ACTIVE             = "timerActive";
		internal static readonly  string    TIME_TIME               = "timerInterval";
		internal static readonly  string    TIME_NOSTOP             = "timerdoNotAllowStop";
		
		internal static readonly  string    RUN_S_ENABLE            = "runStartupActive";
		internal static readonly  string    RUN_S_PROG              = "runStartupExe";
		internal static readonly  string    RUN_S_ARGS              = "runStartupArgs";
		internal static readonly  string    RUN_S_DIR               = "runStartupDir";
		internal static readonly  string    RUN_S_NOWIN             = "runStartupNowin";
		internal static readonly  string    RUN_S_ERRS              = "runStartupErrs";
		
		internal static readonly  string    RUN_E_ENABLE            = "runExitActive";
		internal static readonly  string    RUN_E_PROG              = "runExitExe";
		internal static readonly  string    RUN_E_ARGS              = "runExitArgs";
		internal static readonly  string    RUN_E_DIR               = "runExitDir";
		internal static readonly  string    RUN_E_NOWIN             = "runExitNowin";
		internal static readonly  string    RUN_E_ERRS              = "runExitErrs";

		internal static readonly  string    WIPE_FAST               = "wipeModeFast";
		internal static readonly  string    COMP_METHOD             = "compareMethod";

		internal static readonly  string    UNZIP_CREATEDIRS        = "unzipCreateDirs";
		internal static readonly  string    UNZIP_SKIPFILES         = "unzipSkipFiles";
	}
}
