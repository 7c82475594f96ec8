/*
 * Shared state and small helpers used by every window: the main form, settings, Program ID and
 * start-up settings; licence flags; file dialog filters and the open/save dialogs; error boxes that
 * may be called from worker threads; the registration file; running the configured programs at
 * start and exit; and text helpers for sizes, names and raw file dumps. The main window assigns
 * mainForm, pre, config and user when it starts.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace ralrarex
{
	internal sealed class Utils
	{
		private Utils()
		{
		}

		internal static brinotec mainForm = null;
		internal static Config config = null;
		internal static SafeString user = null;
		internal static PreInit pre = null;

		/// <summary>
		/// Full (modify) mode until a key file turns it off; useGrid and isUserFile are set only
		/// while a key file says so. rheight must start at 10 or more, or the preview nag counter
		/// runs from the start.
		/// </summary>
		internal static bool modifyOn = true;
		internal static bool useGrid = false;
		internal static bool isUserFile = false;
		internal static int rheight = 10;

		internal static readonly string Version = typeof(Utils).Assembly.GetName().Version.ToString();

		internal static readonly Color RedColor = Color.FromArgb(255, 192, 192);

		/// <summary>
		/// Indexes into mainForm.imageListMenu, the same icons the other windows use for these
		/// buttons.
		/// </summary>
		internal enum MenuItems
		{
			compress = 49,
			add = 2,
			delete = 3,
			encrypt = 4,
			exit_ = 31
		}

		internal static readonly string ALL_FILTER = "All files (*.*)|*.*";
		internal static readonly string BELTEREN_FILTER = "A2 Archive Files (*.belteren)|*.belteren|" + ALL_FILTER;
		internal static readonly string A2_FILTER = "A2 Files (*.a2)|*.a2|" + ALL_FILTER;
		internal static readonly string KF_FILTER = "A2 Key Files (*.a2k)|*.a2k|" + ALL_FILTER;
		internal static readonly string RF_FILTER = "Registration Files (*.a2data)|*.a2data|" + ALL_FILTER;
		internal static readonly string EXE_FILTER = "Programs (*.exe;*.com;*.bat;*.cmd)|*.exe;*.com;*.bat;*.cmd|" + ALL_FILTER;

		/// <summary>
		/// The registration file name next to the config file: belteren.conf gives belteren.a2data.
		/// </summary>
		const string REG_SUFF = ".a2data";
		const string A2_SUFF = ".a2";
		const int RAW_HEAD = 512;

		static readonly string[] ALGOS = new string[] {
			"DES", "RC2-64", "RC2", "3DES", "RJ-128", "RJ-192", "RJ-256", "AES-128", "AES-192", "AES-256"
		};

		#region Messages

		delegate void ShowErrorHandler(IWin32Window owner, string msg);

		internal static void ShowError(string msg)
		{
			ShowError(null, msg);
		}

		/// <summary>
		/// From another thread the box is shown through the owner's Invoke (mainForm's when the
		/// owner is not a control), so it always runs on the UI thread.
		/// </summary>
		internal static void ShowError(IWin32Window owner, string msg)
		{
			Control c = owner as Control;
			if (c == null) {
				c = mainForm;
			}
			if (c != null && c.InvokeRequired) {
				c.Invoke(new ShowErrorHandler(ShowError), new object[] {owner, msg});
				return;
			}
			MessageBox.Show(owner, msg, "Error - " + brinotec.APP_NAME,
				MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Thread.Abort and the readers' user stop both give this message, which callers do not
		/// report.
		/// </summary>
		internal static bool IsAbortMsg(string msg)
		{
			return msg != null && msg.Equals(belteren.BELTERENUtil.ABORT_MSG);
		}

		/// <summary>
		/// A wrong key shows up as a padding error of the decryptor; that one gets a plain
		/// explanation, any other text is returned as it is.
		/// </summary>
		internal static string ParserException(string msg)
		{
			if (msg != null && msg.ToLower().IndexOf("padding") >= 0) {
				return "Wrong password or key, or damaged data (" + msg + ")";
			}
			return msg;
		}

		/// <summary>
		/// Decodes nothing: returns s as it is, and the project's own text for null.
		/// </summary>
		internal static string GetMessage(string s)
		{
			if (s == null) {
				return TextEncoder.tdata;
			}
			return s;
		}

		internal static Image GetMenuImage(int index)
		{
			ImageList list = mainForm.imageListMenu;
			if (index < 0 || index >= list.Images.Count) {
				return null;
			}
			return list.Images[index];
		}

		/// <summary>
		/// Opens a document or link with the desktop's handler, as Process.Start does on Windows.
		/// Mono 6 on Linux does not fall back to the desktop opener for a document or URL, so
		/// there the opener (xdg-open) is started with it; the verb has no meaning there.
		/// </summary>
		internal static Process ShellOpen(ProcessStartInfo psi)
		{
			if (Environment.OSVersion.Platform != PlatformID.Unix) {
				return Process.Start(psi);
			}
			return Process.Start(new ProcessStartInfo("xdg-open", "\"" + psi.FileName + "\""));
		}

		internal static Process ShellOpen(string target)
		{
			return ShellOpen(new ProcessStartInfo(target));
		}

		/// <summary>
		/// Asks first when CFM_LINK is on (the default).
		/// </summary>
		internal static void ShowLink(IWin32Window owner, string link)
		{
			try {
				if (config.GetBool(Config.CFM_LINK, true)) {
					if (MessageBox.Show(owner, "Open this link?\r\n\r\n" + link, brinotec.APP_NAME,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
						return;
					}
				}
				Process p = ShellOpen(link);
				if (p != null) {
					p.Close();
				}
			} catch (Exception ex) {
				ShowError(owner, ex.Message);
			}
		}

		/// <summary>
		/// Opens the command prompt in dir, or in the current folder (DirMan.GetCD) for null.
		/// </summary>
		internal static void OnOpenCMD(IWin32Window owner, string dir)
		{
			try {
				ProcessStartInfo psi = new ProcessStartInfo("cmd.exe");
				psi.WorkingDirectory = (dir != null) ? dir : DirMan.GetCD();
				Process p = Process.Start(psi);
				if (p != null) {
					p.Close();
				}
			} catch (Exception ex) {
				ShowError(owner, ex.Message);
			}
		}

		#endregion

		#region Run at start-up and exit

		internal static void RunAtStartUp()
		{
			if (config.GetBool(Config.RUN_S_ENABLE, false)) {
				Run(config.GetString(Config.RUN_S_PROG, ""), config.GetString(Config.RUN_S_ARGS, ""),
					config.GetString(Config.RUN_S_DIR, ""), config.GetBool(Config.RUN_S_NOWIN, false),
					config.GetBool(Config.RUN_S_ERRS, true));
			}
		}

		internal static void RunAtExit()
		{
			if (config.GetBool(Config.RUN_E_ENABLE, false)) {
				Run(config.GetString(Config.RUN_E_PROG, ""), config.GetString(Config.RUN_E_ARGS, ""),
					config.GetString(Config.RUN_E_DIR, ""), config.GetBool(Config.RUN_E_NOWIN, false),
					config.GetBool(Config.RUN_E_ERRS, true));
			}
		}

		/// <summary>
		/// Never throws: a failure is shown only when showErrors is set. An empty program does
		/// nothing; an empty folder keeps the current one.
		/// </summary>
		static void Run(string prog, string args, string dir, bool noWindow, bool showErrors)
		{
			try {
				if (prog == null || prog.Length == 0) {
					return;
				}
				ProcessStartInfo psi = new ProcessStartInfo(prog, args);
				if (dir != null && dir.Length > 0) {
					psi.WorkingDirectory = dir;
				}
				if (noWindow) {
					psi.CreateNoWindow = true;
					psi.WindowStyle = ProcessWindowStyle.Hidden;
				}
				Process p = Process.Start(psi);
				if (p != null) {
					p.Close();
				}
			} catch (Exception ex) {
				if (showErrors) {
					ShowError(ex.Message);
				}
			}
		}

		#endregion

		#region File dialogs

		internal static string GetFileOpen(string filter, ref string lastFile)
		{
			int filterIndex = 1;
			return GetFileOpen(filter, ref filterIndex, ref lastFile);
		}

		/// <summary>
		/// Returns the chosen path, or null on cancel. Only on OK are filterIndex and lastFile
		/// written back and the folder made current.
		/// </summary>
		internal static string GetFileOpen(string filter, ref int filterIndex, ref string lastFile)
		{
			using (OpenFileDialog ofd = new OpenFileDialog()) {
				ofd.Filter = filter;
				ofd.FilterIndex = filterIndex;
				ofd.Multiselect = false;
				SetStart(ofd, lastFile);
				if (ofd.ShowDialog() != DialogResult.OK) {
					return null;
				}
				filterIndex = ofd.FilterIndex;
				lastFile = ofd.FileName;
				DirMan.SetCD(ofd.FileName);
				return ofd.FileName;
			}
		}

		internal static string GetFileSave(string filter, ref string lastFile)
		{
			using (SaveFileDialog sfd = new SaveFileDialog()) {
				sfd.Filter = filter;
				SetStart(sfd, lastFile);
				if (sfd.ShowDialog() != DialogResult.OK) {
					return null;
				}
				lastFile = sfd.FileName;
				DirMan.SetCD(sfd.FileName);
				return sfd.FileName;
			}
		}

		/// <summary>
		/// Starts in the current folder; a lastFile that is a folder, or a file in an existing
		/// folder, moves the start there, and a file name is proposed.
		/// </summary>
		static void SetStart(FileDialog dlg, string lastFile)
		{
			dlg.InitialDirectory = DirMan.GetCD();
			if (lastFile == null || lastFile.Length == 0) {
				return;
			}
			if (Directory.Exists(lastFile)) {
				dlg.InitialDirectory = lastFile;
				return;
			}
			string dir = Path.GetDirectoryName(lastFile);
			if (dir != null && Directory.Exists(dir)) {
				dlg.InitialDirectory = dir;
			}
			dlg.FileName = Path.GetFileName(lastFile);
		}

		#endregion

		#region Registration file

		/// <summary>
		/// The keyFilePath start-up setting when set, else beside the config file.
		/// </summary>
		internal static string GetFile()
		{
			if (pre != null) {
				string custom = pre.GetValue(PreInit.KEYFILE_PATH);
				if (custom != null && custom.Length > 0) {
					return custom;
				}
			}
			return Path.ChangeExtension(Config.FileName(), REG_SUFF);
		}

		internal static byte[] LoadFile(string file)
		{
			if (!File.Exists(file)) {
				return null;
			}
			return File.ReadAllBytes(file);
		}

		internal static void CopyFile(string file)
		{
			string dest = GetFile();
			string dir = Path.GetDirectoryName(dest);
			if (dir != null && dir.Length > 0) {
				Directory.CreateDirectory(dir);
			}
			File.Copy(file, dest, true);
		}

		/// <summary>
		/// Called before a new registration file is copied in; nothing in the code shows what it
		/// has to stop, so it does nothing.
		/// </summary>
		internal static void KillMon()
		{
		}

		#endregion

		#region Text helpers

		internal static string FormatLength(long length)
		{
			if (length < 1024) {
				return length + " bytes";
			}
			string[] units = {"KB", "MB", "GB", "TB"};
			double d = length;
			int i = -1;
			while (d >= 1024 && i < units.Length - 1) {
				d /= 1024;
				i++;
			}
			return d.ToString("0.##") + " " + units[i];
		}

		/// <summary>
		/// add: "a.txt" gives "a.txt.a2" (unchanged when it already ends in .a2); otherwise a
		/// trailing .a2 is removed: "a.txt.a2" gives "a.txt".
		/// </summary>
		internal static string A2Suff(string name, bool add)
		{
			bool has = name.ToLower().EndsWith(A2_SUFF);
			if (add) {
				return has ? name : name + A2_SUFF;
			}
			return has ? name.Substring(0, name.Length - A2_SUFF.Length) : name;
		}

		/// <summary>
		/// length characters picked from alphabet with a cryptographic random generator.
		/// </summary>
		internal static string Generate(string alphabet, int length)
		{
			byte[] b = new byte[length];
			using (RandomNumberGenerator r = RandomNumberGenerator.Create()) {
				r.GetBytes(b);
			}
			StringBuilder sb = new StringBuilder(length);
			for (int i = 0; i < length; i++) {
				sb.Append(alphabet[b[i] % alphabet.Length]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The last part of an entry name: "a/b\c.jpg" gives "c.jpg".
		/// </summary>
		internal static string GetFileName(string entryName)
		{
			if (entryName == null) {
				return null;
			}
			return entryName.Substring(entryName.LastIndexOfAny(new char[] {'/', '\\'}) + 1);
		}

		internal static string[] Array2String(ArrayList list)
		{
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// The algorithm names in KeyMan.Index2Type order.
		/// </summary>
		internal static void FillCBox(ComboBox box)
		{
			box.Items.Clear();
			box.Items.AddRange(ALGOS);
		}

		/// <summary>
		/// A zip entry name (ZipOp) is read from its zip file.
		/// </summary>
		internal static string GetRawFileHead(string file)
		{
			if (ZipOp.IsZipEntry(file)) {
				string[] names = ZipOp.DecodeEntryName(file);
				using (Stream zs = ZipOp.GetEntryStream(names[0], names[1])) {
					return GetRawFileHead(names[0], names[0], names[1], zs);
				}
			}
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
				return RawHead(file, fs);
			}
		}

		internal static string GetRawFileHead(string arFile, string path, string entryName, Stream data)
		{
			return RawHead((path != null ? path : arFile) + " -> " + entryName, data);
		}

		/// <summary>
		/// One header line, then the first RAW_HEAD bytes (from the start when the stream can seek),
		/// 16 a line: offset, hex bytes, and the bytes as text with control characters shown as '.'.
		/// </summary>
		static string RawHead(string name, Stream data)
		{
			if (data.CanSeek) {
				data.Position = 0;
			}
			byte[] b = new byte[RAW_HEAD];
			int n = 0;
			int r;
			while (n < b.Length && (r = data.Read(b, n, b.Length - n)) > 0) {
				n += r;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append(name).Append("  [").Append(data.Length).Append(" bytes]\r\n\r\n");
			for (int line = 0; line < n; line += 16) {
				sb.Append(line.ToString("X8")).Append("  ");
				for (int i = line; i < line + 16; i++) {
					sb.Append(i < n ? b[i].ToString("X2") + " " : "   ");
				}
				sb.Append(" ");
				for (int i = line; i < line + 16 && i < n; i++) {
					sb.Append((b[i] < 32 || b[i] > 126) ? '.' : (char)b[i]);
				}
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		#endregion
	}
}
