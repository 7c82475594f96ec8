using System;
using System.IO;

namespace belteren
{
    // read-only window of length bytes at offset in baseStream
    public class BELTERENStream : Stream
    {
        private Stream baseStream = null;
        private long offset = 0;
        private long length = 0;
        private long position = 0;
        private bool closeBase = false;

        public BELTERENStream(Stream baseStream, long offset, long length, bool closeBase)
        {
            this.baseStream = baseStream;
            this.offset = offset;
            this.length = length;
            this.closeBase = closeBase;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { return length; }
        }

        public override long Position
        {
            get { return position; }
            set { Seek(value, SeekOrigin.Begin); }
        }

        public override int Read(byte[] buffer, int off, int count)
        {
            if (position >= length)
                return 0;
            if (count > length - position)
                count = (int)(length - position);
            baseStream.Seek(offset + position, SeekOrigin.Begin);
            int l = baseStream.Read(buffer, off, count);
            position += l;
            return l;
        }

        public override long Seek(long off, SeekOrigin origin)
        {
            if (origin == SeekOrigin.Current)
                off += position;
            else if (origin == SeekOrigin.End)
                off += length;
            if (off < 0)
                throw new IOException("seek before the stream start");
            position = off;
            return position;
        }

        public override void Flush()
        {
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int off, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && closeBase && baseStream != null)
                baseStream.Close();
            baseStream = null;
            base.Dispose(disposing);
        }
    }
}
