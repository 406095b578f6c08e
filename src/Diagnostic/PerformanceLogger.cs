using System;
using System.IO;
using System.Threading;

namespace Utilities.Diagnostic
{
	/// <summary>
	/// Summary description for PerformanceLogger.
	/// </summary>
	public class PerformanceLogger
    {
		/// <summary>
		/// Name of the performance log file that every PerformanceLogger write goes to.
		/// </summary>
		protected static string fname = "performance.log";
        internal static string defaultPath = CommonLogFilesDir;
        private static ReaderWriterLock rwl = new ReaderWriterLock();

		/// <summary>
		/// Get or set log file name 
		/// </summary>
		public static string OutputFileName{
			get{return fname;}
			set{fname = value;}
		}

		/// <summary>
		/// Get default logs read only directory
		/// </summary>
		public static string CommonLogFilesDir{
			get{return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Logs");}
		}

		/// <summary>
		/// Get or set log file directory
		/// </summary>
		public static string OutputDirectory
		{
			get{return defaultPath;}
			// Shares one directory across all three loggers.
			set{ErrorLogger.defaultPath = TimerLogger.defaultPath = PerformanceLogger.defaultPath = value;}
		}

		/// <summary>
		/// Combination of OutputDirectory & OutputFileName
		/// </summary>
		public static string FullFilePath{
			get{
				return OutputDirectory + @"\" + OutputFileName;
			}
		}

		/// <summary>
		/// Log exception
		/// </summary>
		/// <param name="e">An exception object</param>
		public PerformanceLogger(System.Exception e)
		{
			Log("<" + DateTime.Now.ToString() + "><" + e.GetType().ToString() + ">: " + e.ToString(), true);
		}
		/// <summary>
		/// When show is false nothing is written.
		/// </summary>
		public PerformanceLogger(System.Exception e, bool show)
		{
		    if (show)
		    {
				Log("<" + DateTime.Now.ToString() + "><" + e.GetType().ToString() + ">: " + e.ToString(), true);
		    }
		}

		/// <summary>
		/// Write log msg
		/// </summary>
		/// <param name="e">Log message</param>
		public PerformanceLogger(string e)
		{
			Log("<" + DateTime.Now.ToString() + ">: " + e, true);
		}

        /// <summary>
        /// Write log msg
        /// </summary>
        /// <param name="e">Log message</param>
        public PerformanceLogger(string e, bool show)
        {
            if (show)
            {
                Log("<" + DateTime.Now.ToString() + ">: " + e, true);
            }
        }

        /// <summary>
        /// Clean log file.
        /// </summary>
        public static void RefreshLog()
		{
			// Check directory if exists
			if(!Directory.Exists(defaultPath))
			{
				Directory.CreateDirectory(defaultPath);
			}

			// Opening with append false truncates the file to zero length.
			new StreamWriter(FullFilePath, false).Close();
		}

        /// <summary>
        /// Append one line to the performance log.
        /// </summary>
        private static void Log(string e, bool show)
        {
            if (!show)
                return;
            if (!Directory.Exists(defaultPath))
                Directory.CreateDirectory(defaultPath);

            string myFile = Path.Combine(defaultPath, fname);

			try
			{
				// Waits up to 300 ms; on timeout the entry is discarded and only a console line is
				// written.
				rwl.AcquireWriterLock(300);
					// Create to write to the log file
					StreamWriter sw = null;
					try
					{
						// Check if file already exists. If yes, open file else create new file
						if (File.Exists(myFile))
							sw = File.AppendText(myFile);
						else
							sw = File.CreateText(myFile);

						// Write new msg
						sw.WriteLine(e);
					}
					finally
					{
						// close file
						if (sw != null)
							sw.Close();

						rwl.ReleaseWriterLock();
					}
			}
			catch (ApplicationException)
			{
				// The lock request timed out.
				Console.WriteLine("Error logger timeout");
			}
        }
    }
}
