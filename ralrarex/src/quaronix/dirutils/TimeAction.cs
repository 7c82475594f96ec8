/*
 * Sets creation, write and access times on every file and, when applyDir is set, on every
 * directory of a tree, optionally decrypting or encrypting each file with EFS first. OnNewDir logs
 * the chosen settings once, at the start directory, and decrypts encrypted directories.
 * ProcessFile handles EFS and then the times for each file, and OnEndDir sets directory times.
 * Each time is a fixed value, a value from DirUtils.NextDate when its random flag is set, or left
 * unchanged.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using ralrarex;

namespace quaronix.dirutils
{
	/// <summary>
	/// Used to set times on dirs and files.
	/// </summary>
	internal sealed class TimeAction : DAction
	{
		public static readonly string DATE_FORMAT="yyyy-MM-dd HH:mm:ss";
		internal bool applyDir=true;		// apply to dirs
		internal DateTime cTime=DateTime.Now;	// creation time
		internal DateTime mTime=DateTime.Now;	// modified time
		internal DateTime aTime=DateTime.Now;	// acessed time
		internal bool setC=true;			// set creation time
		internal bool setM=true;			// set modified time
		internal bool setA=true;			// set accessed time
		internal bool rC=false;				// rand creation time
		internal bool rM=false;				// rand modified time
		internal bool rA=false;				// rand accessed time
		internal bool decryptEFS=false;		// decrypt encrypted files
		internal bool encryptEFS=false;		// encrypt files
		private long dcfiles=0;				// count decrypted
		private long dcdirs=0;				// count decrypted

		/// <summary>
		/// Win32 EFS calls from advapi32, which return false on failure; DecryptFile's second
		/// argument is reserved and is passed as 0.
		/// </summary>
		[DllImport("advapi32")]
		public static extern bool DecryptFile(string lpFileName, int dwReserved);

		[DllImport("advapi32")]
		public static extern bool EncryptFile(string lpFileName);

		internal TimeAction()
		{
		}
		
		/// <summary>
		/// A failed decryption of a directory throws, whereas a failed file only makes ProcessFile
		/// return false.
		/// </summary>
		public override void OnNewDir(DirectoryInfo dir)
		{
			// display parameters
			if (dir.FullName.Equals(ProcessAction.startDir)) ShowInfo();
			if (!applyDir) return;
			// if apply to dirs and decrypt efs
			if (decryptEFS && (dir.Attributes|FileAttributes.Encrypted) == dir.Attributes)
			{
				dcdirs++;
				if (!ProcessDecrypt(dir.FullName, -1)) throw new Exception("cannot decrypt dir");
			}
		}

		private void ShowInfo()
		{
			Log(string.Empty);
			Log("| Creation: "+(rC ? "RANDOM" : (setC ? cTime.ToString(DATE_FORMAT) : "NO CHANGE")));
			Log("| Modified: "+(rM ? "RANDOM" : (setM ? mTime.ToString(DATE_FORMAT) : "NO CHANGE")));
			Log("| Accessed: "+(rA ? "RANDOM" : (setA ? aTime.ToString(DATE_FORMAT) : "NO CHANGE")));
			if (!applyDir) Log("| DIRS NO CHANGE");
			if (decryptEFS) Log("| EFS Decrypt: On");
			Log(string.Empty);
		}

		public override void OnEndDir(DirectoryInfo dir)
		{
			if (!applyDir) return;
			SetTime(dir);
		}
		
		/// <summary>
		/// Decryption takes precedence when both flags are set, and only files not already in the
		/// target state are converted; both directions increase dcfiles. If the EFS call fails, the
		/// file's times are left untouched and false is returned.
		/// </summary>
		public override bool ProcessFile(DirectoryInfo dir, FileInfo fi)
		{
			if (fi == null) return false;
			bool ok = true;
			if (decryptEFS)
			{
				if ((fi.Attributes|FileAttributes.Encrypted) == fi.Attributes)
				{
					dcfiles++;
					ok = ProcessDecrypt(fi.FullName, fi.Length);
				}
			}
			else if (encryptEFS)
			{
				if ((fi.Attributes|FileAttributes.Encrypted) != fi.Attributes)
				{
					dcfiles++;
					ok = ProcessEncrypt(fi.FullName, fi.Length);
				}
			}
			if (!ok) return false;
			SetTime(fi);
			return true;
		}

		/// <summary>
		/// For each of the three times the random flag wins over the fixed one; with neither flag
		/// set, that time is left as it is.
		/// </summary>
		private void SetTime(FileSystemInfo fi)
		{
			if (rC) fi.CreationTime = DirUtils.NextDate();
			else if (setC) fi.CreationTime = cTime;
			if (rM) fi.LastWriteTime = DirUtils.NextDate();
			else if (setM) fi.LastWriteTime = mTime;
			if (rA) fi.LastAccessTime = DirUtils.NextDate();
			else if (setA) fi.LastAccessTime = aTime;
		}
		
		/// <summary>
		/// A length of -1 marks a directory and omits the size. Otherwise the size is shown in
		/// whole KB by integer division, so 5000 bytes log as 4Kb.
		/// </summary>
		private bool ProcessDecrypt(string f, long l)
		{
			Log("EFS Decrypt [D:"+dcdirs+"][F:"+dcfiles+"] " + f + (l >= 0 ? " ["+(l/1024)+"Kb]" : string.Empty));
			return DecryptFile(f, 0);
		}
		
		private bool ProcessEncrypt(string f, long l)
		{
			Log("EFS Encrypt [D:"+dcdirs+"][F:"+dcfiles+"] " + f + (l >= 0 ? " ["+(l/1024)+"Kb]" : string.Empty));
			return EncryptFile(f);
		}
	}
}
