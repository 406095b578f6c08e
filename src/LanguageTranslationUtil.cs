/*
 * Looks up translations in two shared DataTables that hold one row per phrase, with columns named
 * by the language tags that MessageBoxUtil.getLanguageTag returns. Every public method funnels
 * into TranslateTextEx, which finds a row by the text in the source-language column. It returns
 * that row's target-language cell, or the trimmed input when no usable translation exists. The
 * tables are public static fields that this class only reads, so lookups see whatever table was
 * last assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

namespace Utilities
{
    public class LanguageTranslationUtil
    {
        public static DataTable LanguageDT;
        public static DataTable SpreadLanguageDT;

        /// <summary>
        /// Only this entry point offers substring matching, and it reads SpreadLanguageDT instead
        /// of LanguageDT.
        /// </summary>
        public static string TranslateTextSpread(string stText, int priorLanguage, int selectedLanguage, bool checkContains = false)
        {
            return TranslateTextEx(SpreadLanguageDT, stText, priorLanguage, selectedLanguage, checkContains);
        }

        public static string TranslateText(string stText, int priorLanguage, int selectedLanguage)
        {
            return TranslateTextEx(LanguageDT, stText, priorLanguage, selectedLanguage);
        }

        /// <summary>
        /// Assumes the text is in language 0.
        /// </summary>
        public static string TranslateText(string stText, int selectedLanguage)
        {
            return TranslateTextEx(LanguageDT, stText, 0, selectedLanguage);
        }

        /// <summary>
        /// The output keeps the input order and count, and a null item yields null.
        /// </summary>
        public static List<string> TranslateTexts(List<string> stTextList, int selectedLanguage)
        {
            var translatedStrs = new List<string>();

            foreach (var item in stTextList)
            {
                var translatedStr = TranslateText(item, selectedLanguage);
                translatedStrs.Add(translatedStr);
            }

            return translatedStrs;
        }

        /// <summary>
        /// Doing translation of given text in the given datatable
        /// </summary>
        /// <param name="stText">Text to be translated</param>
        /// <param name="priorLanguage">Language of the Text</param>
        /// <param name="selectedLanguage">Language of the translated Text</param>
        /// <returns>Translated Text if exists else given Text</returns>
        private static string TranslateTextEx(DataTable DT, string stText, int priorLanguage, int selectedLanguage, bool checkContains = false)
        {
            if (stText == null)
                return null;

            stText = stText.Trim();

            string stTranslatedText = stText.Trim();

            // Empty text, a missing table or a language without a tag all fall through to
            // returning the trimmed input.
            if (stTranslatedText != "" && DT != null)
            {
                var tagPriorLanguage = MessageBoxUtil.getLanguageTag(priorLanguage);
                var tagSelectedLanguage = MessageBoxUtil.getLanguageTag(selectedLanguage);

                if (tagPriorLanguage != "" && tagSelectedLanguage != "")
                {
                    if (checkContains)
                    {
                        // Takes the first row, in table order, whose non-empty source cell occurs
                        // anywhere in the text, so an earlier short entry beats a later longer
                        // one. With rows "Beam" then "Beam Size", the text "Beam Size" matches
                        // "Beam".
                        var drs = DT.AsEnumerable().Where(r =>
                        {
                            var stName = r.Field<string>(tagPriorLanguage).Trim();
                            return stName != "" && stText.Contains(stName);
                        });

                        if (drs.Any())
                        {
                            var result = drs.First();
                            if (result.Table.Columns.Contains(tagSelectedLanguage) && result[tagSelectedLanguage].ToString().Trim() != "")
                            {
                                var priorText = result[tagPriorLanguage].ToString().Trim();
                                var selectedText = result[tagSelectedLanguage].ToString().Trim();
                                // Every occurrence of the source phrase is replaced, e.g. "Beam
                                // (B1)" with the row en "Beam" becomes the target phrase followed
                                // by " (B1)". When the part before the first '(' already equals
                                // the target phrase, the text is kept.
                                if (stText.Contains('('))
                                {
                                    if (stText.Split('(')[0].Trim() != selectedText)
                                        stTranslatedText = stText.Replace(priorText, selectedText);
                                }
                                else
                                    stTranslatedText = stText.Replace(priorText, selectedText);
                                
                            }
                        }
                    }
                    else
                    {
                        // Exact match: the trimmed cell must equal the trimmed text,
                        // case-sensitively.
                        var drs = DT.AsEnumerable().Where(r =>
                        {
                            var stName = r.Field<string>(tagPriorLanguage).Trim();
                            return stName == stText;
                        });
                        if (drs.Any())
                        {
                            var result = drs.First();
                            // An empty or DBNull target cell keeps the given text.
                            if (result.Table.Columns.Contains(tagSelectedLanguage) && result[tagSelectedLanguage].ToString().Trim() != "")
                            {
                                stTranslatedText = result[tagSelectedLanguage].ToString().Trim();
                            }
                        }
                    }
                }
            }
            return stTranslatedText;
        }
    }
}
