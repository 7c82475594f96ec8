using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using belteren;
using ralrarex;
using Xunit;

// Jobs inside an open archive: extract, new archive from entries, delete, verify,
// favorites, paths and the viewer, each through the program's own classes. DES keys only.
public class InsideArchiveTests : IDisposable
{
	readonly string dir = TestApp.TempDir();

	public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

	static BELTERENKey Key(string pass)
	{
		BELTERENKey k = new BELTERENKey(pass);
		k.dtype = a2.DEType.DES;
		k.icount = 10;
		return k;
	}

	static readonly byte[] TextA = Encoding.ASCII.GetBytes("first text\r\n");
	static readonly byte[] TextB = Encoding.ASCII.GetBytes("deep text in a folder");

	// a.txt, pic.png and sub/b.txt under the key "pw"
	string MakeArchive()
	{
		string src = Path.Combine(dir, "src");
		Directory.CreateDirectory(src);
		File.WriteAllBytes(Path.Combine(src, "a.txt"), TextA);
		File.WriteAllBytes(Path.Combine(src, "b.txt"), TextB);
		using (Bitmap b = new Bitmap(120, 90))
		{
			using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.OrangeRed);
			b.Save(Path.Combine(src, "pic.png"), ImageFormat.Png);
		}
		string ar = Path.Combine(dir, "t.belteren");
		BELTERENWriter w = new BELTERENWriter(Key("pw"));
		w.Add(Path.Combine(src, "a.txt"), "a.txt");
		w.Add(Path.Combine(src, "pic.png"), "pic.png");
		w.Add(Path.Combine(src, "b.txt"), "sub\\b.txt");
		ArrayList errors = new ArrayList();
		w.StoreTo(ar, ref errors, true);
		Assert.Empty(errors);
		return ar;
	}

	static ArrayList Entries(string ar, BELTERENKey key)
	{
		string comment;
		return Archive.GetEntries(key, ar, out comment);
	}

	static BELTERENEntry Find(ArrayList entries, string name)
	{
		foreach (BELTERENEntry e in entries)
			if (e.Name == name) return e;
		return null;
	}

	// the progress window of a job; FText takes its icon from the main window
	static FText JobWindow()
	{
		TestApp.Main.GetType();
		return FText.ShowThread("test", true, true);
	}

	internal static void WaitFor(Func<bool> done)
	{
		for (int i = 0; i < 200 && !done(); i++)
		{
			Application.DoEvents();
			Thread.Sleep(50);
		}
		Assert.True(done());
	}

	[Fact]
	public void ExtractGivesBackBytesAndSubFolders()
	{
		string ar = MakeArchive();
		string outDir = Path.Combine(dir, "out");
		Directory.CreateDirectory(outDir);
		TestApp.Main.GetType();
		Extractor.Extract(ar, Key("pw"), Entries(ar, Key("pw")), outDir, true);
		FText ft = null;
		foreach (Form f in Application.OpenForms)
			if (f is FText && f.Text.StartsWith("Extract - ")) ft = (FText)f;
		WaitFor(() => TestApp.Get(ft, "extractThread") == null);
		ft.Close();
		string baseDir = Path.Combine(outDir, "t");
		Assert.Equal(TextA, File.ReadAllBytes(Path.Combine(baseDir, "a.txt")));
		Assert.Equal(TextB, File.ReadAllBytes(Path.Combine(baseDir, "sub", "b.txt")));
	}

	[Fact]
	public void ExtractWithoutDecryptGivesStoredBytes()
	{
		string ar = MakeArchive();
		BELTERENEntry e = Find(Entries(ar, Key("pw")), "sub/b.txt");
		Extractor x = new Extractor(new LogMan.Logger((s, err) => { }));
		TestApp.Set(x, "ft", JobWindow());
		TestApp.Set(x, "arFile", ar);
		TestApp.Set(x, "key", Key("pw"));
		TestApp.Set(x, "entries", new ArrayList(new object[] { e }));
		TestApp.Set(x, "outDir", dir);
		TestApp.Set(x, "decodeEntries", false);
		Assert.Empty(x.DoExtract());
		byte[] stored = new byte[e.Length];
		Array.Copy(File.ReadAllBytes(ar), e.GetOffset(), stored, 0, e.Length);
		byte[] got = File.ReadAllBytes(Path.Combine(dir, "t", "sub", "b.txt.a2"));
		Assert.Equal(stored, got);
		Assert.NotEqual(TextB, got);
	}

	[Fact]
	public void NewArchiveFromEntriesOpensUnderNewKey()
	{
		string ar = MakeArchive();
		string ofile = Path.Combine(dir, "new.belteren");
		PartialCreator pc = new PartialCreator(new LogMan.Logger((s, err) => { }));
		TestApp.Set(pc, "ft", JobWindow());
		TestApp.Set(pc, "arFile", ar);
		TestApp.Set(pc, "key", Key("pw"));
		TestApp.Set(pc, "entries", new ArrayList(new object[] { Find(Entries(ar, Key("pw")), "sub/b.txt") }));
		TestApp.Set(pc, "ofile", ofile);
		TestApp.Set(pc, "newKey", Key("other"));
		TestApp.Call(pc, "DoWork");
		ArrayList entries = Entries(ofile, Key("other"));
		Assert.Single(entries);
		BELTERENReaderCtx ctx = new BELTERENReaderCtx(ofile, Key("other"));
		try { Assert.Equal(TextB, BELTERENReader.GetMemoryStream(ctx, (BELTERENEntry)entries[0], null).ToArray()); }
		finally { ctx.Close(); }
		Assert.ThrowsAny<Exception>(() => Entries(ofile, Key("pw")));
	}

	[Fact]
	public void DeleteKeepsTheOtherEntries()
	{
		string ar = MakeArchive();
		Deleter d = new Deleter(new LogMan.Logger((s, err) => { }));
		TestApp.Set(d, "ft", JobWindow());
		TestApp.Set(d, "arFile", ar);
		TestApp.Set(d, "key", Key("pw"));
		TestApp.Set(d, "entries", new ArrayList(new object[] { Find(Entries(ar, Key("pw")), "pic.png") }));
		TestApp.Call(d, "DoWork");
		ArrayList left = Entries(ar, Key("pw"));
		Assert.Equal(new[] { "a.txt", "sub/b.txt" }, new[] { ((BELTERENEntry)left[0]).Name, ((BELTERENEntry)left[1]).Name });
		BELTERENReaderCtx ctx = new BELTERENReaderCtx(ar, Key("pw"));
		try { Assert.Equal(TextB, BELTERENReader.GetMemoryStream(ctx, (BELTERENEntry)left[1], null).ToArray()); }
		finally { ctx.Close(); }
	}

	[Fact]
	public void VerifyMarksOnlyTheDamagedEntry()
	{
		string ar = MakeArchive();
		ArrayList entries = Entries(ar, Key("pw"));
		BELTERENEntry bad = Find(entries, "a.txt");
		byte[] data = File.ReadAllBytes(ar);
		data[bad.GetOffset() + 2] ^= 0x10;
		File.WriteAllBytes(ar, data);
		TreeNode root = TreeOp.CreateTree(entries);
		using (VerifyCRC crc = new VerifyCRC(ar, Key("pw"), null))
		{
			crc.Verify(root.Nodes);
			Assert.Equal(1, crc.Errors);
		}
		TreeNode badNode = null, goodNode = null;
		TreeOp.ApplyEntryVisitor(root.Nodes, n => { if (n.Tag == bad) badNode = n; else goodNode = n; });
		Assert.Equal(Color.Red, badNode.ForeColor);
		Assert.NotEqual(Color.Red, goodNode.ForeColor);
	}

	// the main window with the archive loaded as _OpenArchive leaves it (tree, keys, lastFile)
	brinotec Open(string ar)
	{
		brinotec m = TestApp.Main;
		if (!m.Visible)
		{
			// the first Show runs brinotec_Load, whose DoLoad makes the nag window (modal, it cancels
			// every close): later tests must not meet it when a save calls DoShow
			m.Show();
			Form nag = (Form)TestApp.Get(m, "register");
			if (nag != null) nag.Dispose();
			TestApp.Set(m, "register", null);
		}
		TestApp.Call(m, "ClearData");
		KeyMan km = (KeyMan)TestApp.Get(m, "keyMan");
		km.key = Key("pw");
		TestApp.Set(m, "entriesKeyMan", km.GetCopy());
		TestApp.Set(m, "root", TreeOp.CreateTree(Entries(ar, Key("pw"))));
		TestApp.Call(m, "SetTree");
		TestApp.Set(m, "lastFile", ar);
		return m;
	}

	[Fact]
	public void FavoritesAndPathsListTheChosenEntries()
	{
		brinotec m = Open(MakeArchive());
		TreeView tv = m.treeView;
		Assert.True(TreeOp.GoToPath(tv, "sub/b.txt"));
		TestApp.Call(m, "AddToFavorites");
		TestApp.Call(m, "AddToFavorites"); // a second add of the same entry is ignored
		Assert.True(TreeOp.GoToPath(tv, "a.txt"));
		TestApp.Call(m, "AddToFavorites");
		FavListOp.SelectAll();
		ArrayList fav = FavListOp.GetEntries(true);
		Assert.Equal(new[] { "sub/b.txt", "a.txt" }, new[] { ((BELTERENEntry)fav[0]).Name, ((BELTERENEntry)fav[1]).Name });

		TestApp.Call(m, "CopyPaths", true);
		Assert.Equal("a.txt", InterClip.GetText());
		tv.SelectedNode = tv.Nodes[0]; // the "sub" folder
		ArrayList sel = (ArrayList)TestApp.Call(m, "GetEntries", false, 0L);
		Assert.Single(sel);
		Assert.Equal("sub/b.txt", ((BELTERENEntry)sel[0]).Name);
	}

	[Fact]
	public void ViewerShowsImageAndTextEntries()
	{
		string ar = MakeArchive();
		brinotec m = Open(ar);
		TestApp.Call(m, "ShowView", true);
		PictureBox pb = (PictureBox)TestApp.Get(m, "pictureBox");
		RichTextBox txt = (RichTextBox)TestApp.Get(m, "txtText");
		VMan viewer = (VMan)TestApp.Get(m, "viewer");
		ArrayList entries = Entries(ar, Key("pw"));

		// image mode at first: the picture box shows without a switch
		viewer.ShowCurrent(ar, Key("pw"), Find(entries, "pic.png"));
		WaitFor(() => pb.Image != null && pb.Image != VManImg.IMG_NOVIEW);
		Assert.True(pb.Visible);
		Assert.Equal("120x90", VManImg.lastWidth);
		// zooms in quick succession: the view ends on the last one
		viewer.Zoom(200);
		viewer.Zoom(250);
		viewer.Zoom(300);
		WaitFor(() => pb.Image != null && pb.Image.Width == 360);
		VManImg.Zoom = VManImg.ZOOM_FIT;

		TestApp.Call(m, "SwitchView", false);
		viewer.ShowCurrent(ar, Key("pw"), Find(entries, "a.txt"));
		WaitFor(() => txt.Text.StartsWith("first text"));
		TestApp.Call(m, "ShowView", false);
	}

	// an archive of the given files, each under its own name
	string Store(string name, BELTERENKey key, string comment, params string[] files)
	{
		string ar = Path.Combine(dir, name);
		BELTERENWriter w = new BELTERENWriter(key);
		w.SetComment(comment);
		foreach (string f in files)
			w.Add(f, Path.GetFileName(f));
		ArrayList errors = new ArrayList();
		w.StoreTo(ar, ref errors, true);
		Assert.Empty(errors);
		return ar;
	}

	[Fact]
	public void RotateTurnsTheShownImageAndAddsUp()
	{
		// a JPEG with a yellow top left corner: rotating its cache in place crashed libgdiplus
		string jpg = Path.Combine(dir, "photo.jpg");
		using (Bitmap b = new Bitmap(120, 90))
		{
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.Navy);
				g.FillRectangle(Brushes.Yellow, 0, 0, 30, 30);
			}
			b.Save(jpg, ImageFormat.Jpeg);
		}
		string ar = Store("photo.belteren", Key("pw"), null, jpg);
		brinotec m = Open(ar);
		new Create().SetListContextSize(); // unregistered: the preview mark is drawn on the cache
		TestApp.Call(m, "ShowView", true);
		TestApp.Call(m, "SwitchView", true);
		VMan viewer = (VMan)TestApp.Get(m, "viewer");
		viewer.ShowCurrent(ar, Key("pw"), Find(Entries(ar, Key("pw")), "photo.jpg"));
		WaitFor(() => Yellow(viewer) == "top left" && viewer.HasPreviewImage());

		// each item adds to the last, clicked once the picture is shown: Right, Horizontal (flips X), Left, Vertical (180)
		string[] items = { "mnuRotate90_Click", "mnuRotateHorizontal_Click", "mnuRotate270_Click", "mnuRotate180_Click" };
		string[] corners = { "top right", "top left", "bottom left", "top right" };
		string[] sizes = { "90x120", "90x120", "120x90", "120x90" };
		for (int i = 0; i < items.Length; i++)
		{
			TestApp.Call(m, items[i], null, EventArgs.Empty);
			WaitFor(() => Yellow(viewer) == corners[i] && VManImg.lastWidth == sizes[i] && viewer.HasPreviewImage());
		}
		TestApp.Call(m, "ShowView", false);
	}

	// the corner of the viewer's cached bitmap that is yellow
	static string Yellow(VMan viewer)
	{
		try
		{
			Bitmap b = (Bitmap)TestApp.Get(TestApp.Get(viewer, "model"), "originalBMP");
			Func<int, int, bool> y = (x, z) => { Color c = b.GetPixel(x, z); return c.R > 200 && c.G > 200 && c.B < 100; };
			int r = b.Width - 5, d = b.Height - 5;
			return y(5, 5) ? "top left" : y(r, 5) ? "top right" : y(5, d) ? "bottom left" : y(r, d) ? "bottom right" : null;
		}
		catch
		{
			return null; // not decoded yet, or being replaced
		}
	}

	// Tools > File Utilities > Statistics: the report on the archive chosen in the file dialog
	string Stats(brinotec m, string ar, params Func<Form, bool>[] answers)
	{
		using (new Answers(new[] { Answers.File(ar) }.Concat(answers).ToArray()))
			TestApp.Call(m, "mnuFileStats_Click", null, EventArgs.Empty);
		FText ft = null;
		foreach (Form f in Application.OpenForms)
			if (f is FText && f.Text == "File Statistics - " + ar) ft = (FText)f;
		WaitFor(() => ft.txtText.Text.Contains("Comment:") || ft.txtText.Text.Contains("# Error"));
		string text = ft.txtText.Text;
		ft.Close();
		return text;
	}

	[Fact]
	public void StatisticsReadTheHeadWithTheOpenArchivesKeyOrTheOneAsked()
	{
		string ar = MakeArchive();
		brinotec m = Open(ar);
		string report = Stats(m, ar);
		Assert.Matches(@"Entries:\s+3\b", report);
		Assert.Matches(@"Folders:\s+1\b", report);

		// another archive: its key is asked for; a wrong one ends the report at the head line
		BELTERENKey asked = Key("pw");
		asked.icount = new BELTERENKey().icount; // as the Key dialog leaves it
		string other = Store("other.belteren", asked, "a comment", Path.Combine(dir, "src", "a.txt"));
		report = Stats(m, other, Answers.Key("pw", false));
		Assert.Matches(@"Entries:\s+1\b", report);
		Assert.Contains("Comment:   9 characters", report);
		report = Stats(m, other, Answers.Key("wrong", false));
		Assert.Contains("Head:", report);
		Assert.Contains("# Error", report);
		Assert.DoesNotContain("Entries:", report);
	}

	[Fact]
	public void FoldersPreviewFillsTheGridAndSaysSo()
	{
		string ar = MakeArchive();
		brinotec m = Open(ar);
		// a worker writing a control throws here, as it broke Mono's drawing
		Control.CheckForIllegalCrossThreadCalls = true;
		try
		{
			TestApp.Call(m, "mnuFolderPreview_Click", null, EventArgs.Empty);
			FavForm fv = (FavForm)TestApp.Get(m, "fv");
			TextBox status = (TextBox)TestApp.Get(fv, "txtStatus");
			DataGrid grid = (DataGrid)TestApp.Get(fv, "dataGrid");
			WaitFor(() => status.Text.StartsWith("Double click") && grid.DataSource != null);
			Assert.Equal(1, ((System.Data.DataSet)TestApp.Get(fv, "dataSet")).Tables[FavForm.DSET_TABLE_NAME].Rows.Count); // the "sub" folder
			fv.Close();
		}
		finally
		{
			Control.CheckForIllegalCrossThreadCalls = false;
		}
	}

	[Fact]
	public void ThumbsShowTheFoldersImagesFilledOnTheWindowsThread()
	{
		brinotec m = Open(MakeArchive());
		m.treeView.SelectedNode = m.treeView.Nodes[0].NextNode; // a.txt, beside pic.png
		Control.CheckForIllegalCrossThreadCalls = true;
		try
		{
			((TabControl)TestApp.Get(m, "tabControl")).SelectedIndex = 1;
			Button[] buttons = (Button[])TestApp.Get(TestApp.Get(m, "thumbs"), "thumbs");
			WaitFor(() => buttons[0].Image == VManImg.IMG_NOVIEW && buttons[1].Image != null && buttons[1].Image != VManImg.IMG_NOVIEW);
			Assert.Equal(2, buttons.Length);
		}
		finally
		{
			Control.CheckForIllegalCrossThreadCalls = false;
			m.ShowTreeView(true);
		}
	}

	[Fact]
	public void FullScreenLeavesTheWindowResizable()
	{
		brinotec m = TestApp.Main;
		m.FullScreen(true);
		Assert.Equal(FormBorderStyle.None, m.FormBorderStyle);
		m.FullScreen(false);
		Assert.Equal(FormBorderStyle.Sizable, m.FormBorderStyle);
	}

	[Fact]
	public void RunUsesTheTempFolderAndTheEfsSetting()
	{
		string ar = MakeArchive();
		ShellRun r = new ShellRun(ar, Key("pw"), Find(Entries(ar, Key("pw")), "sub/b.txt"));
		bool efs = Utils.config.GetBool(Config.CHK_EFS, true);
		string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir); // the temp folder goes under the test's folder
		try
		{
			// the stand-in answers that EFS is not supported: required EFS stops the run
			Utils.config.SetBool(Config.CHK_EFS, true);
			Assert.ThrowsAny<Exception>(() => TestApp.Call(r, "GetTempFileName", "sub/b.txt", false));
			Utils.config.SetBool(Config.CHK_EFS, false);
			string t = (string)TestApp.Call(r, "GetTempFileName", "sub/b.txt", false);
			Assert.Equal(Path.Combine(dir, "A2_{7FDB681E-4A98-4222-8F39-AA94F525B337}", "b.txt"), t);
			Assert.True(Directory.Exists(Path.GetDirectoryName(t)));
			// the suffix map (File > Options > Change Suffix Map) adds the mapped suffix
			ShellRun.map = SMap.InitMapSuffix(".txt > .log", false);
			Assert.Equal("b.txt.log", ShellRun.GetNameMap("sub/b.txt"));
		}
		finally
		{
			Utils.config.SetBool(Config.CHK_EFS, efs);
			ShellRun.map = null;
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
		}
	}
}
