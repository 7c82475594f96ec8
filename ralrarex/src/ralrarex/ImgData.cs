/*
 * Reads a photo's date as text from its EXIF property items, preferring the capture date, then the
 * digitized date, then the modified date, and returns null if none is found.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace ralrarex
{
	internal sealed class ImgData
	{
	
		private ImgData()
		{
		}
	
		internal static string GetImgDate( Bitmap bmp, bool decorate )
		{
			try
			{
				if (bmp==null)
					return null;
				PropertyItem[] pi=bmp.PropertyItems;
				if (pi==null)
					return null;
				
				string dtDigitized=null, dtModified=null;
				for (int i=0; i<pi.Length; i++)
				{
					if (pi[i].Id==ExifDTOrig)
					{
						string s=GetCString(pi[i].Value);					
						if (!decorate)
							return s;
						// With decorate set, an original date that begins with zeros is skipped
						// and the loop goes on; a valid original date gets the "*" mark, a
						// digitized date "#", and a modified date none.
						if (!s.StartsWith("0000"))
							return "*"+s;
					}
					if (pi[i].Id==ExifDTDigitized)
						dtDigitized=GetCString(pi[i].Value);
					if (pi[i].Id==DateTime)
						dtModified=GetCString(pi[i].Value);
				}
				
				if (dtDigitized!=null && !dtDigitized.StartsWith("0000"))
				{
					if (!decorate)
						return dtDigitized;
					return "#"+dtDigitized;
				}
				if (dtModified!=null)
					return dtModified;
			}
			catch
			{
			}
			return null;
		}
	
		private static string GetCString( byte[] b )
		{
			if (b!=null)
			{
				// Drops the last byte, the NUL that ends an EXIF ASCII value; an empty array gives
				// a negative length, which throws, so GetImgDate returns null.
				byte[] t=new byte[b.Length-1];
				Array.Copy(b,0,t,0,b.Length-1);
				return VManText.RawEncode(t);
			}
			return null;
		}
	
		public static readonly int ExifDTOrig=0x9003; // date taken, see EXIF 2.2 specs
		public static readonly int ExifDTDigitized=0x9004; // date digitized, see EXIF 2.2 specs
		public static readonly int DateTime=0x0132; // date modified
	}
}
