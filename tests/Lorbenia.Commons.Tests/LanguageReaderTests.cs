using Lorbenia.Commons.Localization;
using Xunit;

namespace Lorbenia.Commons.Tests
{
    public class LanguageReaderTests
    {
        /// <summary>
        /// Matching ignores case; an unknown or blank code returns false and gives EN.
        /// </summary>
        [Theory]
        [InlineData("de", true, LanguageReader.SupportedLanguages.DE)]
        [InlineData("SK", true, LanguageReader.SupportedLanguages.SK)]
        [InlineData("fr", false, LanguageReader.SupportedLanguages.EN)]
        [InlineData(" ", false, LanguageReader.SupportedLanguages.EN)]
        public void ParseLanguageFallsBackToEnglish(string text, bool known, LanguageReader.SupportedLanguages expected)
        {
            Assert.Equal(known, LanguageReader.ParseLanguage(text, out LanguageReader.SupportedLanguages parsed));
            Assert.Equal(expected, parsed);
        }
    }
}
