/*
 * Gets a key from a KeyMan created with the object, then hands it and the clipboard choice to
 * CEncode, stopping early if any check fails.
 */
using System;
using System.Windows.Forms;
using a2;

namespace ralrarex
{
    /// <summary>
    /// Выполняет зашифровку данных из буфера обмена
    /// </summary>
    sealed class ClipCode
    {
        private KeyMan keyMan = null;

        /// <summary>
        /// Конструктор.
        /// </summary>
        internal ClipCode()
        {
            keyMan = new KeyMan();
            keyMan.encryptText = "Encrypt";
        }

        /// <summary>
        /// Зашифровка данных в буфере.
        /// </summary>
        /// <param name="systemClip">true - в буфере обмена рабочего стола, false - в своём собственном буфере.</param>
        internal void Encode(bool systemClip)
        {
            try
            {
                // A null result from GetKey ends the call quietly.
                if (keyMan.GetKey(Utils.mainForm, true) == null)
                    return;

                // The stored key can still be null or lack a password; both cases return silently.
                if (keyMan.key == null)
                    return;
                else
                    if (!keyMan.key.IsPassSet())
                        return;

                CEncode.Encode(keyMan.key, systemClip);
            }
            catch (Exception e)
            {
                // Errors are only shown, not rethrown, so callers never see a failure.
                Utils.ShowError(e.Message);
            }
        }
    }
}
