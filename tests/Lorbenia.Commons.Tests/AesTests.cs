using Lorbenia.Commons.Cryptography;
using Xunit;

namespace Lorbenia.Commons.Tests
{
    public class AesTests
    {
        [Fact]
        public void EncryptThenDecryptGivesTheText()
        {
            // The result must differ from the input and decrypt back to it.
            string secret = Aes.Encrypt("proxy-heslo");
            Assert.NotEqual("proxy-heslo", secret);
            Assert.Equal("proxy-heslo", Aes.Decrypt(secret));
        }
    }
}
