namespace Scada.WebEngine.CryptShared
{
    /// <summary>
    /// Fixed salts used for the automatic login.
    /// </summary>
    public class KeysForAutologin
    {
        /// <summary>
        /// Readonly rather than const, so other assemblies read the value at run time and do not
        /// copy it in at compile time.
        /// </summary>
        public static readonly ulong ServerHash = 0x0123456789ABCDEFul;

        public static readonly ulong ClientHash = 0x0FEDCBA987654321ul;
    }
}
