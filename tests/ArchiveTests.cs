using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using belteren;
using ralrarex;
using Xunit;

// Archives made, opened and keyed the way the program's windows do it (Create, brinotec, KeyMan,
// MakeKeyFile, head backup). Modal dialogs the code opens are answered by a timer on this thread.
public class ArchiveTests : IDisposable
{
	readonly string dir = TestApp.TempDir();

	public ArchiveTests()
	{
		IntPtr h = TestApp.Main.Handle;     // FillData invokes on the main window
		Directory.CreateDirectory(Path.Combine(dir, "src", "docs", "sub"));
		File.WriteAllText(Path.Combine(dir, "src", "a.txt"), "one");
		File.WriteAllText(Path.Combine(dir, "src", "docs", "b.txt"), "two");
		File.WriteAllText(Path.Combine(dir, "src", "docs", "sub", "c.txt"), "three");
		File.WriteAllBytes(Path.Combine(dir, "src", "docs", "pic.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2 });
	}

	public void Dispose() { Directory.Delete(dir, true); }

	string Src(string name) { return Path.Combine(dir, "src", name); }

	static BELTERENKey Key(string pass, a2.DEType type)
	{
		BELTERENKey k = new BELTERENKey(pass);
		k.dtype = type;
		return k;
	}

	// File > Create in create mode: the listed paths, the key and the target, then the worker's job.
	static void CreateArchive(string ar, BELTERENKey key, bool append, bool expandZip, string comment, params string[] paths)
	{
		ralrarex.Create c = new ralrarex.Create();
		c.PrepareCreateMode();
		foreach (string p in paths)
			Assert.True(c.Add(p) >= 0);
		((KeyMan)TestApp.Get(c, "keyMan")).key = key;
		TestApp.Set(c, "arFile", ar);
		TestApp.Set(c, "comment", comment);
		((CheckBox)TestApp.Get(c, "chkDecrypt")).Checked = append;
		((CheckBox)TestApp.Get(c, "chkExpandZip")).Checked = expandZip;
		TestApp.Call(c, "DoCreateWork");
		ListView log = (ListView)TestApp.Get(c, "listLog");
		string all = "";
		foreach (ListViewItem i in log.Items) all += i.Text + "\n";
		Assert.True(File.Exists(ar), all);
	}

	// the entries' names and decoded bytes, as the main window reads them
	static SortedDictionary<string, byte[]> Read(string ar, BELTERENKey key, out string comment)
	{
		ArrayList entries = Archive.GetEntries(key, ar, out comment);
		SortedDictionary<string, byte[]> d = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
		BELTERENReaderCtx ctx = new BELTERENReaderCtx(ar, key);
		try
		{
			foreach (BELTERENEntry e in entries)
				d[e.Name] = BELTERENReader.GetMemoryStream(ctx, e, null).ToArray();
		}
		finally { ctx.Close(); }
		return d;
	}

	// Runs act while a timer answers, in turn, each modal window it opens; a window left unanswered
	// is closed after 20 s so the run cannot hang.
	static void WithDialogs(Action act, params Action<Form>[] answers)
	{
		int next = 0;
		List<Form> seen = new List<Form>();
		DateTime limit = DateTime.Now.AddSeconds(20);
		using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer())
		{
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in new List<Form>(AllOpen()))
				{
					if (!f.Visible || !f.Modal || seen.Contains(f))
						continue;
					if (next < answers.Length)
					{
						seen.Add(f);
						answers[next++](f);
					}
					else if (DateTime.Now > limit)
						f.Close();
				}
			};
			t.Start();
			act();
		}
		Assert.Equal(answers.Length, next);
	}

	static IEnumerable<Form> AllOpen()
	{
		foreach (Form f in Application.OpenForms)
			yield return f;
	}

	// the Key dialog: password and algorithm index (DES 0, RC2-64 1), then its OK button
	static Action<Form> KeyAnswer(string pass, int algo)
	{
		return delegate (Form f)
		{
			ralrarex.Key k = (ralrarex.Key)f;
			k.txtText.Text = pass;
			k.cmbDType.SelectedIndex = algo;
			TestApp.Call(k, "btnOk_Click", null, EventArgs.Empty);
		};
	}

	static Action<Form> MessageAnswer(List<string> texts)
	{
		return delegate (Form f)
		{
			System.Reflection.FieldInfo m = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			texts.Add(m != null ? (string)m.GetValue(f) : f.Text);     // Mono's message box keeps its text there
			f.Close();
		};
	}

	[Fact]
	public void CreateStoresFilesAndFolderRelativeToItsParentWithComment()
	{
		string ar = Path.Combine(dir, "t.belteren");
		CreateArchive(ar, Key("secret1", a2.DEType.RC2_64), false, false, "my comment", Src("a.txt"), Src("docs"));
		string comment;
		SortedDictionary<string, byte[]> d = Read(ar, Key("secret1", a2.DEType.RC2_64), out comment);
		Assert.Equal(new[] { "a.txt", "docs/b.txt", "docs/pic.png", "docs/sub/c.txt" }, d.Keys);
		Assert.Equal(File.ReadAllBytes(Src("a.txt")), d["a.txt"]);
		Assert.Equal(File.ReadAllBytes(Src("docs/sub/c.txt")), d["docs/sub/c.txt"]);
		Assert.Equal(File.ReadAllBytes(Src("docs/pic.png")), d["docs/pic.png"]);
		Assert.Equal("my comment", comment);
	}

	[Fact]
	public void OpenShowsTheTreeWithTheRightKeyAndAnErrorWithAWrongOne()
	{
		string ar = Path.Combine(dir, "t.belteren");
		CreateArchive(ar, Key("secret1", a2.DEType.DES), false, false, null, Src("a.txt"), Src("docs"));
		brinotec m = TestApp.Main;
		TestApp.Set(m, "newArFile", ar);
		List<string> errors = new List<string>();
		try
		{
			WithDialogs(() => TestApp.Call(m, "_OpenArchive", false), KeyAnswer("wrong12", 0), MessageAnswer(errors));
			Assert.Null(TestApp.Get(m, "lastFile"));
			Assert.Contains("Wrong key", errors[0]);

			WithDialogs(() => TestApp.Call(m, "_OpenArchive", false), KeyAnswer("secret1", 0));
			Assert.Equal(ar, TestApp.Get(m, "lastFile"));
			Assert.Equal(4, TestApp.Get(m, "lastEntriesCount"));
			TreeView tree = (TreeView)TestApp.Get(m, "treeView");
			Assert.Equal(2, tree.Nodes.Count);
		}
		finally
		{
			TestApp.Call(m, "CloseOpenAr");
		}
	}

	// File > Make Key File: the key, the secret and the expiry, then Make and the save dialog;
	// gives the key file password the window shows
	string MakeKey(BELTERENKey key, string secret, bool keepDefaultExpiry)
	{
		MakeKeyFile mk = new MakeKeyFile();
		((KeyMan)TestApp.Get(mk, "key")).key = key;
		((TextBox)TestApp.Get(mk, "txtSecret")).Text = secret;
		if (!keepDefaultExpiry)
			((DateTimePicker)TestApp.Get(mk, "dateTimePicker")).Value = DateTime.Now.AddDays(30);
		DirMan.SetCD(dir);
		WithDialogs(() => TestApp.Call(mk, "btnMake_Click", null, EventArgs.Empty),
			f => TestApp.Find<Button>(f, b => b.Text == "Save").PerformClick());
		Assert.True(File.Exists(Path.Combine(dir, "keyfile.a2k")));
		return ((TextBox)TestApp.Get(mk, "txtLog")).Text;
	}

	// the key dialog's key file button (what it does after the file pick), then the password prompt
	BELTERENKey OpenKeyFile(string password)
	{
		KeyMan km = new KeyMan();
		km.processKeyFile = true;
		BELTERENKey got = null;
		try
		{
			WithDialogs(() => got = km.GetKey(null),
				f => { ((ralrarex.Key)f).keyFile = Path.Combine(dir, "keyfile.a2k"); f.DialogResult = DialogResult.OK; },
				f => { TestApp.Find<TextBox>(f, t => true).Text = password; f.DialogResult = DialogResult.OK; });
		}
		finally
		{
			Utils.isUserFile = false;
			Utils.mainForm.SetModifyOn(true);
		}
		return got;
	}

	[Fact]
	public void KeyFileMadeByMakeKeyFileOpensTheArchive()
	{
		string ar = Path.Combine(dir, "t.belteren");
		BELTERENKey key = Key("secret1234", a2.DEType.RC2_64);
		CreateArchive(ar, key, false, false, null, Src("a.txt"));

		string password = MakeKey(key, "mysecret", false);
		Assert.Equal("secmysecret", password);
		BELTERENKey got = OpenKeyFile(password);

		Assert.Equal(a2.DEType.RC2_64, got.dtype);
		string comment;
		Assert.Equal(File.ReadAllBytes(Src("a.txt")), Read(ar, got, out comment)["a.txt"]);
	}

	[Fact]
	public void HeadBackupRestoresTheHeadOfADamagedArchive()
	{
		string ar = Path.Combine(dir, "t.belteren");
		string head = Path.Combine(dir, "t.head");
		BELTERENKey key = Key("secret1", a2.DEType.DES);
		CreateArchive(ar, key, false, false, "kept", Src("a.txt"), Src("docs"));
		byte[] before = File.ReadAllBytes(ar);

		BELTERENHeadBackup.Backup(ar, key, head);
		using (FileStream s = new FileStream(ar, FileMode.Append))
			s.Write(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, 0, 9);
		string comment;
		Assert.ThrowsAny<Exception>(() => Read(ar, key, out comment));
		BELTERENHeadBackup.Restore(ar, head);

		Assert.Equal(before, File.ReadAllBytes(ar));
		Assert.Equal(4, Read(ar, key, out comment).Count);
	}

	[Fact]
	public void KeyDialogGivesTheChosenKeyAndItsTextMovesThroughTheInternalClipboard()
	{
		int algos = 0;
		BELTERENKey k1 = null;
		WithDialogs(() => k1 = new KeyMan().GetKey(null), delegate (Form f)
		{
			ralrarex.Key k = (ralrarex.Key)f;
			algos = k.cmbDType.Items.Count;
			k.numICount.Value = 2000;
			k.chkCompress.Checked = true;
			k.txtText.Text = "Pass1234word";
			k.cmbDType.SelectedIndex = 1;
			TestApp.Call(k, "mnuExpInner_Click", null, EventArgs.Empty);
			TestApp.Call(k, "btnOk_Click", null, EventArgs.Empty);
		});
		Assert.Equal(2, algos);     // unregistered: DES and RC2-64 only
		Assert.Equal("Pass1234word", k1.pass);
		Assert.Equal(a2.DEType.RC2_64, k1.dtype);
		Assert.Equal(2000, k1.icount);
		Assert.True(k1.useZip);

		BELTERENKey k2 = null;
		WithDialogs(() => k2 = new KeyMan().GetKey(null), delegate (Form f)
		{
			TestApp.Call(f, "mnuImpInner_Click", null, EventArgs.Empty);
			TestApp.Call(f, "btnOk_Click", null, EventArgs.Empty);
		});
		Assert.Equal(k1.pass, k2.pass);
		Assert.Equal(k1.dtype, k2.dtype);
		Assert.Equal(k1.icount, k2.icount);
		Assert.Equal(k1.useZip, k2.useZip);
	}

	// rules the jobs rest on

	[Fact]
	public void AppendKeepsOldEntriesAndCommentAndAWrongKeyLeavesTheArchiveAlone()
	{
		string ar = Path.Combine(dir, "t.belteren");
		BELTERENKey key = Key("secret1", a2.DEType.DES);
		CreateArchive(ar, key, false, false, "first", Src("a.txt"));
		byte[] before = File.ReadAllBytes(ar);

		CreateArchive(ar, Key("wrong99", a2.DEType.DES), true, false, null, Src("docs"));
		Assert.Equal(before, File.ReadAllBytes(ar));

		CreateArchive(ar, key, true, false, null, Src("docs"));
		string comment;
		SortedDictionary<string, byte[]> d = Read(ar, key, out comment);
		Assert.Equal(new[] { "a.txt", "docs/b.txt", "docs/pic.png", "docs/sub/c.txt" }, d.Keys);
		Assert.Equal(File.ReadAllBytes(Src("a.txt")), d["a.txt"]);
		Assert.Equal("first", comment);

		// the window closed, and the stop confirmed, while an append writes: the old head comes back
		string big = Path.Combine(dir, "big.bin");
		File.WriteAllBytes(big, new byte[64 << 20]);
		long length = new FileInfo(ar).Length;
		ralrarex.Create c = new ralrarex.Create();
		c.PrepareCreateMode();
		c.Add(big);
		((KeyMan)TestApp.Get(c, "keyMan")).key = key;
		TestApp.Set(c, "arFile", ar);
		((CheckBox)TestApp.Get(c, "chkDecrypt")).Checked = true;
		c.Show();
		TestApp.Call(c, "EnableAll", false);
		Thread worker = new Thread(() => TestApp.Call(c, "DoWork"));
		TestApp.Set(c, "workThread", worker);
		worker.Start();
		InsideArchiveTests.WaitFor(() => new FileInfo(ar).Length > length + (1 << 20));
		// a drop while the job runs adds nothing to the list it reads
		DataObject drop = new DataObject(DataFormats.FileDrop, new[] { Src("a.txt") });
		TestApp.Call(c, "lstFiles_DragDrop", null, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
		Assert.Single(((ListView)TestApp.Get(c, "lstFiles")).Items);
		WithDialogs(() => c.Close(), f => f.DialogResult = DialogResult.Yes);
		InsideArchiveTests.WaitFor(() => !worker.IsAlive);
		Assert.Equal(new[] { "a.txt", "docs/b.txt", "docs/pic.png", "docs/sub/c.txt" }, Read(ar, key, out comment).Keys);
	}

	[Fact]
	public void ZipIsExpandedIntoEntriesAndAFolderEndingInASeparatorKeepsItsName()
	{
		string zip = Src("pack.zip");
		using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream z = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(zip)))
		{
			z.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("img/1.txt"));
			z.Write(new byte[] { 7, 8 }, 0, 2);
		}
		string ar = Path.Combine(dir, "t.belteren");
		BELTERENKey key = Key("secret1", a2.DEType.DES);
		CreateArchive(ar, key, false, true, null, zip, Src("docs") + Path.DirectorySeparatorChar);

		string comment;
		SortedDictionary<string, byte[]> d = Read(ar, key, out comment);
		Assert.Equal(new[] { "docs/b.txt", "docs/pic.png", "docs/sub/c.txt", "pack.zip/img/1.txt" }, d.Keys);
		Assert.Equal(new byte[] { 7, 8 }, d["pack.zip/img/1.txt"]);
	}

	[Fact]
	public void KeyFileLeftAtTheDefaultExpiryIsRefusedAndDeleted()
	{
		string password = MakeKey(Key("secret1234", a2.DEType.DES), "mysecret", true);
		Exception e = Assert.ThrowsAny<Exception>(() => OpenKeyFile(password));
		Assert.Contains("expired", e.Message);
		Assert.False(File.Exists(Path.Combine(dir, "keyfile.a2k")));
	}

	[Fact]
	public void JobLogWrittenOnTheWorkerIsAddedOnTheWindowsThread()
	{
		ralrarex.Create c = new ralrarex.Create();
		ListView log = (ListView)TestApp.Get(c, "listLog");
		IntPtr h = log.Handle;
		Thread t = new Thread(() => TestApp.Call(c, "Log", "from the worker"));
		t.Start();
		Thread.Sleep(300);
		Assert.Equal(0, log.Items.Count);     // the worker waits for this thread
		DateTime limit = DateTime.Now.AddSeconds(20);
		while (t.IsAlive && DateTime.Now < limit)
			Application.DoEvents();
		Assert.Equal("from the worker", log.Items[0].Text);
	}
}
