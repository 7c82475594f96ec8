using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using galmeza;
using ICSharpCode.SharpZipLib.Zip;
using quaronix.dirutils;
using ralrarex;
using Xunit;

// Tools > File Utilities, run through each window's own worker on the test thread; few items a
// run, so the unregistered limits never stop them.
public class FileUtilityTests : IDisposable
{
	readonly string dir = TestApp.TempDir();

	public FileUtilityTests() { var m = TestApp.Main; }

	public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

	string Put(string rel, string text)
	{
		string f = Path.Combine(dir, rel);
		Directory.CreateDirectory(Path.GetDirectoryName(f));
		File.WriteAllText(f, text);
		return f;
	}

	string Zip(string name, params string[] nameText)
	{
		string f = Path.Combine(dir, name);
		using (ZipOutputStream z = new ZipOutputStream(File.Create(f)))
			for (int i = 0; i < nameText.Length; i += 2)
			{
				z.PutNextEntry(new ZipEntry(nameText[i]));
				byte[] b = Encoding.UTF8.GetBytes(nameText[i + 1]);
				z.Write(b, 0, b.Length);
			}
		return f;
	}

	static T Ctl<T>(object form, string name) { return (T)TestApp.Get(form, name); }

	static JoinUnzip JoinUnzipFor(bool unzip, string outDir, params string[] files)
	{
		JoinUnzip ju = new JoinUnzip();
		if (unzip) ju.PrepareUnzip(); else ju.PrepareJoin();
		foreach (string f in files)
			Assert.True(ju.AddFile(f));
		TestApp.Set(ju, "outDir", outDir);
		return ju;
	}

	[Fact]
	public void SplitThenJoinGivesTheSameBytes()
	{
		byte[] data = new byte[2600];
		new Random(5).NextBytes(data);
		string f = Path.Combine(dir, "data.bin");
		File.WriteAllBytes(f, data);
		string parts = Path.Combine(dir, "parts");
		Directory.CreateDirectory(parts);

		TestApp.Call(new SplitFile(), "Split", f, parts, 1);

		string[] pieces = Directory.GetFiles(parts).OrderBy(p => p).ToArray();
		Assert.Equal(new[] { "data.bin.001", "data.bin.002", "data.bin.003" }, pieces.Select(Path.GetFileName));
		Assert.Equal(1024, new FileInfo(pieces[0]).Length);
		string outDir = Path.Combine(dir, "out");
		Directory.CreateDirectory(outDir);
		JoinUnzip ju = JoinUnzipFor(false, outDir, pieces);
		TestApp.Call(ju, "DoWork");
		Assert.Equal(data, File.ReadAllBytes(Path.Combine(outDir, "data.bin")));

		// between one and two part sizes: two parts
		File.WriteAllBytes(f, new byte[1536]);
		string two = Path.Combine(dir, "two");
		Directory.CreateDirectory(two);
		TestApp.Call(new SplitFile(), "Split", f, two, 1);
		Assert.Equal(2, Directory.GetFiles(two).Length);

		// the listed part sizes read the same under any number format: 1.4 MB
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try { Assert.Equal(1.4 * 1024, (double)TestApp.Call(new SplitFile(), "GetSizeKb"), 3); }
		finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
	}

	[Fact]
	public void UnzipPutsEachZipInItsFolderAndSkipsExistingFiles()
	{
		string z1 = Zip("one.zip", "a.txt", "alpha", "sub/b.txt", "beta");
		string z2 = Zip("two.zip", "c.txt", "gamma");
		string outDir = Path.Combine(dir, "out");
		Directory.CreateDirectory(outDir);
		JoinUnzip ju = JoinUnzipFor(true, outDir, z1, z2);
		Ctl<CheckBox>(ju, "chkMakeDirs").Checked = true;
		Ctl<CheckBox>(ju, "chkSkip").Checked = true;

		TestApp.Call(ju, "DoWork");
		TestApp.Call(ju, "DoWork");

		Assert.Equal("alpha", File.ReadAllText(Path.Combine(outDir, "one", "a.txt")));
		Assert.Equal("beta", File.ReadAllText(Path.Combine(outDir, "one", "sub", "b.txt")));
		Assert.Equal("gamma", File.ReadAllText(Path.Combine(outDir, "two", "c.txt")));
		// the second run skipped all three: no renamed copies
		Assert.Equal(3, Directory.GetFiles(outDir, "*", SearchOption.AllDirectories).Length);
	}

