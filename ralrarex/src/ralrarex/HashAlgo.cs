namespace ralrarex
{
	// Fingerprint methods, in the order of the compare method combo.
	internal enum HashAlgo
	{
		SHA1,
		MD5,
		SHA256,
		SHA512
	}
}
