/*
 * Counts files, folders, total bytes and, optionally, entries inside zip archives for a list of
 * paths, recursing into folders. Each Scan resets the counters first, and the report methods
 * format the public fields afterwards. filePattern, when set, filters only files found inside
 * folders, not paths passed in directly.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace ralrarex
{
	/// <summary>
	/// Summary description for Scanner.
	/// </summary>
	internal class Scanner {
		internal int fileCount = 0;
		internal int dirCount = 0;
		internal int errors = 0;
		internal int zipEntries = 0;
		internal int zipFiles = 0;
		internal long fileLen = 0;
		internal string filePattern = null;

		internal string FileReport() {
			// Yields text such as "3 file(s) and 1 folder(s)".
			return "" + fileCount + " file(s) and " + dirCount + " folder(s)";
		}

		internal string ZipReport() {
			return "" + zipEntries + " zipped entries in " + zipFiles + " zip file(s)";
		}

		internal string SizeReport() {
			string rep = "Total size: " + Utils.FormatLength(fileLen);
			if (errors > 0) {
				rep += "  Error(s): " + errors;
			}
			return rep;
		}

		internal Scanner() {
			ClearData();
		}

		/// <summary>
		/// filePattern is not reset here, so it carries over between scans.
		/// </summary>
		private void ClearData() {
			fileCount = 0;
			dirCount = 0;
			errors = 0;
			fileLen = 0;
			zipEntries = 0;
			zipFiles = 0;
		}

		internal void Scan(ArrayList files) {
			Scan(files, false);
		}

		/// <summary>
		/// Paths that are neither an existing folder nor an existing file are skipped. A non-string
		/// item fails the cast and ends the scan with partial counts.
		/// </summary>
		internal void Scan(ArrayList files, bool processZip) {
			try {
				ClearData();
				if (files == null) {
					return;
				}
				for (int i=0; i<files.Count; i++) {
					string f = (string) files[i];
					if (f!=null) {
						if (Directory.Exists(f)) {
							DirectoryInfo di = new DirectoryInfo(f);
							ScanDir(di, processZip);
							di = null;
						} else if (File.Exists(f)){
							FileInfo fi = new FileInfo(f);
							ScanFile(fi, processZip);
							fi = null;
						}
					}
				}
				GC.Collect();
			} catch {
			}
		}

		/// <summary>
		/// The folder is counted before anything is read. If listing fails, for example because
		/// access is denied, errors rises once and the rest of that folder is abandoned, while
		/// earlier counts stay.
		/// </summary>
		private void ScanDir(DirectoryInfo di, bool processZip) {
			try {
				dirCount++;
				if (di == null) {
					return;
				}
				FileInfo[] fia = null;
				if (filePattern != null) {
					fia = di.GetFiles(filePattern);
					if (fia!=null) {
						for (int i=0; i<fia.Length; i++) {
							ScanFile(fia[i], processZip);
						}
					}
				} else {
					fia = di.GetFiles();
					if (fia!=null) {
						for (int i=0; i<fia.Length; i++) {
							ScanFile(fia[i], processZip);
						}
					}
				}
				// Subfolders are always recursed, whether or not filePattern is set.
				DirectoryInfo[] dia = di.GetDirectories();
				if (dia!=null) {
					for (int i=0; i<dia.Length; i++) {
						ScanDir(dia[i], processZip);
					}
				}
			} catch {
				errors++;
			}
		}

		private void ScanFile(FileInfo fi, bool processZip) {
			try {
				if (fi == null) {
					fileCount++;
					return;
				}
				// A zip scanned successfully adds to zipFiles and zipEntries instead of fileCount;
				// if scanning it throws, it is counted as an ordinary file.
				if (processZip && ZipOp.IsZipFile(fi.FullName)) {
					int entries = -1;
					try {
						entries = ZipOp.ScanZipFile(fi.FullName);
						zipFiles++;
						zipEntries+= entries;
					} catch {
						fileCount++;
					}
				} else {
					fileCount++;
				}
				// Size is added for zip and plain files alike. If reading the length throws,
				// errors rises even though the file was already counted.
				fileLen+=fi.Length;
			} catch {
				errors++;
			}
		}
	}
}
