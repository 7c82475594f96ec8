using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using belteren;
using ralrarex;
using Xunit;

// Tools on files and text: wiper, file encryption, clipboard text, text editor, fingerprint and the
// image preview's Base64. The copy stays unregistered (DES keys, the wiper's and the editor's
// limits); dialogs a job opens are answered by Answers.
public class ToolsTests : IDisposable
{
	readonly string dir = TestApp.TempDir();

	public ToolsTests()
	{
		// as a user meets the tools: the main window exists, and opening any menu has set the
		// unregistered state (Create.SetListContextSize)
		IntPtr h = TestApp.Main.Handle;
		new Create().SetListContextSize();
	}

	public void Dispose()
	{
		try { Directory.Delete(dir, true); } catch { }
	}

	static BELTERENKey Key(string pass, bool encode)
	{
		BELTERENKey k = new BELTERENKey(pass);
		k.dtype = a2.DEType.DES;
		k.icount = 10;
		k.codeFiles = encode;
		return k;
	}

	string Write(string name, string text)
	{
		string f = Path.Combine(dir, name);
		Directory.CreateDirectory(Path.GetDirectoryName(f));
		File.WriteAllText(f, text);
		return f;
	}

	// FileEncrypt set up the way Create.DoEncryptWork sets it up, run over the given paths
	static ArrayList Code(BELTERENKey key, string outDir, params string[] paths)
	{
		FileEncrypt fe = new FileEncrypt(key, null, outDir, new ArrayList(), true);
		fe.SetProgress(paths.Length, null);
		foreach (string p in paths)
			fe.ProcessInputDirFile(p);
		return fe.errs;
	}

	// ---- jobs

	[Fact]
	public void WiperOverwritesAndRemovesFilesAndFolders()
	{
		string top = Path.Combine(dir, "wipe");
		Write("wipe/a.txt", "first");
		Write("wipe/sub/b.txt", "second");
		ArrayList errors = new ArrayList();

		Assert.False(new DeleteFile().DeleteDirFile(top, ref errors, null));

		Assert.Empty(errors);
		Assert.False(Directory.Exists(top));

		// each pass overwrites the whole length in place
		string f = Write("keep.txt", "plain text to overwrite");
		using (FileStream fs = new FileStream(f, FileMode.Open, FileAccess.ReadWrite))
			TestApp.Call(new DeleteFile(), "ApplyWipe", new BufferedStream(fs), fs.Length);
		Assert.Equal(23, new FileInfo(f).Length);
		Assert.NotEqual("plain text to overwrite", File.ReadAllText(f));
	}

	[Fact]
	public void EncryptedFilesAndFoldersDecryptToTheSameBytes()
	{
		Write("src/a.txt", "alpha");
		byte[] bin = new byte[3000];
		new Random(1).NextBytes(bin);
		Directory.CreateDirectory(Path.Combine(dir, "src/sub"));
		File.WriteAllBytes(Path.Combine(dir, "src/sub/r.bin"), bin);
		string single = Write("one.txt", "single");
		string enc = Path.Combine(dir, "enc"), dec = Path.Combine(dir, "dec");

		Assert.Empty(Code(Key("filepass11", true), enc, Path.Combine(dir, "src"), single));
		Assert.True(File.Exists(Path.Combine(enc, "src/a.txt.a2")));
		Assert.NotEqual(bin.Length, new FileInfo(Path.Combine(enc, "src/sub/r.bin.a2")).Length);

		Assert.Empty(Code(Key("filepass11", false), dec, Path.Combine(enc, "src"), Path.Combine(enc, "one.txt.a2")));
		Assert.Equal("alpha", File.ReadAllText(Path.Combine(dec, "src/a.txt")));
		Assert.Equal(bin, File.ReadAllBytes(Path.Combine(dec, "src/sub/r.bin")));
		Assert.Equal("single", File.ReadAllText(Path.Combine(dec, "one.txt")));
	}

