/*
 * Builds the fixture tables that the tests load into the static utilities. Parallel test runs are
 * turned off because those tables and MessageBoxUtil.LanguageInt are shared static state.
 */
using System.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utilities.Tests
{
    /// <summary>
    /// Loads the tables as a caller does, with the columns that the README names.
    /// </summary>
    internal static class Tables
    {
        public static DataTable Language(params string[] pairs)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("en");
            dt.Columns.Add("ch");
            // Arguments are read as en, ch pairs, so ("Floor", "楼层", "Beam", "梁") gives two rows.
            for (int i = 0; i < pairs.Length; i += 2)
                dt.Rows.Add(pairs[i], pairs[i + 1]);
            return dt;
        }

        public static void LoadMessages()
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "err_code", "err_title_en", "err_title_ch", "err_msg_en", "err_msg_ch", "err_button", "err_icon" })
                dt.Columns.Add(column);
            dt.Rows.Add("E001", "Missing", "缺少", "Cannot find <OBJECT>", "找不到 <OBJECT>", "4", "48");
            // E002's blank "ch" cells and E003's non-numeric button feed the fallback tests.
            dt.Rows.Add("E002", "Saved", "", "Model saved", "", "0", "64");
            dt.Rows.Add("E003", "Broken", "坏", "Bad row", "坏行", "x", "16");
            MessageBoxUtil.MessageDT = dt;
        }
    }
}
