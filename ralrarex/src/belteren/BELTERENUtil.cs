using System;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ralrarex;

namespace belteren
{
    public sealed class BELTERENUtil
    {
        private BELTERENUtil()
        {
        }

        public const int BuffSize = 64 * 1024;
        public const int MAX_NAME_LENGTH = 1024;           // bytes of an UTF-8 entry name

        internal const int HEAD_ID = 0x4E455242;           // first Int32 of a plain head
        internal const string ABORT_MSG = "Thread was being aborted.";      // seen by Utils.IsAbortMsg
        internal const string BAD_HEAD = "Wrong key or damaged archive head";

        // copies from the current position of input until its end
        public static void WriteStream(Stream input, Stream output)
        {
            WriteStream(input, output, null);
        }

        public static void WriteStream(Stream input, Stream output, MemStreamThread.StopDelegate stop)
        {
            byte[] buffer = new byte[BuffSize];
            int l = 0;
            while ((l = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                CheckStop(stop);
                output.Write(buffer, 0, l);
            }
        }

        internal static void CheckStop(MemStreamThread.StopDelegate stop)
        {
            if (stop != null && stop())
                throw new Exception(ABORT_MSG);
        }

        // crc32 of the bytes from the current position of input until its end
        internal static long GetCRC(Stream input)
        {
            Crc32 crc = new Crc32();
            byte[] buffer = new byte[BuffSize];
            int l = 0;
            while ((l = input.Read(buffer, 0, buffer.Length)) > 0)
                crc.Update(new ArraySegment<byte>(buffer, 0, l));
            return crc.Value;
        }
    }
}
