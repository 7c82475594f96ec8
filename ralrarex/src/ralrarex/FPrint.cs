/*
 * Hashes files and shows the digests in a progress window. Calculate opens the window and runs
 * DoWork on its worker thread; the window field is set before that thread starts and is shared
 * with it. DoWork hashes each stored path with SHA-256 through Compute and logs the result as
 * uppercase hex. Static helpers map HashAlgo values to names and algorithm objects, and format
 * those digests as decimal bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Security.Cryptography;

namespace ralrarex
{
	/////////////////////////////////////////////////////////////////////////
	// The wrapper of calculating the file(s) fingerprint.

	internal sealed class FPrint
	{
		/// <summary>
		/// Values other than MD5, SHA256 and SHA512 give "SHA1", so SHA1 is covered by the default.
		/// </summary>
		internal static string HA2String(HashAlgo h)
		{
			string s = "SHA1";
			switch(h)
			{
				case HashAlgo.MD5:
					s = "MD5";
					break;
				case HashAlgo.SHA256:
					s = "SHA256";
					break;
				case HashAlgo.SHA512:
					s = "SHA512";
					break;
			}
			return s;
		}

		/// <summary>
		/// Reverses HA2String; any unmatched string, including null, yields SHA1.
		/// </summary>
		internal static HashAlgo String2HA(string s)
		{
			HashAlgo ha = HashAlgo.SHA1;
			switch(s)
			{
				case "MD5":
					ha = HashAlgo.MD5;
					break;
				case "SHA256":
					ha = HashAlgo.SHA256;
					break;
				case "SHA512":
					ha = HashAlgo.SHA512;
					break;
			}
			return ha;
		}

		internal static HashAlgorithm GetAlgorithm(HashAlgo a)
		{
			HashAlgorithm ha = null;
			switch(a)
			{
				case HashAlgo.SHA1:
					ha = new SHA1CryptoServiceProvider();
					break;
				case HashAlgo.MD5:
					ha = new MD5CryptoServiceProvider();
					break;
				case HashAlgo.SHA256:
					ha = new SHA256Managed();
					break;
				case HashAlgo.SHA512:
					ha = new SHA512Managed();
					break;
			}
			// An enum value outside the four cases still gets an algorithm instead of null.
			if(ha == null) ha = new SHA1CryptoServiceProvider();
			return ha;
		}

		private static byte[] ComputeHash(string file, HashAlgorithm ha)
		{
			byte[] b = null;
			// FileShare.ReadWrite lets the file open while other processes write to it; the buffer
			// is 10 MB.
			using(FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 10*1024*1024))
			{
				b = ha.ComputeHash(fs);
			}
			return b;
		}

		internal static string Compute(Stream s, HashAlgorithm ha)
		{
			return B2S(ha.ComputeHash(s));
		}

		internal static string Compute(string file, HashAlgorithm ha)
		{
			return B2S(ComputeHash(file, ha));
		}

		/// <summary>
		/// Writes each byte as decimal with a trailing space, so {10, 255} becomes "10 255 ".
		/// </summary>
		private static string B2S(byte[] b)
		{
			if(b == null) return string.Empty;
			StringBuilder sb = new StringBuilder(500);
			for(int i = 0; i < b.Length; ++i)
			{
				sb.Append(b[i]).Append(' ');
			}
			return sb.ToString();
		}

		private string[] files = null;
		private FText ft = null;

		internal FPrint(string[] files)
		{
			this.files = files;
		}

		internal void Calculate()
		{
			ft = FText.ShowThread("File(s) Fingerprint", false);
			// ft is assigned first because DoWork reads it from the worker thread.
			ft.StartWorkThread(new ThreadStart(DoWork));
		}

		private void DoWork()
		{
			try
			{
				if(files == null) return;
				for(int i = 0; i < files.Length; ++i)
				{
					// Catching per file logs one unreadable path and lets the loop go on to the
					// next.
					try
					{
						ft.LogData("[ " + (i + 1) + " of " + files.Length + " ] " + files[i], false);
						string attr = Compute(files[i]);
						ft.LogData("SHA256: " + attr, false);
						ft.LogData(string.Empty, false);
					}
					catch(Exception ex)
					{
						if(Utils.IsAbortMsg(ex.Message) == false)
							ft.LogData(ex.Message, true);
					}
				}
				ft.LogData("Done!", false);
			}
			catch{}
			finally
			{
				// Runs even when files is null or the loop throws, so the window always learns
				// that the work ended.
				ft.OnEndThread(null, null);
			}
		}

		internal static string Compute(string file)
		{
			byte[] data = null;
			FileInfo fi = new FileInfo(file);
			// Only files over 104,857,600 bytes take the streamed path; the rest go to
			// sc.SHA256.FileSHA256.
			if(fi.Length > 100*1024*1024)
			{
				data = ComputeBig(file);
			}
			else
			{
				data = sc.SHA256.FileSHA256(file);
			}
			return Byte2String(data);
		}

		private static string Byte2String(byte[] data)
		{
			if(data == null) return string.Empty;
			StringBuilder sb = new StringBuilder(500);
			for(int i = 0; i < data.Length; ++i)
			{
				// Pads values below 16 so every byte shows two uppercase digits; {10, 255} gives
				// "0A FF" once Trim drops the last space.
				if(data[i] < 16) sb.Append('0');
				sb.Append((data[i].ToString("X"))).Append(' ');
			}
			return sb.ToString().Trim();
		}

		private static byte[] ComputeBig(string file)
		{
			byte[] data = null;
			using(FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 10*1024*1024))
			{
				data = ComputeStream(fs);
			}
			return data;
		}

		private static byte[] ComputeStream(Stream s)
		{
			byte[] data = null;
			SHA256Managed sha = null;
			try
			{
				sha = new SHA256Managed();
				data = sha.ComputeHash(s);
			}
			finally
			{
				// Clear runs even if hashing throws, releasing the algorithm object.
				if(sha != null) sha.Clear();
			}
			return data;
		}
	}
}
