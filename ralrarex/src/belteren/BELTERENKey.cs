/*
 * Carries the archive password in a SafeString, together with the cipher type, iteration count,
 * and the compression, per-file coding and CRC flags. GetCopy duplicates all of these, including a
 * copy of the password.
 */
namespace belteren
{
    public sealed class BELTERENKey
    {
        /// <summary>
        /// Chains to the string constructor with null, so the password holder is allocated even
        /// when no key is given.
        /// </summary>
        public BELTERENKey() : this(null)
        {
        }

        // FIELDS
        internal a2.DEType dtype = a2.DEType.RJ_128;       // encr/decr algos
        private ralrarex.SafeString _pass = null;
        internal int icount = 1024;               // iteration count
        internal bool useZip = false;                   // compress the file
        internal bool codeFiles = true;                 // encode/decode each file
        internal bool useCRC = true;

        // CTOR
        public BELTERENKey(string key) {
            Init();
            pass = key;
        }

        /// <summary>
        /// The bool only tells this overload apart from the public one; it takes the SafeString as
        /// given and skips Init, and GetCopy hands it a fresh copy.
        /// </summary>
        private BELTERENKey(ralrarex.SafeString _pass , bool different)
            {
                this._pass = _pass;
            }

        private void Init() {
            _pass = new ralrarex.SafeString(64);
            }

        internal BELTERENKey GetCopy() {
            BELTERENKey k = new BELTERENKey(_pass.GetCopy() , true);
            k.dtype = dtype;
            k.icount = icount;
            k.codeFiles = codeFiles;
            k.useCRC = useCRC;
            k.useZip = useZip;
            return k;
            }

        internal bool IsPassSet() {
            // A password counts as set only when the holder exists and is not empty.
            return (_pass != null && !_pass.IsEmpty());
            }

        internal string pass {
            get { return _pass.Value;}
            set {_pass.Value = value;}
            }
    }
}
