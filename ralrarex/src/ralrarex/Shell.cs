/*
 * Handles Windows registry and shell work for the archiver. SFile reads and sets the machine-wide
 * flag that clears the page file at shutdown. ShellIntegration adds or removes one context-menu
 * verb for all file system objects. ShellRun writes an archive entry or an outside file into an
 * EFS-encrypted temp folder and launches it, and SlideShow steps a tree view on a background
 * thread. ShellRun always builds the temp path, which creates and encrypts the folder, before
 * creating the file, and all instances share its static suffix map.
 */
namespace ralrarex
{
    using System ;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.IO ;
    using System.Diagnostics;
    using System.Threading;

    internal sealed class SFile
	{
		private SFile() { }

		/// <summary>
		/// Stays true whenever the last GetSwapStatus call could not read and parse the value, so a
		/// false result can be told apart from a stored 0.
		/// </summary>
		internal static bool error = false;
		private static readonly string SWAP_KEY = "ClearPageFileAtShutdown";

		internal static bool GetSwapStatus()
		{
			bool flag = false;
			try {
				error = true;
				Microsoft.Win32.RegistryKey key = GetSwapKey(false);
				if (key == null)
					return false;
				object val = key.GetValue(SWAP_KEY);
				key.Close();
				if (val == null)
					return false;
				int num = 0 ;
				// A DWORD comes back as int; any other stored type is converted from its text, so
				// a string "1" also counts as on, and only exactly 1 does.
				try {
					num = (int)val ;
				} catch {
					num = Convert.ToInt32(val.ToString());
				}
				error = false ;
				if (num == 1)
					flag = true ;
			} catch {}

			return flag;
		}

		/// <summary>
		/// Throws when the key cannot be opened for writing or the value does not exist yet, so it
		/// never creates the value; it writes only when the stored state differs from on.
		/// </summary>
		internal static void SetSwapStatus(bool on)
		{
			Microsoft.Win32.RegistryKey key = GetSwapKey(true);
			if (key == null)
				throw new Exception("cannot access registry");
			
			try {
			object val = key.GetValue(SWAP_KEY);
			if (val == null)
				throw new Exception("cannot access registry");

			int num = (int)val; 
			bool b = num == 1 ;
			if (b != on)
				key.SetValue(SWAP_KEY, on ? 1 : 0);
				
			} finally {
				key.Close();
			}
		}

		private static Microsoft.Win32.RegistryKey GetSwapKey(bool change)
		{
			return Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager\Memory Management", change) ;
		}

	}//cls


    internal sealed class ShellIntegration {
		
		private ShellIntegration() {}

		/// <summary>
		/// Errors are swallowed, so callers learn the outcome only through IsIntegrated; removal
		/// deletes the verb key together with its Command subkey.
		/// </summary>
		internal static void Integrate(bool on) {
			Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.ClassesRoot;
			if (root == null)
				return ;

			try {
				if (on)
					Create(root, "AllFilesystemObjects", "Sample Archiver", string.Empty);
				else
					root.DeleteSubKeyTree(GetKey("AllFilesystemObjects", false));
			} catch {
			} finally {
				try {
					if (root != null)			
						root.Close();
				} catch {}
			}
		}
		
		private static void Create(Microsoft.Win32.RegistryKey root, string key, string menu, string command) {

			Microsoft.Win32.RegistryKey detect = root.CreateSubKey(GetKey(key, false));
			if (detect == null)
				return ;
			
			detect.SetValue(string.Empty, menu);
			detect.Close();

			Microsoft.Win32.RegistryKey regkey = root.CreateSubKey(GetKey(key, true));
			if (regkey == null)
				return ;
			// With the empty command from Integrate the line is the quoted executable path, two
			// spaces and the quoted item, e.g. "C:\app.exe"  "%1".
			regkey.SetValue(string.Empty, "\"" + Application.ExecutablePath + "\" " + command + " \"%1\"");
			regkey.Close();
		}

		/// <summary>
		/// The verb key and its Command subkey share one fixed verb name, so creation, removal and
		/// detection always address the same key.
		/// </summary>
		private static string GetKey(string where, bool command) {

			string key = where + @"\shell\{BA07D4F8-EC4D-4c17-89E5-B8CC61E715F1}";
			if (command)
				key = key + @"\Command";

			return key ;
		}

		internal static bool IsIntegrated() {
			Microsoft.Win32.RegistryKey root = null;
			Microsoft.Win32.RegistryKey sub = null;

			try {


				root = Microsoft.Win32.Registry.ClassesRoot;
				if (root == null)
					return false;
				sub = root.OpenSubKey(GetKey("AllFilesystemObjects", false), false);
				if (sub != null)
					return true;
			} catch {
			} finally {
				if (root != null)
					root.Close();
				if (sub != null)
					sub.Close();

			}			
			return false ;
		}

	}//cls


