/*
 * Holds a string in memory only as its characters XOR-masked with a byte key, decoding on each
 * read of Value. Dispose overwrites both the key and the masked data with random bytes.
 */
using System;
namespace ralrarex {
internal sealed class SafeString : object, IDisposable {
 /// <summary>
 /// Deep copy: the copy gets its own data and key arrays, so disposing one doesn't affect the
 /// other.
 /// </summary>
 internal SafeString GetCopy() {
  int[] newData = null;
  if (data != null) {
   newData = new int[checked( (uint) unchecked(data.Length) )];
   for (int i=0; i<data.Length; i++)
    newData[i] = data[i];
  }
  byte[] newKey = null;
  if (key != null) {
   newKey = new byte[checked( (uint) unchecked(key.Length) )];
   for (int i=0; i<key.Length; i++)
    newKey[i] = key[i];
  }
  return new SafeString(newData, newKey);
 }
 private int[] data = null;
 private byte[] key = null;
 /// <summary>
 /// Returned by ToString in place of the held value, and used as the prefix of the key in the
 /// string constructor.
 /// </summary>
 private string app = "Sample Archiver";
 private SafeString(int[] data, byte[] key) {
  this.data = data;
  this.key = key;
 }
 internal SafeString() : this(64) { }
 /// <summary>
 /// The key gets approxLength random bytes, or 64 when approxLength is zero or less; longer strings
 /// reuse the key cyclically.
 /// </summary>
 internal SafeString(int approxLength) {
  if (approxLength <= 0) approxLength = 64;
  key = EXor.MakeKey(approxLength);
 }
 internal bool IsEmpty() { return (data == null || data.Length == 0); }
 /// <summary>
 /// Reading an empty value gives null, and assigning null or an empty string clears data.
 /// </summary>
 internal string Value {
  get { return EXor.Decode(data, key); }
  set { data = EXor.Encode(value, key); }
 }
 public void Dispose() {
  if (key != null && key.Length > 0) {
   byte[] rkey = EXor.MakeKey(key.Length);
   for (int i=0; i<key.Length; i++) {
    key[i] = rkey[i];
   }
  }
  if (data != null && data.Length > 0) {
   byte[] rkey = EXor.MakeKey(data.Length);
   for (int i=0; i<data.Length; i++) {
    data[i] = rkey[i];
   }
  }
 }
 internal int[] Data { get { return data; } }
 /// <summary>
 /// With a non-null string, the key is the ASCII bytes of app, a backslash and the string itself;
 /// with null, a random 64-byte key is used.
 /// </summary>
 internal SafeString(string s) {
  if (s != null)
   key = System.Text.Encoding.ASCII.GetBytes(app + @"\" + s);
  else
   key = EXor.MakeKey(64);
  Value = s;
 }
 public override String ToString() {
  return app;
 }
 /// <summary>
 /// Returns 0 when newKey matches the SHA-256 of the low bytes of data at every position from
 /// offset up to offset plus length, and 1 on any mismatch or when data is null. Neither key nor
 /// data is changed.
 /// </summary>
 internal int ChangeKey(byte[] newKey, int offset, int length) {
  byte[] dKey = EXor.MakeKey(data);
  if (dKey == null) return 1;
  bool ok = true;
  for (int i=offset;i<offset + length; i++) {
   if ((i >= newKey.Length) || (i >= dKey.Length)) ok = false;
   else if (newKey[i] != dKey[i]) ok = false;
  }//for
  if (ok) return 0;
  return 1;
 }
}
}
