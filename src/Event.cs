/*
 * Publishes progress updates as static events. Worker code calls a Throw or ThrowCancelable
 * overload, which packs the title, messages and percentage into an AnalysingEventArgs and invokes
 * every Analysing subscriber synchronously on the calling thread. Subscribers answer through that
 * same argument object by setting Cancel or, for the skip variant, SkipIteration, and the caller
 * reads the flag back once all handlers have returned. Only the first Throw overload translates
 * its message, using the shared MessageBoxUtil.LanguageInt and the LanguageTranslationUtil tables,
 * and fills <OBJECT> placeholders. BeforeProcessing raises BeforeAnalyse separately, with an
 * argument carrying just a title.
 */
using System;
using System.Linq;

namespace Utilities
{
    public delegate void AnalysingHandler(AnalysingEventArgs arg);
    public delegate void StartAnalyseHandler(StartAnalyseEventArgs arg);
    /// <summary>
    /// Result of ThrowSkipCancelable, telling the loop whether to go on, skip the current item or
    /// stop.
    /// </summary>
    public enum ProgressBarState
    {
        Continue,
        SkipIteration,
        Cancel
    }

    public class Event
    {
        /// <summary>
        /// this static event will be launch during every checking items 
        /// </summary>
        public static event AnalysingHandler Analysing;
        public static bool Cancelling = false;

        public static event StartAnalyseHandler BeforeAnalyse;

        /// <summary>
        /// Throw Event
        /// </summary>
        /// <param name="msg1">Progressbar Title</param>
        /// <param name="msg2">Progress Item</param>
        /// <param name="percentage">Percentage</param>
        public static void Throw(string msg1, string msg2, int percentage, string[] objList = null)
        {
            // Translation runs whenever LanguageInt is not 0, including its starting value -1.
            // Language -1 has no column tag, so TranslateText then only returns msg1 trimmed. The
            // source text is treated as language 0.
            if (MessageBoxUtil.LanguageInt != 0)
                msg1 = LanguageTranslationUtil.TranslateText(msg1, MessageBoxUtil.LanguageInt);

            // A single object fills every <OBJECT>, while several objects fill the placeholders
            // one at a time in order. For example, "Copy <OBJECT> to <OBJECT>" with {"A","B"}
            // becomes "Copy A to B". Extra objects are ignored and unfilled placeholders stay as
            // they are.
            if (msg1.Contains("<OBJECT>") && objList != null)
            {
                if (objList.Length == 1)
                    msg1 = msg1.Replace("<OBJECT>", objList[0]);
                else
                {
                    for (int a = 0; a < objList.Length; a++)
                    {
                        msg1 = ReplaceFirst(msg1, "<OBJECT>", objList[a]);
                    }
                }
            }

            AnalysingEventArgs arg = new AnalysingEventArgs(msg1, msg2, percentage);
            // The event field is null when nobody has subscribed, so without this check Invoke
            // would throw.
            if (Analysing != null)
                Analysing.Invoke(arg);
        }

        /// <summary>
        /// Replaces only the first occurrence and leaves the text unchanged when search is absent,
        /// e.g. ("a&lt;X&gt;b&lt;X&gt;", "&lt;X&gt;", "1") gives "a1b&lt;X&gt;".
        /// </summary>
        private static string ReplaceFirst(string text, string search, string replace)
        {
            int pos = text.IndexOf(search);
            if (pos < 0)
            {
                return text;
            }
            return text.Substring(0, pos) + replace + text.Substring(pos + search.Length);
        }

        /// <summary>
        /// Unlike the first overload, this passes its texts through untranslated and without
        /// placeholder filling.
        /// </summary>
        public static void Throw(string Title, string msg1, string msg2, int percentage)
        {
            AnalysingEventArgs arg = new AnalysingEventArgs(Title, msg1, msg2, percentage);
            if (Analysing != null)
                Analysing.Invoke(arg);
        }

        /// <summary>
        /// Throw Cancelable Event
        /// </summary>
        /// <param name="msg1">Progressbar Title</param>
        /// <param name="msg2">Progress Item</param>
        /// <param name="percentage">Percentage</param>
        /// <returns>Cancel or not</returns>
        public static bool ThrowCancelable(string msg1, string msg2, int percentage)
        {
            AnalysingEventArgs arg = new AnalysingEventArgs(msg1, msg2, percentage);
            // All handlers share arg, so a later handler sees, and can overwrite, the Cancel value
            // an earlier one set. With no subscribers the result stays false.
            Analysing?.Invoke(arg);
            return arg.Cancel;
        }

        public static ProgressBarState ThrowSkipCancelable(string msg1, string msg2, int percentage)
        {
            AnalysingSkipEventArgs arg = new AnalysingSkipEventArgs(msg1, msg2, percentage);
            Analysing?.Invoke(arg);
            // SkipIteration wins over Cancel, so a handler that sets both gets SkipIteration back.
            if (arg.SkipIteration)
            {
                return ProgressBarState.SkipIteration;
            }

            return arg.Cancel ? ProgressBarState.Cancel : ProgressBarState.Continue;
        }

