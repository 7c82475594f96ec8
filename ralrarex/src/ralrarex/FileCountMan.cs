using System.Collections;
using System.IO;

namespace ralrarex
{
	/// <summary>
	/// Counts the files in the folder of a path, once per folder. Null means unknown: the "-"
	/// placeholder, zip entries and folders that cannot be read.
	/// </summary>
	internal sealed class FileCountMan
	{
		private Hashtable counts = new Hashtable();

		internal FileCountMan()
		{
		}

		internal string GetFileCount(string path)
		{
			try
			{
				if (path == null || ZipOp.IsZipEntry(path))
					return null;
				string dir = Path.GetDirectoryName(path);
				if (dir == null || dir.Length == 0)
					return null;
				string c = (string) counts[dir];
				if (c == null)
				{
					c = Directory.GetFiles(dir).Length.ToString();
					counts[dir] = c;
				}
				return c;
			}
			catch
			{
				return null;
			}
		}

		internal void Close()
		{
			counts.Clear();
		}
	}
}
