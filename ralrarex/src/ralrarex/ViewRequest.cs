/*
 * Describes one view job: load a new entry from an archive with a key, re-render the stream
 * already loaded, or clean up. It also says whether to render as an image (zoom, rotation) or as
 * text (stream type). Clean-up takes precedence over reuse, and only new loads need an archive, a
 * key and a set password to be valid.
 */
namespace ralrarex
{
    using System.Drawing;
    using System.Windows.Forms;

    using belteren;


    internal class ViewRequest
    {
        internal string arFile = null;
        internal BELTERENKey key = null;

        internal BELTERENEntry entry = null;

        internal bool reuseLastStream = false;
        internal bool cleanUp = false;

        internal ImageRequest image = null;
        internal TextRequest text = null;


        internal ViewRequest()
        {
        }

        internal bool IsCleanUp()
        {
            return cleanUp;
        }

        internal bool IsReuse()
        {
            // Clean-up wins, so a request with both flags set counts only as clean-up.
            return !IsCleanUp() && reuseLastStream;
        }

        internal void MakeReuse()
        {
            cleanUp = false;
            reuseLastStream = true;
        }

        internal void MakeCleanUp()
        {
            cleanUp = true;
            reuseLastStream = false;
        }

        internal bool IsValid()
        {
            if (IsCleanUp() || IsReuse())
                return true;

            // A new-load request whose key has no password set is invalid and is ignored by
            // AddViewRequest.
            if (arFile == null || key == null || entry == null || !key.IsPassSet())
                return false;
            
            return true;
        }

        internal ViewRequest(string arFile, BELTERENKey key, BELTERENEntry e)
        {
            this.reuseLastStream = false;

            this.arFile = arFile;
            this.key = key;
            entry = e;
        }

        public override string ToString()
        {
            // An image request for an entry named a.png prints "ViewRequest: image a.png".
            string s = "ViewRequest: ";

            if (IsCleanUp())
                s += "cleanup ";

            if (IsReuse())
                s += "reuse ";

            if (image != null)
                s += "image ";

            if (text != null)
                s += "text ";

            if (entry != null)
                s += entry.Name;

            return s;
        }

        #region sub classes

        /// <summary>
        /// When both image and text are null, ShowDataWork empties both views.
        /// </summary>
        internal class ImageRequest
        {
            internal int zoom = VManImg.ZOOM_FIT;
            internal RotateFlipType rotateType = RotateFlipType.RotateNoneFlipNone;

            internal ImageRequest(int z, RotateFlipType r)
            {
                this.zoom = z;
                this.rotateType = r;
            }
        }

        internal class TextRequest
        {
            internal RichTextBoxStreamType type = RichTextBoxStreamType.PlainText;

            internal TextRequest(RichTextBoxStreamType t)
            {
                this.type = t;
            }
        }

        #endregion
    }
}
