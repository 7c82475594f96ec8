/*
 * Copies image files from the input tree into an output tree, optionally scaling them, stripping
 * their property items and re-encoding them as JPEG or GIF. ValidateData settles the output
 * directory and the encoder once, and OnStart creates the output directory. ProcessFile loads each
 * file as a Bitmap and hands it to ProcessResize, which saves it under the same relative path
 * beneath outDir.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace quaronix.dirutils
{
	/// <summary>
	/// Used to resize image files in a directory.
	/// </summary>
	internal sealed class ResizeAction : DAction
	{
		internal int format = 0;				// output format 0 jpg, 1 gif, -1 same file types
		/// <summary>
		/// Percent applied to both width and height; 100 skips resizing.
		/// </summary>
		internal int scale = 100;					// resize scale
		internal int quality = 80;					// jpg compression quality
		internal bool removeProperties = true;		// if to remove image properties
		internal string outDir = string.Empty;
		
		private ImageCodecInfo ici = null;
		
		internal ResizeAction()
		{
		}

		/// <summary>
		/// An empty outDir means writing into the input directory. When the subdirectory check
		/// throws, the run continues only if input and output are the same directory, compared
		/// case-insensitively without trailing separators. The trailing separator added at the end
		/// is needed by GetNewFileName, which appends a relative path directly.
		/// </summary>
		public override void ValidateData()
		{
			// set paths and make dirs
			string inDir = Path.GetFullPath(ParentForm.txtDir.Text.Trim());
			if (outDir.Trim().Equals(string.Empty)) outDir = inDir;
			if (inDir.EndsWith(Path.DirectorySeparatorChar.ToString())) inDir = inDir.Substring(0, inDir.Length-1);
			outDir = Path.GetFullPath(outDir);
			Log("Output directory: " + outDir);

			// if output dir is a subdir of input dir abort
			try{ralrarex.Create.EnsureNotSubDir(inDir, outDir);}
			catch
			{
				if (outDir.EndsWith(Path.DirectorySeparatorChar.ToString())) outDir = outDir.Substring(0, outDir.Length-1);
				if (!inDir.ToLower().Equals(outDir.ToLower()))
					throw new Exception("Output directory cannot be a subdirectory of the input directory!");
			}

			if (!outDir.EndsWith(Path.DirectorySeparatorChar.ToString())) outDir+=Path.DirectorySeparatorChar;
			// Format -1 leaves ici null, and ProcessResize then saves each bitmap with its own
			// RawFormat instead.
			if (format >= 0) ici = GetEncoderInfo((format == 0) ? "image/jpeg" : "image/gif");
		}

		public override bool OnStart(DirectoryInfo dir)
		{
			// create dirs
			try
			{
				if (!Directory.Exists(outDir)) Directory.CreateDirectory(outDir);
			}
			catch (Exception e)
			{
				Log("# Error: cannot create output dir "+e.Message+" "+outDir);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Assumes the file lies under ProcessAction.startDir and cuts that prefix plus a leading
		/// separator. With startDir C:\in, outDir D:\out\ and file C:\in\sub\a.png, the result is
		/// D:\out\sub\a.png.
		/// </summary>
		private string GetNewFileName(string of)
		{
			string f = of.Substring(ProcessAction.startDir.Length, of.Length - ProcessAction.startDir.Length);
			if (f.StartsWith(Path.DirectorySeparatorChar.ToString())) f = f.Substring(1, f.Length-1);
			return outDir + f;
		}

		/// <summary>
		/// Files that cannot be loaded as a Bitmap return false, so non-images in the tree are
		/// skipped.
		/// </summary>
		public override bool ProcessFile(DirectoryInfo dir, FileInfo file)
		{
			// resize bitmap
			Bitmap b = null;
			try 
			{
				b = new Bitmap(file.FullName);
			}
			catch {b = null;return false;}
			if (b == null) return false;
			Log(file.FullName);
			ProcessResize(b, dir.FullName, file.FullName);
			return true;
		}

		/// <summary>
		/// The new size uses integer division, so a 333-pixel width at scale 33 becomes 109 pixels.
		/// The finally block disposes whichever bitmap is current; when no resize happens, that is
		/// the loaded source itself.
		/// </summary>
		private void ProcessResize(Bitmap b, string dir, string file)
		{
			Bitmap nb = b;
			// the resized bitmap is an in-memory one, so "the same" format is read from the source
			ImageFormat rawFormat = b.RawFormat;
			try
			{
				if (scale != 100)
				{
					nb = ralrarex.ResizeBMP.Resize(b, (b.Size.Width*scale/100), (b.Size.Height*scale/100));
					b.Dispose(); b = null;
				}
				if (removeProperties) RemoveProperties(ref nb);

				string n = GetNewFileName(file);	// get new file name
				// Creates the relative subfolder under outDir first, because saving into a missing
				// folder fails.
				Directory.CreateDirectory(Path.GetDirectoryName(n));

				// change the suffix
				if (format >= 0)
				{		
					n = ChangeSuffix(n, (format == 0) ? ".jpg" : ".gif");
					n = ProcessAction.GetUniqueName(dir, n);

					EncoderParameters ep = new EncoderParameters(1);
					// Quality is passed as an encoder parameter to whichever codec ValidateData
					// chose, JPEG or GIF.
					ep.Param[0] = new EncoderParameter(Encoder.Quality, quality);
					Log("   -> " + n);
					nb.Save(n, ici, ep);
				}
				else
				{
					n = ProcessAction.GetUniqueName(dir, n);
					Log("   -> " + n);
					nb.Save(n, rawFormat);
				}
			}
			finally
			{
				nb.Dispose();
				nb = null;
			}
		}

		/// <summary>
		/// Removes every property item by id. Any failure, such as GetPixel or SetPixel throwing on
		/// some pixel formats, is ignored, and the bitmap is saved as it is.
		/// </summary>
		private void RemoveProperties(ref Bitmap b)
		{
			try
			{
				int[] k = b.PropertyIdList;
				if (k == null || k.Length <= 0) return;
				for (int i=0; i<k.Length; i++)
				{
					b.RemovePropertyItem(k[i]);
				}
				try{b.SetPixel(0,0,b.GetPixel(0,0));}
				catch{}
			}
			catch{}
		}

		/// <summary>
		/// Replaces everything after the last dot, so out\a.png becomes out\a.jpg. A path with no
		/// dot, or whose only dot is its first character, throws.
		/// </summary>
		private string ChangeSuffix(string file, string suf)
		{
			string n = null;
			int l = file.LastIndexOf('.');
			if (l <= 0) throw new Exception("file name format error");
			n = file.Substring(0, l);
			n+=suf;
			return n;
		}

		/// <summary>
		/// Returns the first installed encoder whose MIME type matches exactly, or null when none
		/// does.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(string mimeType)
		{
			int i;
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			for (i = 0; i < encoders.Length; ++i) 
				if (encoders[i].MimeType == mimeType) return encoders[i];
			return null;
		}
	}
}
