using System.IO;

namespace belteren
{
    // one open archive and the key used to decode its entries
    public class BELTERENReaderCtx
    {
        private Stream source = null;
        internal BELTERENKey key = null;

        public BELTERENReaderCtx(string arFile, BELTERENKey key)
        {
            this.key = key;
            source = new FileStream(arFile, FileMode.Open, FileAccess.Read, FileShare.Read, BELTERENUtil.BuffSize);
        }

        public Stream Source
        {
            get
            {
                return source;
            }
        }

        public void Close()
        {
            if (source != null)
                source.Close();
            source = null;
        }
    }
}