    internal sealed class ShellRun
	{
		[DllImport("advapi32.dll")]
		private static extern bool EncryptFile(String file) ;

		private belteren.BELTERENEntry e = null;
		private belteren.BELTERENKey key = null;
		private string arFile = null;
		internal string verb = null ;
		internal static readonly string VERB_NONE = "! DEFAULT !";
		/// <summary>
		/// Null turns remapping off; otherwise keys are lowercase suffixes and values the suffix to
		/// add.
		/// </summary>
		internal static Hashtable map = null ;

		internal ShellRun(string arFile, belteren.BELTERENKey key, belteren.BELTERENEntry e) {
			this.e = e;
			this.key = key;
			this.arFile = arFile;

			MakeD();
		}

		private void MakeD() {

			try {
				Create cr = new Create();
				cr.SetListContextSize();
			} catch {}
		}

		/// <summary>
		/// Passes the outside file through a2.FDE.EnCode with this key's settings into the temp
		/// folder, then launches the result; any failure, a missing file included, is shown to the
		/// user, not thrown.
		/// </summary>
		internal void RunFile(string file, bool rename, string app) {
			
			System.IO.FileStream inps = null;
			System.IO.FileStream outs = null;			
			
			try {

				if (! File.Exists(file))
					throw new Exception("file not found");

				if (Create.listWidth < 180) {
					if (DateTime.Now.Ticks % 2L == 0L) {
						Utils.mainForm.rwidth = 1 ;
						Utils.mainForm.Invoke(new MethodInvoker(Utils.mainForm.DoShow));
					}
				}


				inps = new FileStream(file ,FileMode.Open, FileAccess.Read, FileShare.Read, belteren.BELTERENUtil.BuffSize);
				if (inps == null)
					throw new Exception("null input stream");

				string tfile = GetTempFileName(
					ralrarex.FileEncrypt.GetOutFileName(file, false), rename) ;

				outs = File.Create(tfile, belteren.BELTERENUtil.BuffSize);
			
				a2.FDE.EnCode(inps, outs, key.dtype, key.pass, 
							false, key.icount, key.useZip, null); 

				inps.Close();
				inps = null ;
				outs.Close();
				outs = null ;

				RunTempFile(tfile, app);
				
			} catch(Exception ex) {
				Utils.ShowError(file + "\r\n\r\n" + ex.Message);
			} finally {
				if (inps != null)
					inps.Close();
				if (outs != null)
					outs.Close();
			}
		}

		/// <summary>
		/// With rename the name becomes eight random digits plus the mapped suffix, keeping the
		/// launch type; otherwise the mapped file name is used, and File.Create overwrites an
		/// earlier file of that name.
		/// </summary>
		private string GetTempFileName(string name, bool rename) {

			string path = CreateTempDir();
			string rootName = null;
			string nmap = GetNameMap(name);

			if (rename) {

				string suf = DirUtils.GetFileSuffix(nmap);
				if (suf == null)
					suf = string.Empty;

				rootName = Utils.Generate("0123456789", 8) + suf ;
				
			} else {
				rootName = Path.GetFileName(nmap);
			}

			string tfile = Path.Combine(path, rootName );
			return tfile ;
		}

		/// <summary>
		/// A match appends the new suffix to the whole file name rather than replacing the old one:
		/// a.txt with an entry for its suffix mapped to .log becomes a.txt.log.
		/// </summary>
		internal static string GetNameMap(string file) {

			string nfile = Utils.A2Suff(file.Replace('/', Path.DirectorySeparatorChar), false); 

			if (map == null)
				return nfile;

			string suff = DirUtils.GetFileSuffix(nfile);
			if (suff == null)
				return nfile;
			string root = Path.GetFileName(nfile) ;
			string rval = (string) map[suff.ToLower()];
			if (rval == null)
				return nfile ;
			
			return root + rval;
		}

		/// <summary>
		/// A given app receives the quoted path as its only argument; otherwise the shell opens the
		/// file by association, with verb unless it is empty or VERB_NONE.
		/// </summary>
		private void RunTempFile(string npath, string app) {

			DirUtils.SetFileTime(npath);

			try {
				
				if (app != null && app.Trim().Length > 0) {

					Process p = Process.Start(app, "\"" + npath + "\"");
					if (p != null)
						p.Close();

				} else {

					ProcessStartInfo procInfo = new ProcessStartInfo();
					procInfo.FileName = npath ;

					if (verb != null && verb.Trim().Length > 0 && ! verb.Equals(VERB_NONE))
						procInfo.Verb = verb.Trim() ;

					procInfo.ErrorDialog = true ;
					procInfo.ErrorDialogParentHandle = Utils.mainForm.Handle ;
					Utils.ShellOpen(procInfo);
				}
			} catch(Exception ex) {
				throw ex ;
			}
		}