	[Fact]
	public void GroupByCountMovesFilesIntoSubfoldersAndUngroupMovesThemBack()
	{
		string src = Path.Combine(dir, "src");
		foreach (string n in new[] { "p10.txt", "p2.txt", "p1.txt", "p3.txt" })
			Put(Path.Combine("src", n), n);
		BSortDir g = new BSortDir();
		IntPtr handle = g.Handle; // the worker posts its status to the window
		Ctl<TextBox>(g, "txtDir").Text = src;
		Ctl<TextBox>(g, "txtPrefix").Text = "g";
		Ctl<RadioButton>(g, "radioCount").Checked = true;
		Ctl<NumericUpDown>(g, "numCount").Value = 2;

		TestApp.Call(g, "DoWork");

		// numeric order: p1 p2 | p3 p10
		Assert.Empty(Directory.GetFiles(src));
		Assert.Equal(new[] { "p1.txt", "p2.txt" }, Directory.GetFiles(Path.Combine(src, "g1")).Select(Path.GetFileName).OrderBy(s => s));
		Assert.Equal(new[] { "p10.txt", "p3.txt" }, Directory.GetFiles(Path.Combine(src, "g2")).Select(Path.GetFileName).OrderBy(s => s));

		Ctl<RadioButton>(g, "radioUngroup").Checked = true;
		TestApp.Call(g, "DoWork");

		Assert.Equal(4, Directory.GetFiles(src).Length);
		Assert.Equal("p10.txt", File.ReadAllText(Path.Combine(src, "p10.txt")));
	}

	FileCompare CompareOf(params string[] sources)
	{
		FileCompare fc = new FileCompare();
		foreach (string s in sources)
			Assert.True(fc.Add(s) >= 0);
		Ctl<CheckBox>(fc, "chkExpandZip").Checked = true;
		Ctl<ComboBox>(fc, "cmbFingerPrint").Text = "MD5";
		TestApp.Call(fc, "SetHashType");
		TestApp.Set(fc, "h", new Hashtable());
		return fc;
	}

	static void CompareRun(FileCompare fc)
	{
		TestApp.Call(fc, "ResetCounts");
		TestApp.Set(fc, "errors", new ArrayList());
		TestApp.Set(fc, "ha", FPrint.GetAlgorithm((HashAlgo)TestApp.Get(fc, "hashType")));
		TestApp.Call(fc, "DoWork");
	}

	[Fact]
	public void CompareFindsTheEqualPairAcrossAFolderAndAZip()
	{
		string a = Put("d/a.txt", "same");
		Put("d/b.txt", "other");
		string z = Zip("z.zip", "in/a2.txt", "same");
		FileCompare fc = CompareOf(Path.Combine(dir, "d"), z);

		CompareRun(fc);

		ArrayList rep = IndexReport.GetRepeated(Ctl<Hashtable>(fc, "h"));
		Assert.Single(rep);
		ArrayList files = ((IndexEntry)rep[0]).files;
		Assert.Equal(2, files.Count);
		Assert.Contains(a, files.Cast<string>());
		Assert.Contains(ZipOp.EncodeEntryName(z, "in/a2.txt"), files.Cast<string>());
	}

	[Fact]
	public void CompareAgainSkipsIndexedZipEntriesOnceAndKeepsGoing()
	{
		string z = Zip("z.zip", "1.txt", "one", "2.txt", "two", "3.txt", "three");
		FileCompare fc = CompareOf(z);
		CompareRun(fc);
		Assert.True(Ctl<CheckBox>(fc, "chkSkipIndexFiles").Checked);

		CompareRun(fc);

		Assert.Equal(3, (int)TestApp.Get(fc, "skippedCount"));
		Assert.Equal(0, (int)TestApp.Get(fc, "fileCount"));
		Assert.Empty(Ctl<ArrayList>(fc, "errors"));
	}

	[Fact]
	public void RepeatedFilesAreGroupedByTheirRealFolder()
	{
		string a1 = Put("a/f1.txt", "x"), b2 = Put("b/f2.txt", "x"), a3 = Put("a/f3.txt", "x");
		string z = ZipOp.EncodeEntryName(Path.Combine(dir, "z.zip"), "in/f4.txt");

		ArrayList groups = (ArrayList)TestApp.Call(new CompareGroups(), "ProcessRepeatedDirs", new ArrayList { a1, b2, a3, z });

		string[][] files = groups.Cast<ArrayList>().Where(g => g != null)
			.Select(g => g.Cast<CompareGroups.FileEntry>().Select(fe => fe.file).ToArray())
			.OrderBy(g => g[0], StringComparer.Ordinal).ToArray();
		Assert.Equal(new[] { new[] { a1, a3 }, new[] { b2 }, new[] { z } }.OrderBy(g => g[0], StringComparer.Ordinal), files);
	}

	// Directory Information's start, as Start sets the runner up, run on the test's thread
	static void Run(DirTools dt)
	{
		ProcessAction pa = new ProcessAction(dt);
		TestApp.Set(dt, "process", pa);
		TestApp.Call(dt, "ValidateData");
		TestApp.Call(dt, "SetProcessData");
		pa.Action = (DAction)TestApp.Call(dt, "GetAction");
		TestApp.Call(pa, "DoWork");
	}

