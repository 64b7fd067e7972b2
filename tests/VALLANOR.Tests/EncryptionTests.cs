/*
 * Checks that EncryptionPInvoke turns a string with non-ASCII letters into hex text that decrypts
 * back to it, and that input that is not hex decrypts to an empty string.
 */
using VALLANOR.V4DriverCommonLib.Util;
using Xunit;

namespace VALLANOR.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void EncryptedStringDecryptsToTheOriginal()
        {
            string secret = "passphrase-0123 äöü";
            string encrypted = EncryptionPInvoke.EncryptString(secret);

            Assert.NotEqual(secret, encrypted);
            Assert.Matches("^[0-9A-Fa-f]+$", encrypted);
            Assert.Equal(secret, EncryptionPInvoke.DecryptString(encrypted));
        }

        [Fact]
        public void MalformedCipherTextDecryptsToEmpty()
        {
            Assert.Equal(string.Empty, EncryptionPInvoke.DecryptString("not hex"));
        }
    }
}
