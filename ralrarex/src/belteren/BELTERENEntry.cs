/*
 * Holds one archive entry's metadata: a UTF-8 name with forward slashes, a byte offset and length
 * inside the archive, and a CRC value. The setters check their input and throw once MakeReadOnly
 * has been called. Entries sort by name and count as equal when name, length and offset match.
 * CheckEntryData verifies that an entry lies inside a source stream, excluding that stream's last
 * 8 bytes.
 */
using System;
using System.IO;
using System.Text;

namespace belteren
{
    public sealed class BELTERENEntry : IComparable
    {
        // FIELDS
        private byte[] name = null;
        private long offset = 0;
        private long length = 0;
        private long crc = 0;
        private bool isReadonly = false;

        public BELTERENEntry()
        {
        }

        public void MakeReadOnly()
        {
            isReadonly = true;
        }

        private void CheckReadonly()
        {
            // Every setter calls this first, so any change to a read-only entry throws.
            if (isReadonly)
                throw new Exception("BELTERENEntry is readonly");
        }

        // ACCESSORS
        public string Name
        {
            get
            {
                if (name == null)
                    return null;
                // The name is decoded from the stored UTF-8 bytes on each access.
                return System.Text.Encoding.UTF8.GetString(name);
            }
        }


        public long Length
        {
            get
            {
                return length;
            }
        }

        public long Crc
        {
            get
            {
                return crc;
            }
        }

        // *****************************************************************************
        // PUBLIC ***********************************************************************
        // *****************************************************************************

        public int CompareTo(object obj)
        {
            // A null name on the other entry returns 1. A null own name, a null argument or a
            // non-entry argument throw inside the try and also return 1 through the catch.
            try
            {
                BELTERENEntry o = (BELTERENEntry)obj;
                if (o.Name == null)
                    return 1;
                return Name.CompareTo(o.Name);
            }
            catch { }
            return 1;
        }

        public bool IsEqualTo(BELTERENEntry e)
        {
            // The CRC is not compared: two entries named a/b with length 10 at offset 0 are equal
            // whatever their CRCs are. The name comparison is case-sensitive.
            if (e == null || e.Name == null)
                return false;
            if (!e.Name.Equals(Name))
                return false;
            if (e.Length != Length || e.GetOffset() != GetOffset())
                return false;
            return true;
        }

        internal void SetCRC(long c)
        {
            CheckReadonly();
            crc = c;
        }

        internal void SetName(string n)
        {
            CheckReadonly();
            if (n == null)
                throw new Exception("null name");
            // Backslashes become forward slashes before encoding, and the limit counts UTF-8
            // bytes, so non-ASCII names reach it with fewer characters.
            name = Encoding.UTF8.GetBytes(n.Replace('\\', '/'));
            if (name.Length > BELTERENUtil.MAX_NAME_LENGTH)
                throw new Exception("entry paths must be < " + BELTERENUtil.MAX_NAME_LENGTH);
        }

        internal byte[] GetName()
        {
            return name;
        }

        internal void SetOffset(long off)
        {
            CheckReadonly();
            if (off < 0)
                throw new Exception("entry offset error");
            offset = off;
        }

        internal long GetOffset()
        {
            return offset;
        }

        internal void SetLength(long len)
        {
            CheckReadonly();
            if (len < 0)
                throw new Exception("entry length error");
            length = len;
        }

        public void CheckEntryData(Stream belterenSource)
        {
            long off = GetOffset();
            long len = Length;
            // The source's last 8 bytes are kept out of range: in a 100-byte source end is 92, so
            // an entry at offset 90 may be at most 2 bytes long.
            long end = belterenSource.Length - 8;

            if (off < 0 || off > end)
                throw new Exception("wrong offset");
            if (len < 0 || off + len > end)
                throw new Exception("wrong length");
        }


        public override string ToString()
        {
            string s = "Entry:";
            s += " " + (Name == null ? "NULL" : Name);
            s += " Length: " + length;
            s += " [Offset: " + offset + " Crc: " + crc + "]";
            return s;
        }
    }
}
