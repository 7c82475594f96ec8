using System.Collections;

using belteren;

namespace ralrarex
{
	internal sealed class Archive
	{
		private Archive()
		{
		}

		/// <summary>
		/// Reads the entry list and the comment (may be null) of an archive; the reader context is
		/// closed whether reading succeeds or throws.
		/// </summary>
		internal static ArrayList GetEntries(BELTERENKey key, string arFile, out string comment)
		{
			ArrayList entries = new ArrayList();
			BELTERENReaderCtx ctx = null;
			try
			{
				ctx = new BELTERENReaderCtx(arFile, key);
				comment = BELTERENReader.GetEntries(ctx, ref entries);
			}
			finally
			{
				if (ctx != null)
					ctx.Close();
			}
			return entries;
		}
	}
}
