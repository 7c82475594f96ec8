/*
 * File and path helpers. They normalize folder separators, set a file's three timestamps to one
 * random past date, and build non-colliding names with a "-rN" counter. They also split a path
 * into its folder, name and suffix, where '?' counts as a separator like '\' and '/'. The
 * timestamp setters swallow all errors.
 */
using System;
using System.IO;
namespace ralrarex {
internal sealed class DirUtils {
 private DirUtils() {}
 private static Random trnd = new Random((int)DateTime.Now.Ticks);
 /// <summary>
 /// Turns every '/' into the platform's separator ('\' on Windows) and makes sure the result ends
 /// with it.
 /// </summary>
 internal static string AddDirEndSep(string dir) {
  dir = dir.Replace('/',Path.DirectorySeparatorChar);
  if ( ! dir.EndsWith(Path.DirectorySeparatorChar.ToString()) ) return dir + Path.DirectorySeparatorChar;
  return dir;
 }
 internal static void SetFileTime(string file) {
  try {
   FileInfo fi = new FileInfo(file);
   if (fi == null) return;
   SetTime(fi);
   fi = null;
  } catch {}
 }
 internal static void SetTime(FileSystemInfo fi) {
  if (fi == null) return;
  try {
   DateTime dt = NextDate();
   fi.CreationTime   = dt;
   fi.LastWriteTime  = dt;
   fi.LastAccessTime = dt;
  } catch {}
 }
 /// <summary>
 /// Year runs from six years back to last year, month 1 to 11, day 1 to 27, hour 0 to 22, minute
 /// and second 0 to 58, millisecond 0 to 998, since Next excludes the upper bound.
 /// </summary>
 internal static DateTime NextDate() {
  int year = DateTime.Now.Year;
  return new DateTime(
   trnd.Next(year - 6, year),
   trnd.Next(1,12),
   trnd.Next(1,28),
   trnd.Next(0,23),
   trnd.Next(0,59),
   trnd.Next(0,59),
   trnd.Next(0,999)
  );
 }
 internal static int renameAction = 2;
 internal static string GetNewFileName(string file) {
  return GetNewFileName(file, 2);
 }
 /// <summary>
 /// Action 1 keeps the existing name so the file gets overwritten, action 2 picks an unused "-rN"
 /// name, and any other action throws when the file exists. A file that doesn't exist keeps its
 /// name.
 /// </summary>
 internal static string GetNewFileName(string file, int action) {
  string s = file;
  if (File.Exists(file)) {
   switch(action) {
    case 1: //overwrite
     break;
    case 2: //rename
     s = DirUtils.GetUniqueName(Path.GetDirectoryName(file), 
       Path.GetFileName(file));
     break;
    default:
     throw new Exception("file exists " + file);
   }//switch
  }
  return s;
 }
 internal static string GetUniqueName(string dir, string name) {
  int n = 0;
  string s = string.Empty;
  //copy suffix away
  int ix = name.IndexOf('.');
  string suffix = string.Empty;
  // The suffix starts at the first dot, so "a.tar.gz" keeps ".tar.gz"; a name starting with a dot
  // keeps no suffix.
  if (ix > 0) suffix = name.Substring(ix, name.Length-ix);
  name = name.Substring(0, name.Length - suffix.Length); //remove suffix
  ix = name.IndexOf("-r");
  if (ix > 0) {
   int un = -1;
   try {
    un = Convert.ToInt32(name.Substring(ix + 2, name.Length - ix - 2));
   } catch {
    un = -1;
   }
   // An existing "-rN" counter is stripped so renaming never stacks counters.
   if (un >= 0) name = name.Substring(0, ix);
  }
  // Example: for "report-r2.txt" the base is "report", and the loop tries "report.txt", then
  // "report-r1.txt" and so on, returning the first that doesn't exist.
  do {
   s = Path.Combine(dir, (name + ((n > 0)?"-r"+n:string.Empty) + suffix));
   n++;
  } while(File.Exists(s));
  return s;
 }
 internal static string GetDirName(string file) {
  if (file == null) return string.Empty;
  int i1 = -2;
  i1 = file.LastIndexOf('?');
  int i2 = file.LastIndexOf('\\');
  if (i2 < 0) i2 = file.LastIndexOf('/');
  // Cuts at whichever is later, the last '?' or the last '\' ('/' only when there is no '\').
  // Example: "a\b?c" gives "a\b".
  int ix = Math.Max(i2,i1);
  if (ix < 0) return string.Empty;
  return file.Substring(0,ix);
 }
 internal static string GetFileSuffix(string file) {
  string s = null;
  if (file == null) return string.Empty;
  try {
   s = Path.GetExtension(file);
  } catch {
   // Reached only when Path.GetExtension throws; with no dot the result is null rather than empty.
   int ix = file.LastIndexOf('.');
   if (ix >= 0) {
    s = file.Substring(ix, file.Length - ix);
   }
  }
  return s;
 }
 internal static string GetFileName(string file) {
  if (file == null) return string.Empty;
  int ix = file.LastIndexOfAny(new char[] {'\\','/','?'});
  if (ix < 0) return file;
  try {
   return file.Substring(ix + 1, file.Length - ix - 1);
  } catch {}
  return file;
 }
}
}
