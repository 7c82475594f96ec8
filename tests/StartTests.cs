using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using ralrarex;
using Xunit;

// Start-up, settings, help, timer and exit of the main window.
public class StartTests : IDisposable
{
	readonly string dir = TestApp.TempDir();
	readonly System.Collections.IDictionary oldPre;

	// The settings file (and the registration file beside it) go to a temp folder through the
	// program's own configFilePath start-up setting.
	public StartTests()
	{
		brinotec main = TestApp.Main;
		oldPre = Utils.pre.preinit;
		System.Collections.Hashtable pre = new System.Collections.Hashtable();
		pre[PreInit.CONFIG_PATH] = Path.Combine(dir, "belteren.conf");
		Utils.pre.preinit = pre;
	}

	public void Dispose()
	{
		Utils.pre.preinit = oldPre;
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// Runs run, then pumps this thread's messages until done() or the timeout; meanwhile every
	/// modal form that opens on this thread (also inside run) goes to answer, which closes it.
	/// </summary>
	static void Answer(Action<Form> answer, Action run, Func<bool> done, int ms = 15000)
	{
		using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer()) {
			t.Interval = 200;
			t.Tick += delegate {
				foreach (Form f in Application.OpenForms)
					if (f.Modal && f.Visible) {
						try { answer(f); } catch { f.DialogResult = DialogResult.Cancel; }
						break;
					}
			};
			t.Start();
			run();
			Stopwatch w = Stopwatch.StartNew();
			while (!done() && w.ElapsedMilliseconds < ms) {
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}
	}

	static string Text(Control c)
	{
		string s = c.Text;
		foreach (System.Reflection.FieldInfo fi in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
			if (fi.FieldType == typeof(string))
				s += "\n" + fi.GetValue(c);
		foreach (Control k in c.Controls)
			s += "\n" + Text(k);
		return s;
	}

	static T Field<T>(object o, string name) { return (T)TestApp.Get(o, name); }

	[Fact]
	public void PlainStartAppliesTheSettingsAndLoadsTheRegistrationFile()
	{
		brinotec main = TestApp.Main;
		File.WriteAllText(Config.FileName(), "<belteren>" +
			"<config><id>timerActive</id><value>true</value></config>" +
			"<config><id>checkUpdate</id><value>false</value></config>" +
			"<config><id>viewerBGColor</id><value>-65536</value></config></belteren>");
		File.WriteAllBytes(Utils.GetFile(), new byte[] {1, 2, 3});
		int listWidth = Create.listWidth;
		try {
			TestApp.Call(main, "brinotec_Load", main, EventArgs.Empty);
			Assert.True(main.exitTimer.IsActive());
			Assert.Equal(System.Drawing.Color.Red.ToArgb(), Field<Control>(main, "pictureBox").BackColor.ToArgb());
			Assert.Equal(Utils.user.Value, Field<RData>(main, "register").txtPID.Text);
			Assert.Equal(new byte[] {1, 2, 3}, main.data);
		} finally {
			// Later tests must not meet the nag window (modal) or a computed licence width.
			main.StopTimer();
			Field<RData>(main, "register").Dispose();
			TestApp.Set(main, "register", null);
			main.data = null;
			Create.listWidth = listWidth;
			Utils.config = new Config();
		}
	}

	[Fact]
	public void SettingsAreSavedAndReadBackAtTheNextStart()
	{
		brinotec main = TestApp.Main;
		CForm f = new CForm();
		TestApp.Call(f, "Init");
		Field<CheckBox>(f, "chkSave").Checked = true;
		Field<CheckBox>(f, "chkCfmExit").Checked = true;
		Field<CheckBox>(f, "chkUpdate").Checked = false;
		Field<NumericUpDown>(f, "numTime").Value = 17;
		Field<TextBox>(f, "txtREP").Text = " /bin/true ";
		Field<CheckBox>(f, "chkSendTo").Checked = true;
		TestApp.Call(f, "btnOK_Click", null, EventArgs.Empty);
		f.Dispose();

		Assert.Equal(DialogResult.OK, f.DialogResult);
		Assert.False(Field<CheckBox>(f, "chkSendTo").Checked); // no Send To folder here
		Config c = new Config();
		c.Load();
		Assert.True(c.CanSave);
		Assert.True(c.GetBool(Config.CFM_EXIT, false));
		Assert.False(c.GetBool(Config.CHK_UPD, true));
		Assert.Equal(17, c.GetInt(Config.TIME_TIME, 0));
		Assert.Equal("/bin/true", c.GetString(Config.RUN_E_PROG, ""));
		Utils.config = new Config();
	}

	[Fact]
	public void SuffixMapClearEmptiesTheMap()
	{
		brinotec main = TestApp.Main;
		using (SMap f = new SMap()) {
			f.txtRMapFile.Text = ".txt > .log";
			f.Show();
			Field<Button>(f, "btnNoMap").PerformClick();
			Assert.Null(SMap.InitMapSuffix(f.txtRMapFile.Text, false));
			f.Close();
		}
	}

	[Fact]
	public void TimerExpiryAsksToExitOnTheWindowsThread()
	{
		brinotec main = TestApp.Main;
		IntPtr h = main.Handle;
		Utils.config.SetBool(Config.CFM_EXIT, true);
		ExitTimer.doNotAllowStop = false;
		ExitTimer t = new ExitTimer(main.btnTime);
		Thread th = new Thread(delegate() { try { TestApp.Call(t, "DoWork"); } catch {} });
		th.IsBackground = true;
		TestApp.Set(t, "active", true);
		TestApp.Set(t, "limitTicks", 1L);
		TestApp.Set(t, "thread", th);
		string question = null;
		bool uiThread = false;
		try {
			Answer(f => {
				question = Text(f);
				uiThread = !f.InvokeRequired;
				f.DialogResult = DialogResult.No;
			}, th.Start, () => question != null);
		} finally {
			t.Stop();
			Utils.config.SetBool(Config.CFM_EXIT, false);
		}
		Assert.Contains("Do you really want to exit?", question);
		Assert.True(uiThread);
		Assert.False(Field<bool>(main, "exiting")); // "No" keeps the program running
	}

	[Fact]
	public void ClosingDuringTheExitSequenceRunsNothingAgain()
	{
		brinotec main = TestApp.Main;
		string mark = Path.Combine(dir, "atexit");
		Utils.config.SetBool(Config.RUN_E_ENABLE, true);
		Utils.config.SetString(Config.RUN_E_PROG, "/usr/bin/touch");
		Utils.config.SetString(Config.RUN_E_ARGS, mark);
		TestApp.Set(main, "exiting", true);
		CancelEventArgs e = new CancelEventArgs();
		try {
			TestApp.Call(main, "brinotec_Closing", main, e);
		} finally {
			TestApp.Set(main, "exiting", false);
			Utils.config.SetBool(Config.RUN_E_ENABLE, false);
		}
		Thread.Sleep(300);
		Assert.False(e.Cancel);
		Assert.False(File.Exists(mark));
		Assert.False(Config.FileExists());
	}

	[Fact]
	public void HelpFileShipsBesideTheProgramAndIsLookedUpThere()
	{
		brinotec main = TestApp.Main;
		string path = (string)TestApp.Call(main, "GetFilePath");
		// The test host is not the program, so only the name it is looked up by is checked here.
		Assert.Equal(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "a2rhelp.chm"), path);
		Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(brinotec).Assembly.Location), "a2rhelp.chm")));
	}

	[Fact]
	public void RegisterInstallsTheChosenFileAndCloses()
	{
		brinotec main = TestApp.Main;
		string key = Path.Combine(dir, "key.a2data");
		File.WriteAllBytes(key, new byte[] {1, 2, 3});
		RData r = new RData();
		r.Show();
		try {
			Answer(f => {
				TestApp.Find<ComboBox>(f, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = key;
				TestApp.Find<Button>(f, c => c.Text.Replace("&", "") == "Open").PerformClick();
			}, () => TestApp.Call(r, "btnReg_Click", null, EventArgs.Empty), () => true);
		} finally {
			if (!r.IsDisposed) { TestApp.Set(r, "canClose", true); r.Close(); }
		}
		Assert.True(File.Exists(Utils.GetFile()));
		Assert.Equal(new byte[] {1, 2, 3}, File.ReadAllBytes(Utils.GetFile()));
		Assert.True(r.IsDisposed);
	}

	[Fact]
	public void UpdateCheckComparesWithTheServersAnswer()
	{
		brinotec main = TestApp.Main;
		IntPtr h = main.Handle;
		string root = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "stubs/update-server.py")))
			root = Path.GetDirectoryName(root.TrimEnd('/'));
		string ver = Path.Combine(dir, "version.txt");
		File.WriteAllText(ver, File.ReadAllText(Path.Combine(root, "stubs/update-version.txt")));
		int port = 18000 + new Random().Next(1000);
		ProcessStartInfo psi = new ProcessStartInfo("python3", Path.Combine(root, "stubs/update-server.py") + " " + port);
		psi.UseShellExecute = false;
		psi.EnvironmentVariables["UPDATE_VERSION_FILE"] = ver;
		IWebProxy old = WebRequest.DefaultWebProxy;
		string latest = null, offer = null;
		using (Process server = Process.Start(psi)) {
			try {
				Thread.Sleep(1500);
				WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
				Answer(f => { latest = Text(f); f.DialogResult = DialogResult.OK; },
					() => TestApp.Call(typeof(ralrarex.Version), "DoCheckVersion"), () => true);
				File.WriteAllText(ver, "0.0.1");
				Answer(f => { offer = Text(f); f.DialogResult = DialogResult.No; },
					() => TestApp.Call(typeof(ralrarex.Version), "DoCheckVersion"), () => true);
			} finally {
				WebRequest.DefaultWebProxy = old;
				server.Kill();
			}
		}
		Assert.Contains("You have the latest version!", latest);
		Assert.Contains("A new version is available: 0.0.1", offer);
	}
}
