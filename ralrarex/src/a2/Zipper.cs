/*
 * Compresses or decompresses a stream with SharpZipLib's deflater and inflater streams. The result
 * goes either into a caller's stream or into a new MemoryStream that is rewound to position 0 so
 * the caller can read it.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Security.Cryptography;
using System.Security;
using ralrarex;

namespace a2
{
    internal sealed class Zipper
    {
        private Zipper() { }

        internal static MemoryStream ZipStream(Stream ins, bool encode , MemStreamThread.StopDelegate stop)
        {          
            MemoryStream outStream = new MemoryStream();
            ZipStream(ins, outStream, encode, stop);    
            outStream.Seek(0, SeekOrigin.Begin);
            return outStream;
        }

        internal static void ZipStream(Stream ins , Stream outs, bool encode, MemStreamThread.StopDelegate stop)
        {
             if (encode)
             {
                 // Uses the best compression level; Finish writes the remaining compressed data
                 // without closing outs, so the caller still owns the stream.
                 DeflaterOutputStream decStream = new DeflaterOutputStream(outs, new Deflater(Deflater.BEST_COMPRESSION));
                 belteren.BELTERENUtil.WriteStream(ins, decStream, stop);
                 decStream.Flush();
                 decStream.Finish();                
             }
             else
             {
                 InflaterInputStream decStream = new InflaterInputStream(ins);
                 // The stop delegate is not passed on the inflate path, so decompression always
                 // runs to the end of the input.
                 belteren.BELTERENUtil.WriteStream(decStream, outs);
                 decStream.Flush();
                 outs.Flush();
             }
        }
    }
}