	[Fact]
	public void InformationReportsTheCounts()
	{
		Put("info/a.txt", "12345");
		Put("info/b.log", "");
		Put("info/sub/c.txt", "x");
		DirTools dt = new DirTools();
		IntPtr handle = dt.Handle;
		Ctl<CheckBox>(dt, "chkInfoList").Checked = false;
		Ctl<TextBox>(dt, "txtDir").Text = Path.Combine(dir, "info");

		Run(dt);

		string log = Ctl<RichTextBox>(dt, "txtLog").Text;
		Assert.DoesNotContain("# Error", log);
		Assert.Matches(@"\| Files\s+:\s+3\b", log);
		Assert.Matches(@"\| Sub directories\s+:\s+1\b", log);
		Assert.Matches(@"\| Empty files\s+:\s+1\b", log);
		Assert.Matches(@"\.txt\s+=\s+2", log);
		Assert.Contains("END", log);
		Assert.Contains("Smallest non-empty", log);

		// only empty files: no smallest non-empty file
		Put("empty/e.txt", "");
		DirTools de = new DirTools();
		handle = de.Handle;
		Ctl<CheckBox>(de, "chkInfoList").Checked = false;
		Ctl<TextBox>(de, "txtDir").Text = Path.Combine(dir, "empty");
		Run(de);
		Assert.DoesNotContain("Smallest non-empty", Ctl<RichTextBox>(de, "txtLog").Text);
	}

	[Fact]
	public void ResizeAtHalfKeepsEachImagesOwnFormat()
	{
		string inDir = Path.Combine(dir, "img"), outDir = Path.Combine(dir, "small");
		Directory.CreateDirectory(inDir);
		using (Bitmap b = new Bitmap(80, 60))
		{
			b.Save(Path.Combine(inDir, "a.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
			b.Save(Path.Combine(inDir, "b.png"), System.Drawing.Imaging.ImageFormat.Png);
		}
		DirTools dt = new DirTools();
		IntPtr handle = dt.Handle;
		Ctl<TextBox>(dt, "txtDir").Text = inDir;
		Ctl<TabControl>(dt, "tabControl").SelectedIndex = 2; // Resize Images
		Ctl<RadioButton>(dt, "radioResizeTheSame").Checked = true;
		Ctl<NumericUpDown>(dt, "resizePercent").Value = 50;
		Ctl<TextBox>(dt, "txtResOutDir").Text = outDir;

		Run(dt);

		byte[] jpg = File.ReadAllBytes(Path.Combine(outDir, "a.jpg"));
		byte[] png = File.ReadAllBytes(Path.Combine(outDir, "b.png"));
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2));
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
		using (Image small = Image.FromFile(Path.Combine(outDir, "a.jpg")))
			Assert.Equal(new Size(40, 30), small.Size);
	}

	[Fact]
	public void UnzipStatusCountsEveryRenamedEntry()
	{
		string z = Zip("pair.zip", "a.txt", "alpha", "b.txt", "beta");
		string outDir = Path.Combine(dir, "out");
		Directory.CreateDirectory(outDir);
		JoinUnzip ju = JoinUnzipFor(true, outDir, z);
		Ctl<CheckBox>(ju, "chkSkip").Checked = false;

		TestApp.Call(ju, "DoWork");
		TestApp.Call(ju, "DoWork"); // both exist now: each is written under a new name

		Assert.True(File.Exists(Path.Combine(outDir, "pair", "b-uz-1.txt")));
		Assert.Contains("[Renamed: 2]", Ctl<TextBox>(ju, "txtStatus").Text);
	}

	[Fact]
	public void ASwapAndItsUndoRestoreTheBoard()
	{
		Bitmap bmp = new Bitmap(200, 160);
		using (Graphics gr = Graphics.FromImage(bmp))
		{
			gr.FillRectangle(Brushes.Red, 0, 0, 100, 80);
			gr.FillRectangle(Brushes.Blue, 100, 80, 100, 80);
		}
		string img = Path.Combine(dir, "p.png");
		bmp.Save(img, System.Drawing.Imaging.ImageFormat.Png);
		Panel panel = new Panel { Size = new Size(400, 300) };
		PuzzleGame game = new PuzzleGame(() => { }, () => false);
		game.SetBitmap(img);
		game.Draw(panel, 2, 2);
		Button[] tiles = panel.Controls.OfType<Button>().ToArray();
		Assert.Equal(4, tiles.Length);
		Image[] before = tiles.Select(t => t.Image).ToArray();

		game.ProcessButtonClick(tiles[0]);
		game.ProcessButtonClick(tiles[3]);

		Assert.Same(before[3], tiles[0].Image);
		Assert.Same(before[0], tiles[3].Image);
		Assert.True(game.CanUndo());
		game.Undo();
		Assert.Equal(before, tiles.Select(t => t.Image).ToArray());

		// a new game closes this one: its tiles go with their bitmaps, so no late paint reaches them
		game.Close();
		Assert.All(tiles, t => Assert.True(t.IsDisposed));
	}
}
