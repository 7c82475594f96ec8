using System;
using System.Collections;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;

namespace a2.Zip
{
	/// <summary>
	/// Zip reading over SharpZipLib. A zip entry travels through the program as one string,
	/// "ZIP?" + zip path + "?" + entry name, built by EncodeEntryName and split by
	/// DecodeEntryName. Only file entries are listed, counted and read; names use '/'.
	/// </summary>
	internal class ZipOp
	{
		protected ZipOp()
		{
		}

		private const string PREFIX = "ZIP?";

		/// <summary>
		/// Extension test only, so an encoded group key such as "ZIP?C:\a.zip" also passes.
		/// </summary>
		internal static bool IsZipFile(string file)
		{
			if (file == null)
				return false;
			return file.ToLower().EndsWith(".zip");
		}

		internal static bool IsZipEntry(string file)
		{
			if (file == null)
				return false;
			return file.StartsWith(PREFIX, StringComparison.OrdinalIgnoreCase);
		}

		internal static string EncodeEntryName(string zip, string entry)
		{
			return PREFIX + zip + "?" + entry;
		}

		/// <summary>
		/// Returns {zip, entry}; throws when the name is not an encoded entry.
		/// </summary>
		internal static string[] DecodeEntryName(string file)
		{
			if (!IsZipEntry(file))
				throw new Exception("not a zip entry: " + file);
			int pos = file.IndexOf('?', PREFIX.Length);
			if (pos < 0)
				throw new Exception("not a zip entry: " + file);
			return new string[] {file.Substring(PREFIX.Length, pos - PREFIX.Length), file.Substring(pos + 1)};
		}

		private static ZipEntry FindEntry(ZipFile zf, string entry)
		{
			string name = entry.Replace('\\', '/').TrimStart('/');
			int i = zf.FindEntry(name, true);
			if (i < 0)
				throw new Exception("zip entry not found: " + entry);
			return zf[i];
		}

		/// <summary>
		/// The entry content copied into a MemoryStream at position 0; the caller closes it.
		/// </summary>
		internal static Stream GetEntryStream(string zip, string entry)
		{
			ZipFile zf = new ZipFile(zip);
			try
			{
				MemoryStream ms = new MemoryStream();
				using (Stream s = zf.GetInputStream(FindEntry(zf, entry)))
					belteren.BELTERENUtil.WriteStream(s, ms);
				ms.Seek(0, SeekOrigin.Begin);
				return ms;
			}
			finally
			{
				zf.Close();
			}
		}

		internal static ArrayList GetFileEntryList(string zip)
		{
			ArrayList l = new ArrayList();
			ZipFile zf = new ZipFile(zip);
			try
			{
				foreach (ZipEntry e in zf)
					if (e.IsFile)
						l.Add(e.Name);
			}
			finally
			{
				zf.Close();
			}
			return l;
		}

		internal static int ScanZipFile(string zip)
		{
			return GetFileEntryList(zip).Count;
		}

		/// <summary>
		/// Keyed by each FileEntry.file as given (an encoded entry name); the value is
		/// object[]{(long)size, (DateTime)date}. Entries not in the zip are left out.
		/// </summary>
		internal static Hashtable GetFESizes(string zip, ArrayList fileEntries)
		{
			Hashtable h = new Hashtable();
			ZipFile zf = new ZipFile(zip);
			try
			{
				foreach (ralrarex.CompareGroups.FileEntry fe in fileEntries)
				{
					try
					{
						ZipEntry e = FindEntry(zf, DecodeEntryName(fe.file)[1]);
						h[fe.file] = new object[] {e.Size, e.DateTime};
					}
					catch {}
				}
			}
			finally
			{
				zf.Close();
			}
			return h;
		}

		internal static void UnZip(string zip, string entry, string outFile, ralrarex.LogMan.Logger log)
		{
			ZipFile zf = new ZipFile(zip);
			try
			{
				ZipEntry e = FindEntry(zf, entry);
				using (Stream s = zf.GetInputStream(e))
				using (FileStream fs = new FileStream(outFile, FileMode.Create, FileAccess.Write))
					belteren.BELTERENUtil.WriteStream(s, fs);
				if (log != null)
					log("    -> " + outFile + " [" + ralrarex.Utils.FormatLength(e.Size) + "]", false);
			}
			finally
			{
				zf.Close();
			}
		}
	}
}

namespace ralrarex
{
	/// <summary>
	/// The name the ralrarex code uses; everything is in a2.Zip.ZipOp.
	/// </summary>
	internal sealed class ZipOp : a2.Zip.ZipOp
	{
		private ZipOp()
		{
		}
	}
}
