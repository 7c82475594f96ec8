using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;




namespace ralrarex
{
	/// <summary>
	/// check list image table
	/// load and keep image index
	/// reset on data remove items or dir change
	/// 
	/// this version, for/from GotoManager
	/// </summary>
	internal class ImageListMan : IDisposable
	{

		internal ImageListMan()
		{
			images = new ImageList();
			suffix = new Hashtable();
			InitData();
		}

		private void InitData()
		{
			images.Images.Add(Utils.mainForm.imageListTree.Images[0]);
			images.Images.Add(Utils.mainForm.imageListTree.Images[1]);
		}



		// --- unload
		public void Dispose()
		{
			try {
				ClearCache();
			}
			catch {
			}
		}
		internal void ClearCache()
		{
			images.Images.Clear();
			suffix.Clear();
			InitData();
		}



		// --- get file icon
		internal int GetFolderIconIndex(bool open)
		{
			if (open) return 1;
			else return 0;
		}
		internal int GetIconIndex(string name)
		{
			string s = DirUtils.GetFileSuffix(name);
			if (s == null) s = string.Empty;
			s = s.ToLower();
			// check if exists
			object o = suffix[s];
			if (o != null) return (int)o;

			Icon i = null;
			try {
				i = ListImage.GetFileIcon(s);
			}
			catch {
				i = null;
			}
			// return no icon
			if (i == null) return -1;


			images.Images.Add(i);
			int n = images.Images.Count - 1;
			suffix[s] = n;

			return n;
		}

		// data
		internal ImageList images = null;
		private Hashtable suffix = null;
	}



	/// <summary>
	/// check list image table
	/// load and keep image index
	/// reset on data remove items or dir change
	/// </summary>
	internal sealed class ListImage
	{
		private ListImage()
		{
		}



		// --- get file icon
		internal static int GetIconIndex(string name)
		{
			string s = DirUtils.GetFileSuffix(name);
			if (s == null) s = string.Empty;
			s = s.ToLower();
			// check if exists
			object o = suffix[s];
			if (o != null) return (int)o;

			Icon i = null;
			try {
				i = GetFileIcon(s);
			}
			catch {
				i = null;
			}
			// return no icon
			if (i == null) return -1;


			images.Images.Add(i);
			int n = images.Images.Count - 1;
			suffix[s] = n;

			return n;
		}
		internal static void CleanIconStore()
		{
			try {
				images.Images.Clear();
				images.Images.Add(Utils.mainForm.imageListTree.Images[0]);
				images.Images.Add(Utils.mainForm.imageListTree.Images[1]);
				suffix.Clear();
			}
			catch {
			}
		}

		internal static Icon GetFileIcon(string name)
		{
			Icon i = null;
			// Used to get the icon:
			try {
				Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
				uint flags = Shell32.SHGFI_ICON | Shell32.SHGFI_SMALLICON | Shell32.SHGFI_USEFILEATTRIBUTES;
				uint attributes = Shell32.FILE_ATTRIBUTE_NORMAL;

				uint cbFileInfo = (uint)Marshal.SizeOf(shfi);
				Shell32.SHGetFileInfo(name,
					attributes,
					ref shfi,
					cbFileInfo,
					flags);

				try {
					i = (Icon)(Icon.FromHandle(shfi.hIcon)).Clone();
				}
				finally {
					User32.DestroyIcon(shfi.hIcon);    // Cleanup
				}
			}
			catch {
			}
			return i;
		}

		// internal data
		internal static ImageList images = new ImageList();
		private static Hashtable suffix = new Hashtable();

		// dll imports

		internal class Shell32
		{
			// Constants:
			internal const int MAX_PATH = 256;

			public const uint SHGFI_ICON = 0x000000100;     // get icon
			public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
			public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
			public const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute
			public const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

			[DllImport("Shell32.dll", EntryPoint="SHGetFileInfo")]
			internal static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

			internal struct SHFILEINFO
			{
				public const int NAMESIZE = 80;
				public IntPtr hIcon;
				public int iIcon;
				public uint dwAttributes;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst=MAX_PATH)]
				public string szDisplayName;
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst=NAMESIZE)]
				public string szTypeName;
			};
		}

		internal class User32
		{
			[DllImport("User32.dll", EntryPoint="DestroyIcon")]
			internal static extern int DestroyIcon(IntPtr hIcon);
		}
	}
}
