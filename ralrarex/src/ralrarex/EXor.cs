/*
 * Key and XOR helpers for SafeString. A key is either cryptographically random bytes of a given
 * length or the SHA-256 of the low bytes of an int array. Encode and Decode XOR each character
 * with the key, restarting the key when it runs out, so decoding with the same key restores the
 * string.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace ralrarex {
internal sealed class EXor {
 private EXor() {}
 /// <summary>
 /// Keeps only the low 8 bits of each int before hashing, so the result is always 32 bytes. It
 /// returns null on a null seed or any error.
 /// </summary>
 internal static byte[] MakeKey(int[] seed) {
  if (seed == null) return null;
  HashAlgorithm hash = null;
  try {
   byte[] b = new byte[ checked( (uint) unchecked(seed.Length) ) ];
   for (int i=0; i<seed.Length; i++)
    b[i] = (byte) seed[i];
   hash = new SHA256Managed();
   return hash.ComputeHash(b, 0, b.Length);
  } catch { return null; 
  } finally { if (hash != null) hash.Clear(); }
 }
 internal static byte[] MakeKey(int length) {
  byte[] b = new byte[ checked( (uint) length ) ];
  using (RandomNumberGenerator r = RandomNumberGenerator.Create()) {
   r.GetBytes(b);
  }
  return b;
 }
 /// <summary>
 /// Example: a 3-byte key and a 5-character string use key bytes 0, 1, 2, 0, 1. Characters are
 /// stored as ints so values above 255 survive the XOR.
 /// </summary>
 internal static int[] Encode(String s, byte[] key) {
  if (s == null || s.Length == 0) return null;
  int[] data = new int[checked( (uint) s.Length )];
  int ks  = 0; //key offset
  int ds  = 0;//string offset
  while (ds < s.Length) {
   if (ks == key.Length) ks = 0;
   int c = s[ds];
   c ^= key[ks];
   data[ds] = c;
   ds++;
   ks++;
  }//while
  return data;
 }
 /// <summary>
 /// Each int is cast back to char after the XOR, so the same key and starting offset as Encode are
 /// required.
 /// </summary>
 internal static string Decode(int[] data, byte[] key) {
  if (data == null || data.Length == 0) return null;
  StringBuilder sb = new StringBuilder();
  int ks  = 0; //key offset
  int ds  = 0; //data offset
  while (ds < data.Length) {
   if (ks == key.Length) ks = 0;
   int c = data[ds];
   c ^= key[ks];
   sb.Append((char)c);
   ds++;
   ks++;
  }//while
  return sb.ToString();
 }
}
}
