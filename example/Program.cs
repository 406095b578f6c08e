/*
 * Drives the Utilities library from a console. It fills the static translation and message tables,
 * picks language 1 (the "ch" columns), and hooks console handlers to the static Event hooks. It
 * then raises progress for five beams and prints translation, message and logging results. The
 * handlers are attached before anything is raised, and the loop reads the state they leave to
 * choose between checking, skipping and stopping.
 */
using System;
using System.Data;
using System.IO;
using Utilities;
using Utilities.Diagnostic;

namespace Example
{
    /// <summary>
    /// Does a caller's part: loads the tables, sets the language, attaches the handlers and runs each job once.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // The language index picks a column, so the column order matters: index 0 reads "en"
            // and index 1 reads "ch".
            LanguageTranslationUtil.LanguageDT = new DataTable();
            LanguageTranslationUtil.LanguageDT.Columns.Add("en");
            LanguageTranslationUtil.LanguageDT.Columns.Add("ch");
            LanguageTranslationUtil.LanguageDT.Rows.Add("Checking <OBJECT>", "检查 <OBJECT>");
            LanguageTranslationUtil.LanguageDT.Rows.Add("Beam", "梁");

            MessageBoxUtil.MessageDT = new DataTable();
            foreach (string column in new[] { "err_code", "err_title_en", "err_title_ch", "err_msg_en", "err_msg_ch", "err_button", "err_icon" })
                MessageBoxUtil.MessageDT.Columns.Add(column);
            // A <OBJECT> in a message cell is filled from the objects passed to GetErrorMsg.
            MessageBoxUtil.MessageDT.Rows.Add("E001", "Missing", "缺少", "Cannot find <OBJECT>", "找不到 <OBJECT>", "4", "48");
            MessageBoxUtil.MessageDT.Rows.Add("E002", "Saved", "已保存", "Model saved", "模型已保存", "0", "64");
            MessageBoxUtil.LanguageInt = 1;

            Event.BeforeAnalyse += arg => Console.WriteLine("BeforeAnalyse: " + arg.Title);
            Event.Analysing += arg =>
            {
                Console.WriteLine("Analysing: " + arg.Message1 + " | " + arg.Message2 + " | " + arg.Percentage + "%");
                AnalysingSkipEventArgs skipArg = arg as AnalysingSkipEventArgs;
                // The cast gives null unless the event came from ThrowSkipCancelable. With these
                // conditions B2 is skipped and B4 cancels.
                if (skipArg != null && arg.Message2 == "B2")
                    skipArg.SkipIteration = true;
                if (arg.Message2 == "B4")
                    arg.Cancel = true;
            };

            Event.BeforeProcessing("Beams");
            Event.Throw("Checking <OBJECT>", "B1", 0, new[] { "Beam" });
            string[] beams = { "B1", "B2", "B3", "B4", "B5" };
            for (int i = 0; i < beams.Length; i++)
            {
                // The percentage uses integer math, (i + 1) * 100 / 5, giving 20, 40, 60, 80 and
                // 100. Traced: B1 is checked, B2 skipped, B3 checked and B4 cancelled, so B5 is
                // never raised.
                ProgressBarState state = Event.ThrowSkipCancelable("Checking beams", beams[i], (i + 1) * 100 / beams.Length);
                if (state == ProgressBarState.SkipIteration)
                {
                    Console.WriteLine("Skipped " + beams[i]);
                    continue;
                }
                if (state == ProgressBarState.Cancel)
                {
                    Console.WriteLine("Cancelled at " + beams[i]);
                    break;
                }
                Console.WriteLine("Checked " + beams[i]);
            }

            Console.WriteLine("TranslateText(Beam): " + LanguageTranslationUtil.TranslateText("Beam", MessageBoxUtil.LanguageInt));
            Console.WriteLine("GetErrorMsg(E001, B3): " + MessageBoxUtil.GetErrorMsg("E001", "B3"));
            // This shows a modal box and blocks until it is answered.
            Console.WriteLine("GetDialogResult(E001, B3): " + MessageBoxUtil.GetDialogResult("E001", "B3"));

            // Only the error logger's folder is set here, yet all three paths below read the
            // loggers' own OutputDirectory. The logger tests likewise set one folder and find all
            // three logs in it.
            ErrorLogger.OutputDirectory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "UtilitiesExample");
            // Constructing a logger appends its entry; the object itself is not kept.
            new ErrorLogger("Example error entry");
            TimerLogger.WriteLine("Example timer entry");
            new PerformanceLogger("Example performance entry");
            Console.WriteLine("Error log: " + Path.Combine(ErrorLogger.OutputDirectory, ErrorLogger.OutputFileName));
            Console.WriteLine("Timer log: " + Path.Combine(TimerLogger.OutputDirectory, TimerLogger.OutputFileName));
            Console.WriteLine("Performance log: " + Path.Combine(PerformanceLogger.OutputDirectory, PerformanceLogger.OutputFileName));
        }
    }
}