	[Fact]
	public void InternalClipboardTextIsEncryptedAndDecryptedFromTheToolsMenu()
	{
		InterClip.SetText("secret words");

		using (new Answers(Answers.Key("clippass11", true)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);
		string coded = InterClip.GetText();
		Assert.DoesNotContain("secret", coded);

		using (new Answers(Answers.Key("clippass11", false)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);
		// unregistered: the encoded text carried the program's mark on a line of its own
		Assert.StartsWith("secret words\r\n", InterClip.GetText());

		// text beyond ASCII comes back as it was
		InterClip.SetText("naïve café €");
		using (new Answers(Answers.Key("clippass11", true)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);
		using (new Answers(Answers.Key("clippass11", false)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);
		Assert.StartsWith("naïve café €\r\n", InterClip.GetText());
	}

	[Fact]
	public void EditorSavesAndReopensAnEncryptedText()
	{
		string f = Path.Combine(dir, "note.txt.a2");
		FText ed = new FText();
		ed.PrepareEditor();
		ed.txtText.Text = "secret note";
		TestApp.Set(ed, "lastFile", f);
		using (new Answers(Answers.Key("editpass11", true)))
			TestApp.Call(ed, "SaveFile", true);
		Assert.DoesNotContain("secret", File.ReadAllText(f));

		FText ed2 = new FText();
		ed2.PrepareEditor();
		using (new Answers(Answers.File(f), Answers.Key("editpass11", false)))
			TestApp.Call(ed2, "OpenFile", RichTextBoxStreamType.PlainText);
		Assert.Equal("secret note", ed2.txtText.Text.TrimEnd('\n'));
		ed.Dispose();
		ed2.Dispose();
	}

	[Fact]
	public void EditorStaysOpenWhenTheSaveOnClosingIsCancelled()
	{
		FText ed = new FText();
		ed.PrepareEditor();
		ed.txtText.Text = "unsaved words";

		// Yes to saving the changes, then Cancel in the save dialog: the closing is cancelled
		using (new Answers(Answers.Click("Yes"), Answers.Click("Cancel")))
			Assert.True((bool)TestApp.Call(ed, "AskSave"));
		ed.Dispose();
	}

	[Fact]
	public void FingerprintIsTheSha256OfTheFile()
	{
		byte[] data = new byte[5000];
		new Random(2).NextBytes(data);
		string f = Path.Combine(dir, "data.bin");
		File.WriteAllBytes(f, data);

		string expected = BitConverter.ToString(SHA256.Create().ComputeHash(data)).Replace('-', ' ');
		Assert.Equal(expected, FPrint.Compute(f));
	}

	[Fact]
	public void ImageGoesToBase64TextAndBack()
	{
		string png = MakePng(Path.Combine(dir, "green.png"));
		ImagePreView view = new ImagePreView();
		view.runFileKey2 = new KeyMan();
		TestApp.Call(view, "SetFiles", new object[] { new string[] { png } });

		string text = null;
		using (new Answers(Answers.Data(t => text = t)))
			TestApp.Call(view, "ExtractB64");
		Assert.StartsWith("iVBORw0KGgo", text);

		using (Stream s = (Stream)TestApp.Call(view, "Base64Decode", text))
			Assert.Equal(File.ReadAllBytes(png), ((MemoryStream)s).ToArray());
		view.Dispose();
	}

	// ---- rules and error paths the jobs rest on

	[Fact]
	public void WiperStopsAfterAFewFilesWhileUnregistered()
	{
		for (int i = 0; i < 9; i++)
			Write("many/f" + i + ".txt", "x");
		ArrayList errors = new ArrayList();

		Assert.True(new DeleteFile().DeleteDirFile(Path.Combine(dir, "many"), ref errors, null));

		Assert.InRange(Directory.GetFiles(Path.Combine(dir, "many")).Length, 3, 4);
	}

	[Fact]
	public void WiperReportsAMissingPath()
	{
		ArrayList errors = new ArrayList();
		string gone = Path.Combine(dir, "gone");

		Assert.False(new DeleteFile().DeleteDirFile(gone, ref errors, null));

		Assert.Equal(gone + " -> not found", Assert.Single(errors));
	}

	[Fact]
	public void RecodeTakesTheOldKeyAndWipesTheSources()
	{
		string src = Path.Combine(dir, "src");
		Assert.Empty(Code(Key("oldpass111", true), src, Write("a.txt", "recode me")));

		FileEncrypt fe = new FileEncrypt(Key("newpass222", true), null, Path.Combine(dir, "out"), new ArrayList(), true);
		fe.PrepareRecode(Key("oldpass111", false));
		fe.wipeFiles = true;
		fe.SetProgress(1, null);
		Assert.False(fe.ProcessInputDirFile(src));

		Assert.False(File.Exists(Path.Combine(src, "a.txt.a2")));
		Assert.Empty(Code(Key("newpass222", false), Path.Combine(dir, "dec"), Path.Combine(dir, "out/src/a.txt.a2")));
		Assert.Equal("recode me", File.ReadAllText(Path.Combine(dir, "dec/a.txt")));
	}

	[Fact]
	public void ZipEntriesAreCodedOneByOneAndTheZipIsKept()
	{
		string zip = Path.Combine(dir, "pics.zip");
		using (FileStream fs = File.Create(zip))
		using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream z = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(fs))
		{
			z.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("x/one.txt"));
			byte[] b = Encoding.ASCII.GetBytes("zip entry one");
			z.Write(b, 0, b.Length);
		}
		FileEncrypt fe = new FileEncrypt(Key("zippass111", true), null, Path.Combine(dir, "enc"), new ArrayList(), true);
		fe.processZipFiles = true;
		fe.wipeFiles = true;
		fe.SetProgress(1, null);

		Assert.False(fe.ProcessInputDirFile(zip));

		Assert.True(File.Exists(zip));
		Assert.Empty(Code(Key("zippass111", false), Path.Combine(dir, "dec"), Path.Combine(dir, "enc/pics.zip")));
		Assert.Equal("zip entry one", File.ReadAllText(Path.Combine(dir, "dec/pics.zip/x/one.txt")));
	}

	[Fact]
	public void DecryptingWithAWrongKeyReportsAnError()
	{
		string enc = Path.Combine(dir, "enc");
		Assert.Empty(Code(Key("rightpass1", true), enc, Write("a.txt", "text")));

		ArrayList errs = Code(Key("wrongpass1", false), Path.Combine(dir, "dec"), Path.Combine(enc, "a.txt.a2"));

		Assert.StartsWith(Path.Combine(enc, "a.txt.a2") + " -> Wrong password", (string)Assert.Single(errs));
	}

	[Fact]
	public void ClipboardTextWithAWrongKeyIsLeftAsItWas()
	{
		InterClip.SetText("secret words");
		using (new Answers(Answers.Key("clippass11", true)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);
		string coded = InterClip.GetText();

		string shown = null;
		using (new Answers(Answers.Key("wrongpass1", false), Answers.Message(t => shown = t)))
			TestApp.Call(TestApp.Main, "mnuEnClipInner_Click", null, EventArgs.Empty);

		Assert.NotNull(shown);
		Assert.Equal(coded, InterClip.GetText());
	}

	[Fact]
	public void EditorRefusesFilesOver1024BytesWhileUnregistered()
	{
		string f = Write("big.txt", new string('x', 1025));
		FText ed = new FText();
		ed.PrepareEditor();

		using (new Answers(Answers.File(f)))
			TestApp.Call(ed, "OpenFile", RichTextBoxStreamType.PlainText);

		Assert.DoesNotContain("xxx", ed.txtText.Text);
		Assert.Null(TestApp.Get(ed, "lastFile"));
		ed.Dispose();
	}

	[Fact]
	public void Base64FollowsTheViewsDecryption()
	{
		string png = MakePng(Path.Combine(dir, "blue.png"));
		Assert.Empty(Code(Key("imgpass111", true), Path.Combine(dir, "enc"), png));
		ImagePreView view = new ImagePreView();
		view.runFileKey2 = new KeyMan();
		view.runFileKey2.key = Key("imgpass111", true);
		TestApp.Call(view, "SetFiles", new object[] { new string[] { Path.Combine(dir, "enc/blue.png.a2") } });
		// Set Key hands the key to the view
		TestApp.Set(view, "key", view.runFileKey2.key);

		// decrypting view: the text is coded with the key and decodes with it
		string text = null;
		using (new Answers(Answers.Data(t => text = t)))
			TestApp.Call(view, "ExtractB64");
		Assert.DoesNotContain("iVBORw0KGgo", text);
		using (Stream s = (Stream)TestApp.Call(view, "Base64Decode", text))
			Assert.Equal(File.ReadAllBytes(png), ((MemoryStream)s).ToArray());

		// Decrypt Data off: plain Base64 opens although a key is set
		TestApp.Call(view, "mnuDecrypt_Click", null, EventArgs.Empty);
		using (Stream s = (Stream)TestApp.Call(view, "Base64Decode", Convert.ToBase64String(File.ReadAllBytes(png))))
			Assert.Equal(File.ReadAllBytes(png), ((MemoryStream)s).ToArray());
		view.Dispose();
	}

	static string MakePng(string f)
	{
		using (Bitmap b = new Bitmap(40, 30))
		{
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(Color.Green);
			b.Save(f, ImageFormat.Png);
		}
		return f;
	}
}

/// <summary>
/// Answers, one after another, the modal dialogs a job opens on the test's thread: a timer on that
/// thread runs inside the dialog's message loop. A dialog left unanswered after a few seconds is
/// closed, so a test fails instead of hanging.
/// </summary>
sealed class Answers : IDisposable
{
	readonly Queue steps;
	readonly Timer timer = new Timer();
	int ticks = 0;

	internal Answers(params Func<Form, bool>[] answers)
	{
		steps = new Queue(answers);
		timer.Interval = 100;
		timer.Tick += Tick;
		timer.Start();
	}

	void Tick(object sender, EventArgs e)
	{
		ticks++;
		foreach (Form f in new ArrayList(Application.OpenForms))
		{
			if (!f.Visible)
				continue;
			if (steps.Count > 0 && ((Func<Form, bool>)steps.Peek())(f))
			{
				steps.Dequeue();
				return;
			}
			if (ticks > 50 && f.Modal)
				f.Close();
		}
	}

	public void Dispose()
	{
		timer.Stop();
		timer.Dispose();
		Assert.Empty(steps);
	}

	// the Key dialog: DES with this password, the encrypt box (where shown) set as asked
	internal static Func<Form, bool> Key(string pass, bool encrypt)
	{
		return f =>
		{
			ralrarex.Key k = f as ralrarex.Key;
			if (k == null)
				return false;
			k.txtText.Text = pass;
			k.cmbDType.SelectedIndex = 0;
			k.chkEncrypt.Checked = encrypt;
			((Button)TestApp.Get(k, "btnOk")).PerformClick();
			return true;
		};
	}

	// an open-file dialog: the path typed into its file name box, then Open
	internal static Func<Form, bool> File(string path)
	{
		return f =>
		{
			Button open = null;
			ComboBox name = null;
			foreach (Control c in f.Controls)
			{
				if (c is Button && c.Text == "Open")
					open = (Button)c;
				if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown && name == null)
					name = (ComboBox)c;
			}
			if (open == null || name == null)
				return false;
			name.Text = path;
			open.PerformClick();
			return true;
		};
	}

	// a text window (FText.ShowData): its text is handed on and the window closed
	internal static Func<Form, bool> Data(Action<string> text)
	{
		return f =>
		{
			FText t = f as FText;
			if (t == null)
				return false;
			text(t.txtText.Text);
			t.Close();
			return true;
		};
	}

	// a modal window's button, clicked by its caption
	internal static Func<Form, bool> Click(string caption)
	{
		return f =>
		{
			Button b = f.Modal ? TestApp.Find<Button>(f, c => c.Text.Replace("&", "") == caption) : null;
			if (b == null)
				return false;
			b.PerformClick();
			return true;
		};
	}

	// a message box: its text is handed on and the box closed
	internal static Func<Form, bool> Message(Action<string> text)
	{
		return f =>
		{
			if (f.GetType().Name != "MessageBoxForm")
				return false;
			text(f.Text);
			f.Close();
			return true;
		};
	}
}
