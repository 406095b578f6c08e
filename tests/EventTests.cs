/*
 * Checks the static Event hooks. BeforeProcessing raises BeforeAnalyse with the title, Throw fills
 * the <OBJECT> markers and translates the title by the current language, and the cancelable
 * variants return what a handler set on the args. Each test adds its handlers inside try and
 * removes them in finally, because the hooks are static and a leftover handler would act in later
 * tests.
 */
using System.Collections.Generic;
using Xunit;

namespace Utilities.Tests
{
    public class EventTests
    {
        [Fact]
        public void Throw_TranslatesTitleAndFillsObjects()
        {
            LanguageTranslationUtil.LanguageDT = Tables.Language("Checking <OBJECT>", "检查 <OBJECT>");
            var seen = new List<AnalysingEventArgs>();
            StartAnalyseEventArgs started = null;
            AnalysingHandler handler = a => seen.Add(a);
            StartAnalyseHandler before = a => started = a;
            Event.Analysing += handler;
            Event.BeforeAnalyse += before;
            try
            {
                MessageBoxUtil.LanguageInt = 1;
                Event.BeforeProcessing("Checking");
                // Language 1 reads the "ch" column, so this title arrives as "检查 Beam".
                Event.Throw("Checking <OBJECT>", "FL L3-1", 40, new[] { "Beam" });
                MessageBoxUtil.LanguageInt = 0;
                // Markers take the objects in order and extra objects are dropped, so three
                // objects give "A to B". With a single object, both markers get "A", as the next
                // call expects.
                Event.Throw("<OBJECT> to <OBJECT>", "item", 50, new[] { "A", "B", "C" });
                Event.Throw("<OBJECT> and <OBJECT>", "item", 60, new[] { "A" });
                // The overload with two strings passes Title and both messages through as given.
                Event.Throw("Title", "first", "second", 70);
            }
            finally
            {
                Event.Analysing -= handler;
                Event.BeforeAnalyse -= before;
            }

            Assert.Equal("Checking", started.Title);
            // The test pins only the sum of Start and End at zero.
            Assert.Equal(0, started.Start + started.End);
            Assert.Equal("检查 Beam", seen[0].Message1);
            Assert.Equal("FL L3-1", seen[0].Message2);
            Assert.Equal(40, seen[0].Percentage);
            Assert.Equal("A to B", seen[1].Message1);
            Assert.Equal("A and A", seen[2].Message1);
            Assert.Equal(new[] { "Title", "first", "second" }, new[] { seen[3].Title, seen[3].Message1, seen[3].Message2 });
            Assert.Equal(70, seen[3].Percentage);
        }

        [Fact]
        public void ThrowCancelable_ReturnsWhatTheHandlerSet()
        {
            // With no handler attached, nothing cancels, so the results are false and Continue.
            Assert.False(Event.ThrowCancelable("title", "item", 10));
            Assert.Equal(ProgressBarState.Continue, Event.ThrowSkipCancelable("title", "item", 10));

            AnalysingEventArgs last = null;
            AnalysingHandler handler = a => { last = a; a.Cancel = true; };
            Event.Analysing += handler;
            try
            {
                Assert.True(Event.ThrowCancelable("title", "item", 10));
                Assert.True(Event.ThrowCancelable("Title", "item", "detail", 20));
                // The enum overload stores its value in State.
                Assert.True(Event.ThrowCancelable(AnalyzingEnum.Beam, "B1", 30));
                Assert.Equal(AnalyzingEnum.Beam, last.State);
                Assert.Equal(30, last.Percentage);
            }
            finally
            {
                Event.Analysing -= handler;
            }
        }

        [Fact]
        public void ThrowSkipCancelable_SkipOverCancelOverContinue()
        {
            bool skip = false, cancel = false;
            AnalysingHandler handler = a =>
            {
                ((AnalysingSkipEventArgs)a).SkipIteration = skip;
                a.Cancel = cancel;
            };
            Event.Analysing += handler;
            try
            {
                Assert.Equal(ProgressBarState.Continue, Event.ThrowSkipCancelable("title", "item", 10));
                skip = true;
                // When both flags are set, skip wins, as the third call shows. Cancel appears only
                // once skip is cleared.
                Assert.Equal(ProgressBarState.SkipIteration, Event.ThrowSkipCancelable("title", "item", 10));
                cancel = true;
                Assert.Equal(ProgressBarState.SkipIteration, Event.ThrowSkipCancelable("title", "item", 10));
                skip = false;
                Assert.Equal(ProgressBarState.Cancel, Event.ThrowSkipCancelable("title", "item", 10));
            }
            finally
            {
                Event.Analysing -= handler;
            }
        }
    }
}
