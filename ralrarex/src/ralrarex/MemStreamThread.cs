/*
 * Carries only the StopDelegate callback type; the private constructor keeps the class from being
 * instantiated.
 */
using System.Windows.Forms;
using a2;
using belteren;

namespace ralrarex
{
    public sealed class MemStreamThread
    {
        public delegate bool StopDelegate();
        private MemStreamThread()
        {
        }
    }
}