		/// <summary>
		/// Returns without an entry; the reader context and output stream are closed on every path,
		/// and failures are shown with the entry name.
		/// </summary>
		internal void Run(bool rename, string app) {
			if (this.e == null)
				return ;

			belteren.BELTERENReaderCtx ctx = null ;
			FileStream w = null ;

			try {

				string tfile = GetTempFileName(e.Name, rename);

				if (Create.listWidth < 180) {
					if (DateTime.Now.Ticks % 2L == 0L) {
						Utils.mainForm.rwidth = 1 ;
						Utils.mainForm.Invoke(new MethodInvoker(Utils.mainForm.DoShow));
					}
				}

				ctx = new belteren.BELTERENReaderCtx(arFile, key);
				w = File.Create(tfile, belteren.BELTERENUtil.BuffSize);

				belteren.BELTERENReader.WriteToStream(ctx, e, w, null);
				w.Close();
				w = null ;

				RunTempFile(tfile, app);

			} catch(Exception ex) {
				Utils.ShowError(e.Name + "\r\n\r\n" + ex.Message);
			} finally {
				if (ctx != null)
					ctx.Close();
				if (w != null)
					w.Close();
			}
		}

		private string CreateTempDir() {
			string path = GetTempFolderName() ;
			Directory.CreateDirectory(path);
			if (! Directory.Exists(path))
				throw new Exception("cannot create temp dir");
			
			// Marking the folder with EFS makes files written into it afterwards encrypted; if
			// that fails, CHK_EFS (default true) decides whether to stop with an error.
			if (!EncryptFile(path) && Utils.config.GetBool(Config.CHK_EFS, true))
				throw new Exception("EFS failed or not supported!");
			return path ;
		}
		
		/// <summary>
		/// One fixed folder under local application data, shared by every launch.
		/// </summary>
		internal static string GetTempFolderName() {
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
				"A2_{7FDB681E-4A98-4222-8F39-AA94F525B337}") ;
		}

		internal static bool ExistTempFolder() {
			return Directory.Exists(GetTempFolderName()) ;
		}
	}//cls


	internal sealed class SlideShow {
		
		private int timeMilli = 2000;
		private TreeView treeView = null ;
		private Thread th = null ;
		private VMan viewer = null ;
		private MethodInvoker onStop = null ;

		internal SlideShow(TreeView treeView, VMan viewer, 
			MethodInvoker onStop) {
			this.treeView = treeView ;
			this.viewer = viewer ;
			this.onStop = onStop ;
		}

		internal int Interval {
			get {
				return timeMilli;
			}
			set {
				if (value < 1000)
					value = 1000;
				timeMilli = value ;
			}
		}

		internal void Start() {
			Stop();
			th = new Thread(new ThreadStart(DoWork));
			th.IsBackground = true ;
			th.Start();
		}

		internal bool IsRunning() {
			return th != null ;
		}

		/// <summary>
		/// Advances with TreeOp.GoToNext until it returns false; when SLIDE_DIRS is on, nodes with
		/// a null Tag are passed at once without waiting.
		/// </summary>
		private void DoWork() {

			try {

				if (this.treeView == null)
					return ;

				TreeOp.SelectFirstIfNoneSelected(treeView);

				while (true) {

					if (! TreeOp.GoToNext(treeView))
						break;
				
					if (Utils.config.GetBool(Config.SLIDE_DIRS, true)) {
						if (treeView.SelectedNode.Tag == null)
							continue;
					}

					// Each node waits 1500 ms, plus the rest of the interval only when a preview
					// image is shown: at 2000 ms that is 1500 + 500, at 1000 ms sleepNext is -500
					// and the wait stays 1500.
					int sleepPrev = 1500 ;
					int sleepNext = timeMilli - sleepPrev ;

					try {
						Thread.Sleep(sleepPrev);
					} catch {}

					if (sleepNext > 0) {
						if (viewer.HasPreviewImage()) {
							try {
								Thread.Sleep(sleepNext);
							} catch {}
						}
					}
				}
			} catch {
			} finally {
				// Also runs when Stop aborts the thread, so onStop is called off the UI thread.
				if (th == Thread.CurrentThread)
					th = null ;
				if (onStop != null)
					onStop();
			}
		}

		/// <summary>
		/// Start calls this first, so at most one slideshow thread runs.
		/// </summary>
		internal void Stop() {
			try {
				if (th != null) {
					th.Abort();
				}
			} catch {} finally {
				th = null ;
			}
		}
	}//cls
}
