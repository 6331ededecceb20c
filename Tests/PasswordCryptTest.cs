using Scada.WebEngine.CryptShared;
using Xunit;

namespace Scada.WebEngine.DeploymentTool.Tests
{
    public class PasswordCryptTest
    {
        [Fact]
        public void EncryptPasswortGivesTheCipherOfTheSaltsKey()
        {
            // Worked out with openssl: AES-128-CBC, key = the first 16 bytes of SHA-1 applied 102
            // times to the UTF-16 hex salts, IV = 16 bytes of 7, plain text = "secret" in UTF-16.
            Assert.Equal("d28fa0f8bd5a70da532b1d9dd9de6034",
                PasswordCrypt.EncryptPasswort("secret", KeysForAutologin.ServerHash, KeysForAutologin.ClientHash));
            Assert.NotEqual("d28fa0f8bd5a70da532b1d9dd9de6034",
                PasswordCrypt.EncryptPasswort("secret", KeysForAutologin.ServerHash, KeysForAutologin.ClientHash + 1));
        }
    }
}
