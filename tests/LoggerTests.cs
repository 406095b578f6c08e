/*
 * Checks that the error, performance and timer loggers each append to their own file and that each
 * RefreshLog empties only its own file. xUnit builds a new instance for each test, so every test
 * gets a fresh random folder. The constructor sets it as the output directory, and Dispose deletes
 * it with its contents. Setting it on PerformanceLogger alone is enough for all three files to
 * land there.
 */
using System;
using System.IO;
using Utilities.Diagnostic;
using Xunit;

namespace Utilities.Tests
{
    public class LoggerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public LoggerTests()
        {
            PerformanceLogger.OutputDirectory = dir;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Read(string name)
        {
            return File.ReadAllText(Path.Combine(dir, name));
        }

        [Fact]
        public void ErrorAndPerformanceLoggers_AppendToTheirOwnLogs()
        {
            new ErrorLogger(new InvalidOperationException("boom"));
            new ErrorLogger("plain message");
            new PerformanceLogger("performance entry");
            // A false second argument keeps the entry out of the log, for a message and for an
            // exception alike.
            new PerformanceLogger("hidden entry", false);
            new PerformanceLogger(new Exception("hidden exception"), false);

            string[] lines = File.ReadAllLines(Path.Combine(dir, "error.log"));
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("<", lines[0]);
            // An exception entry names its type in angle brackets and then gives the exception's
            // full text.
            Assert.Contains("<System.InvalidOperationException>: System.InvalidOperationException: boom", lines[0]);
            Assert.EndsWith(">: plain message", lines[1]);
            Assert.EndsWith(">: performance entry", Read("performance.log").TrimEnd());
            Assert.DoesNotContain("hidden", Read("performance.log"));

            PerformanceLogger.RefreshLog();
            Assert.Equal("", Read("performance.log"));
            Assert.Contains("plain message", Read("error.log"));
            ErrorLogger.RefreshLog();
            Assert.Equal("", Read("error.log"));
        }

        [Fact]
        public void TimerLogger_AppendsToTimerLogAndRefreshesOnlyIt()
        {
            new ErrorLogger("keep me");
            TimerLogger.WriteLine("tick");
            new TimerLogger("tock");

            string[] lines = File.ReadAllLines(Path.Combine(dir, "timer.log"));
            Assert.EndsWith(">: tick", lines[0]);
            Assert.EndsWith(">: tock", lines[1]);

            TimerLogger.RefreshLog();
            Assert.Equal("", Read("timer.log"));
            Assert.Contains("keep me", Read("error.log"));
        }
    }
}
