/*
 * Opens a readable stream for a path that names a zip entry, an embedded archive entry string, or
 * a plain file, checked in that order.
 */
using System.IO;

namespace belteren
{
    public sealed class BELTERENFileResolver
    {
        private BELTERENFileResolver()
        {
        }

        public static Stream Resolve(string file)
        {
            return Resolve(file , null , null);
        }

        public static Stream Resolve(string file , BELTERENResolver a2res , ralrarex.MemStreamThread.StopDelegate stop)
        {
            if (ralrarex.ZipOp.IsZipEntry(file))
            {
                string[] pair = ralrarex.ZipOp.DecodeEntryName(file);
                return ralrarex.ZipOp.GetEntryStream(pair[0], pair[1]);
            }

            // Archive entry strings are resolved only when a resolver is given; the one-argument
            // overload passes null, so such a string falls through and is opened as a file path.
            if (a2res != null && BELTERENResolver.IsBELTERENEntry(file))
                return a2res.GetBELTERENStreamFromString(file, stop);

            // Plain files open read-only and allow other readers.
            return new FileStream(file , FileMode.Open , FileAccess.Read , FileShare.Read , BELTERENUtil.BuffSize);
        }
    }
}
