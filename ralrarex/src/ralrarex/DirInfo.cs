/*
 * Text helpers for progress output: a percentage with a 50-star bar, rounding that clamps tiny
 * values to zero, and left or right space padding to a width.
 */
using System;
namespace ralrarex {
internal sealed class DirInfo {
 private DirInfo() {}
 /// <summary>
 /// Example: c 30 of total 120 gives 25 percent and 12 stars, so the result is " -&gt; ( 25%)
 /// ************". A zero total gives an empty string.
 /// </summary>
 internal static string Percent(long c, long total) {
  if (total == 0) return string.Empty;
  long perc = (c * 100) / total;
  int star  = 50;
  int nrOf  = (int)((perc * star)/100);
  return " -> (" + Padd(perc,2) + "%) "
   + new string('*',nrOf);
 }
 internal static double Round(double d, int how) {
  double r = Math.Round(d, how);
  // Any result below 0.00001, including all negative values, becomes 0.
  if (r < 0.00001) r = 0;
  return r;
 }
 internal static string PaddR(string s, int how) {
  int len = how;
  if (s == null) return new string(' ',len);
  if (s.Length < len) {
   return s + new string(' ', len - s.Length);
  } else {
   return s;
  }
 }
 internal static string PaddL(string s, int how) {
  int len = how;
  if (s == null) return new string(' ',len);
  if (s.Length < len) {
   return new string(' ', len - s.Length) + s;
  } else {
   return s;
  }
 }
 internal static System.Text.StringBuilder Padd(long i, int pad) { return Padd(i,pad,' '); }
 internal static System.Text.StringBuilder Padd(long i, int pad, char c) {
  System.Text.StringBuilder sb = new System.Text.StringBuilder(10);
  // Pads with pad minus floor(log10(i)) characters, and treats zero or negative values as having
  // log 0. Example: 5 with pad 2 gives "  5"; 25 gives " 25"; 100 gives "100".
  int log = (i > 0) ? (int) Math.Log10(i) : 0;
  if (log < pad)
   sb.Append(c,pad - log);
  sb.Append(i);
  return sb;
 }
}
}
