namespace a2
{
    // Algorithms in the order of the key dialog combo; the AES types use the sc stream cipher,
    // the others the DE block transforms.
    internal enum DEType
    {
        DES,
        RC2_64,
        RC2,
        TDES,
        RJ_128,
        RJ_192,
        RJ,
        AES128,
        AES192,
        AES256
    }
}
