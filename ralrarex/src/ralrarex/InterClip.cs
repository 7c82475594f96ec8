/*
 * Holds one shared clipboard text in a static SafeString created with 512, and fills a static code
 * from 64 random bytes on the first InitCode call.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace ralrarex
{
	internal sealed class InterClip
	{
		// locals
		private static String code=null;
		private static SafeString textData=new SafeString(512);

		// constructor
		private InterClip()
		{
		}

		// code
		internal static void InitCode()
		{
			// Later calls keep the first code.
			if (code!=null)
				return;
			byte[] b1=new byte[64];
			using (RandomNumberGenerator r=RandomNumberGenerator.Create())
				r.GetBytes(b1);
			code=Encoding.ASCII.GetString(b1);
		}

		// text
		internal static void SetText( String text )
		{
			textData.Value=text;
		}

		internal static String GetText()
		{
			return textData.Value;
		}

		internal static bool HasText()
		{
			return !textData.IsEmpty();
		}
	}
}
