/*
 * Checks MessageBoxUtil against the rows from Tables.LoadMessages: message lookup by code and
 * language, the fallbacks, and a real message box answered by a timer.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Utilities.Tests
{
    public class MessageTests
    {
        [Fact]
        public void GetErrorMsg_ReadsTheRowInTheLanguage()
        {
            Tables.LoadMessages();
            MessageBoxUtil.LanguageInt = 1;

            Assert.Equal("找不到 Beam", MessageBoxUtil.GetErrorMsg("E001", "Beam"));
            // The code is trimmed, and the explicit language 0 overrides LanguageInt. The tuple
            // holds the message, the title "Warning", button 4 and icon 48.
            Assert.Equal(Tuple.Create("Cannot find B1", "Warning", 4, 48), MessageBoxUtil.GetErrorMsgEx(" E001 ", 0, "B1"));
        }

        [Fact]
        public void GetErrorMsg_FallsBack()
        {
            Tables.LoadMessages();
            MessageBoxUtil.LanguageInt = 1;

            // E002 has an empty "ch" cell, so the "en" text is used. An unknown code, E003 with
            // its non-numeric button, and a negative language all return the code itself.
            Assert.Equal("Model saved", MessageBoxUtil.GetErrorMsg("E002"));
            Assert.Equal("E404", MessageBoxUtil.GetErrorMsg("E404"));
            Assert.Equal("E003", MessageBoxUtil.GetErrorMsg("E003"));
            MessageBoxUtil.LanguageInt = -1;
            Assert.Equal("E001", MessageBoxUtil.GetErrorMsg("E001", "Beam"));
        }

        [Fact]
        public void GetDialogResult_ShowsTheRowAndReturnsTheButton()
        {
            Tables.LoadMessages();
            MessageBoxUtil.LanguageInt = 0;

            Assert.Equal(Tuple.Create("Missing", DialogResult.Yes), Answer(() => MessageBoxUtil.GetDialogResult("E001", "Beam")));
            Assert.Equal(Tuple.Create("", DialogResult.OK), Answer(() => MessageBoxUtil.GetDialogResult("E404")));
        }

        /// <summary>
        /// Presses the box's accept button once it shows, and returns its caption and result.
        /// </summary>
        private static Tuple<string, DialogResult> Answer(Func<DialogResult> show)
        {
            string caption = null;
            // A Windows Forms timer ticks on this thread's message loop, which the modal box keeps
            // running while show() blocks. It polls every 200 ms and stops at the first open form,
            // so the button is pressed only once.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                if (Application.OpenForms.Count == 0)
                    return;
                timer.Stop();
                Form box = Application.OpenForms[0];
                caption = box.Text;
                ((Button)box.AcceptButton).PerformClick();
            };
            timer.Start();
            DialogResult result = show();
            timer.Dispose();
            return Tuple.Create(caption, result);
        }
    }
}