        /// <summary>
        /// Throw Cancelable Event
        /// </summary>
        /// <param name="Title">Progressbar Title</param>
        /// <param name="msg1">Progress Item</param>
        /// <param name="msg2"></param>
        /// <param name="percentage">Percentage</param>
        /// <returns>Cancel or not</returns>
        public static bool ThrowCancelable(string Title, string msg1, string msg2, int percentage)
        {
            AnalysingEventArgs arg = new AnalysingEventArgs(Title, msg1, msg2, percentage);
            if (Analysing != null)
                Analysing.Invoke(arg);
            return arg.Cancel;
        }

        public static bool ThrowCancelable(AnalyzingEnum processType, string msg1, int percentage)
        {
            // This goes through the constructor taking a double, so percentage is widened and then
            // cast back to the same int. Title and Message2 stay null on this path.
            AnalysingEventArgs arg = new AnalysingEventArgs(processType, msg1, percentage);
            if (Analysing != null)
                Analysing.Invoke(arg);
            return arg.Cancel;
            
        }

        public static void BeforeProcessing(string Title)
        {
            // Start and End are always 0 through this path.
            StartAnalyseEventArgs arg = new StartAnalyseEventArgs(Title);
            if (BeforeAnalyse != null)
                BeforeAnalyse.Invoke(arg);
        }
    }

    public enum AnalyzingEnum
    {
        Floor,
        Column,
        FootingPile,
        FootingPad,
        wall,
        Beam
    }

    /// <summary>
    /// Immutable: the values are fixed in the constructor and exposed read-only.
    /// </summary>
    public sealed class StartAnalyseEventArgs : EventArgs
    {
        private string title;
        private int nstart;
        private int nend;

        public StartAnalyseEventArgs(string Title)
            : this(Title, 0, 0)
        {

        }

        public StartAnalyseEventArgs(string Title, int nStart, int nEnd)
        {
            title = Title;
            nstart = nStart;
            nend = nEnd;
        }

        public string Title { get { return title; } }

        public int Start { get { return nstart; } }

        public int End { get { return nend; } }
    }

    public class AnalysingSkipEventArgs : AnalysingEventArgs
    {
        public AnalysingSkipEventArgs(string message1, string message2, int processpercentage) : base(message1, message2, processpercentage)
        {
        }

        /// <summary>
        /// Set by a handler to ask the caller to skip the current item, and read by
        /// ThrowSkipCancelable.
        /// </summary>
        public bool SkipIteration { get; set; }

    }
    /// <summary>
    /// Cancel comes from CancelEventArgs and starts false, so the cancelable Throw methods report
    /// false unless a handler sets it.
    /// </summary>
    public class AnalysingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// progress bar 
        /// </summary>
        private string title;
        /// <summary>
        /// The first msg to update process complete
        /// e.g.  Checking Floor: FL L3-1
        /// </summary>
        private string msg1;
        /// <summary>
        /// The second msg to update process complete
        /// e.g.  Checking Floor: FL L3-1
        /// </summary>
        private string msg2;
        /// <summary>
        /// the percentage of process complete
        /// </summary>
        private int percentage;
        /// <summary>
        /// Only the two constructors that take an AnalyzingEnum set this; otherwise it keeps the
        /// enum default, Floor.
        /// </summary>
        private AnalyzingEnum state;

        /// <summary>
        /// Get progress bar title
        /// </summary>
        public string Title
        {
            get { return title; }
        }
        /// <summary>
        /// Get process conent
        /// </summary>
        public string Message1
        {
            get { return msg1; }
        }

        public string Message2
        {
            get { return msg2; }
        }

        /// <summary>
        /// Get Process Complete Percentage
        /// </summary>
        public int Percentage
        {
            get { return percentage; }
        }

        public AnalyzingEnum State { get { return state; } }

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message1"></param>
        /// <param name="message2"></param>
        /// <param name="processpercentage"></param>
        public AnalysingEventArgs(string title, string message1, string message2, int processpercentage)
        {
            this.title = title;
            msg1 = message1;
            msg2 = message2;
            percentage = processpercentage;
        }

        /// <summary>
        /// Title becomes an empty string here, while the constructors taking an AnalyzingEnum leave
        /// it null.
        /// </summary>
        public AnalysingEventArgs(string message1, string message2, int processpercentage) : this("", message1, message2, processpercentage)
        {
        }

        public AnalysingEventArgs(string message1, string message2, int processpercentage, AnalyzingEnum State)
        {
            msg1 = message1;
            msg2 = message2;
            percentage = processpercentage;
            state = State;
        }

        public AnalysingEventArgs(AnalyzingEnum State, string Info, double percent)
        {
            state = State;
            msg1 = Info;
            // The cast truncates toward zero, e.g. 99.9 becomes 99.
            percentage = (int)percent;
        }
    }
}
