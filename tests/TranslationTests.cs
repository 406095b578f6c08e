/*
 * Checks LanguageTranslationUtil lookups between the "en" and "ch" columns of the general and
 * spread tables. It also checks that a miss returns the input trimmed.
 */
using System.Collections.Generic;
using Xunit;

namespace Utilities.Tests
{
    public class TranslationTests
    {
        [Fact]
        public void TranslateText_UsesTheLanguageColumns()
        {
            LanguageTranslationUtil.LanguageDT = Tables.Language("Floor", "楼层", "Beam", "梁");
            LanguageTranslationUtil.SpreadLanguageDT = Tables.Language(" ", "空", "Column", "柱");

            Assert.Equal("楼层", LanguageTranslationUtil.TranslateText(" Floor ", 1));
            // With two indices, the first is the source column and the second the target, so 1 to
            // 0 turns "梁" into "Beam".
            Assert.Equal("Beam", LanguageTranslationUtil.TranslateText("梁", 1, 0));
            Assert.Equal(new List<string> { "楼层", "梁" }, LanguageTranslationUtil.TranslateTexts(new List<string> { "Floor", "Beam" }, 1));
            Assert.Equal("柱", LanguageTranslationUtil.TranslateTextSpread("Column", 0, 1));
            // With the flag set, a bracketed tail is kept and only the text before it is
            // translated.
            Assert.Equal("柱 (C1)", LanguageTranslationUtil.TranslateTextSpread("Column (C1)", 0, 1, true));
        }

        [Fact]
        public void TranslateText_FallsBackToTheTrimmedText()
        {
            LanguageTranslationUtil.LanguageDT = Tables.Language("Floor", "楼层");
            LanguageTranslationUtil.SpreadLanguageDT = Tables.Language("Column", "柱");

            Assert.Equal("Wall", LanguageTranslationUtil.TranslateText(" Wall ", 1));
            // Language 5 has no column, so the trimmed input comes back.
            Assert.Equal("Floor", LanguageTranslationUtil.TranslateText(" Floor ", 5));
            Assert.Equal("Column C1", LanguageTranslationUtil.TranslateTextSpread("Column C1", 0, 1));
            // The head "柱" is not in column 0, so the whole text is returned unchanged.
            Assert.Equal("柱 (Column)", LanguageTranslationUtil.TranslateTextSpread("柱 (Column)", 0, 1, true));
            LanguageTranslationUtil.LanguageDT = null;
            Assert.Equal("Floor", LanguageTranslationUtil.TranslateText(" Floor ", 1));
        }
    }
}
