using System;
using System.Collections;
using System.IO;
using System.Text;
using belteren;
using Xunit;

// Archive format rules; DES keys only, so FDE's licence gate never reads Utils.mainForm.
public class BelterenFormatTests : IDisposable
{
	readonly string dir = TestApp.TempDir();

	public void Dispose() { Directory.Delete(dir, true); }

	static BELTERENKey Key(string pass)
	{
		BELTERENKey k = new BELTERENKey(pass);
		k.dtype = a2.DEType.DES;
		k.icount = 10;
		return k;
	}

	string Src(string name, string text)
	{
		string f = Path.Combine(dir, name);
		System.IO.File.WriteAllText(f, text);
		return f;
	}

	// archive with a.txt ("one") and sub/b.txt ("two")
	string MakeArchive()
	{
		string ar = Path.Combine(dir, "t.belteren");
		BELTERENWriter w = new BELTERENWriter(Key("secret"));
		w.Add(Src("a.txt", "one"), "a.txt");
		w.Add(Src("b.txt", "two"), "sub\\b.txt");
		ArrayList errors = new ArrayList();
		w.StoreTo(ar, ref errors, true);
		Assert.Empty(errors);
		return ar;
	}

	static ArrayList Entries(string ar, BELTERENKey key)
	{
		string comment;
		return ralrarex.Archive.GetEntries(key, ar, out comment);
	}

	static string Text(string ar, BELTERENEntry e)
	{
		BELTERENReaderCtx ctx = new BELTERENReaderCtx(ar, Key("secret"));
		try { return Encoding.UTF8.GetString(BELTERENReader.GetMemoryStream(ctx, e, null).ToArray()); }
		finally { ctx.Close(); }
	}

	[Fact]
	public void WrittenFilesReadBackWithSlashNames()
	{
		string ar = MakeArchive();
		ArrayList entries = Entries(ar, Key("secret"));
		Assert.Equal(2, entries.Count);
		Assert.Equal("a.txt", ((BELTERENEntry)entries[0]).Name);
		Assert.Equal("sub/b.txt", ((BELTERENEntry)entries[1]).Name);
		Assert.Equal("one", Text(ar, (BELTERENEntry)entries[0]));
		Assert.Equal("two", Text(ar, (BELTERENEntry)entries[1]));
	}

	[Fact]
	public void ChangedStoredByteFailsCrc()
	{
		string ar = MakeArchive();
		BELTERENEntry e = (BELTERENEntry)Entries(ar, Key("secret"))[1];
		byte[] data = System.IO.File.ReadAllBytes(ar);
		data[e.GetOffset() + 3] ^= 1;
		System.IO.File.WriteAllBytes(ar, data);
		BELTERENReaderCtx ctx = new BELTERENReaderCtx(ar, Key("secret"));
		try { Assert.ThrowsAny<Exception>(() => BELTERENReader.GetRawStream(ctx.Source, e, true)); }
		finally { ctx.Close(); }
	}

	[Fact]
	public void NameOverMaxLengthIsRefused()
	{
		BELTERENWriter w = new BELTERENWriter(Key("secret"));
		w.Add("x", new string('a', BELTERENUtil.MAX_NAME_LENGTH));
		Assert.ThrowsAny<Exception>(() => w.Add("x", new string('a', BELTERENUtil.MAX_NAME_LENGTH + 1)));
	}

	[Fact]
	public void AppendKeepsOldEntries()
	{
		string ar = MakeArchive();
		BELTERENModify m = new BELTERENModify(Key("secret"));
		m.Add(Src("c.txt", "three"), "c.txt");
		ArrayList errors = new ArrayList();
		m.StoreTo(ar, ref errors, true, true);
		m.Close();
		ArrayList entries = Entries(ar, Key("secret"));
		Assert.Equal(3, entries.Count);
		Assert.Equal("one", Text(ar, (BELTERENEntry)entries[0]));
		Assert.Equal("three", Text(ar, (BELTERENEntry)entries[2]));
	}

	[Fact]
	public void WrongPasswordFailsGetEntries()
	{
		string ar = MakeArchive();
		Assert.ThrowsAny<Exception>(() => Entries(ar, Key("wrong")));
	}
}
