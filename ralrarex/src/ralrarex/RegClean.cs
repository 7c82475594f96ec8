/*
 * Deletes per-user Explorer registry traces: the FileExts entries for the program's extensions,
 * and every value and subkey under the open/save dialog and recent-documents MRU keys. Errors are
 * swallowed throughout.
 */
using System.Windows.Forms;
using Microsoft.Win32;

namespace ralrarex
{
	/// <summary>
	/// Summary description for RegClean.
	/// </summary>
	internal sealed class RegClean {
		private RegClean() {
		}

		/// <summary>
		/// DeleteSubKeyTree removes the key and all its descendants; a missing key throws, and that
		/// exception is ignored.
		/// </summary>
		static void DeleteSubKey(RegistryKey regkey, string key) {
			if (regkey == null) 
				return;
			try {
				regkey.DeleteSubKeyTree(key);
			} catch {
			}
		}

		/// <summary>
		/// Values are deleted first and subkeys second, each in its own try, so one failure does
		/// not stop the rest. The key itself remains.
		/// </summary>
		static void DeleteSubData(RegistryKey regkey) {
			if (regkey == null) 
				return;

			string[] s = null;
			try {
				s = regkey.GetValueNames();
				if (s != null) {
					for (int i=0; i<s.Length; i++) {
						try {
							regkey.DeleteValue(s[i], false);
						} catch {
						}
					}
				}
			} catch {
			}
			try {
				s = regkey.GetSubKeyNames();
				if (s != null) {
					for (int i=0; i<s.Length; i++) {
						try {
							regkey.DeleteSubKeyTree(s[i]);
						} catch {
						}
					}
				}
			} catch {
			}
		}

		internal static void CleanNow() {
			const string kReg1 = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts";
			
			try {
				RegistryKey rk = Registry.CurrentUser;
				// Opened writable because the helpers delete from it; OpenSubKey returns null for
				// a missing key, which the helpers accept.
				rk = rk.OpenSubKey(kReg1, true);
				DeleteSubKey(rk, ".belteren");
				DeleteSubKey(rk, ".a2");	
				DeleteSubKey(rk, ".zdsv");
				DeleteSubKey(rk, ".ds1");
				DeleteSubKey(rk, ".a2z");
				DeleteSubKey(rk, ".a2k");
				DeleteSubKey(rk, ".a2key");
				DeleteSubKey(rk, ".a2data");
				DeleteSubKey(rk, ".headbackup");
				DeleteSubKey(rk, ".belteren.headbackup");
				DeleteSubKey(rk, ".vidx");
				DeleteSubKey(rk, ".zdsv");

				const string kReg2 = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\LastVisitedMRU";
				rk = Registry.CurrentUser;
				// An exception in any earlier step leaves the outer catch, so the keys below are
				// then skipped.
				rk = rk.OpenSubKey(kReg2, true);
				DeleteSubData(rk);

				const string kReg3 = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\ComDlg32\\OpenSaveMRU";
				rk = Registry.CurrentUser;
				rk = rk.OpenSubKey(kReg3, true);
				DeleteSubData(rk);

				const string kReg4 = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\RecentDocs";
				rk = Registry.CurrentUser;
				rk = rk.OpenSubKey(kReg4, true);
				DeleteSubData(rk);
			} catch {
			}
		}

		/// <summary>
		/// Removes each value of OpenWithList and then the subkey itself; exceptions here reach the
		/// caller.
		/// </summary>
		private static void ClearOpenWithHistory(RegistryKey rk) {
			if (rk==null) return;
			RegistryKey owl = rk.OpenSubKey("OpenWithList", true);
			if (owl!=null) {
				string[] sa = owl.GetValueNames();
				if (sa!=null) {
					for (int i=0; i<sa.Length; i++) {
						owl.DeleteValue(sa[i]);
					}
				}
				owl.Close();
			}
			rk.DeleteSubKey("OpenWithList",false);
		}
	}
}
