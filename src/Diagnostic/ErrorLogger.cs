using System;
using System.IO;
using System.Threading;

namespace Utilities.Diagnostic
{
	/// <summary>
	/// Summary description for ErrorLogger.
	/// </summary>
	public class ErrorLogger
    {
		/// <summary>
		/// Shared by every ErrorLogger write; changing it redirects all later logs.
		/// </summary>
		protected static string fname = "error.log";
        /// <summary>
        /// Initialised from the static property, giving the Logs folder under the roaming
        /// application-data directory.
        /// </summary>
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
		/// Get Default Common log files dir
		/// </summary>
		public static string CommonLogFilesDir{
			get{return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Logs");}
		}
		
		/// <summary>
		/// Get or set log file directory
		/// </summary>
		public static string OutputDirectory{
			get{return defaultPath;}
			// Setting the directory on any logger moves all three loggers to the same folder.
			set{TimerLogger.defaultPath = PerformanceLogger.defaultPath = ErrorLogger.defaultPath = value;}
		}

		/// <summary>
		/// Combination of OutputDirectory & OutputFileName
		/// </summary>
		public static string FullFilePath{
			get{
				// Uses a backslash join, unlike Log, which uses Path.Combine.
				return OutputDirectory + @"\" + OutputFileName;
			}
		}

		/// <summary>
		/// Log exception
		/// </summary>
		/// <param name="e">An exception object</param>
		public ErrorLogger(System.Exception e)
		{
			// Each constructor writes one line immediately; the object itself holds no state.
			Log("<" + System.DateTime.Now.ToString() + "><" + e.GetType().ToString() + ">: " + e.ToString(), true);
		}

		/// <summary>
		/// Write log msg
		/// </summary>
		/// <param name="e">Log message</param>
		public ErrorLogger(string e)
		{
			Log("<" + DateTime.Now.ToString() + ">: " + e, true);
		}

		/// <summary>
		/// Clean log file.
		/// </summary>
		public static void RefreshLog()
		{
			// Check directory if exists
			if(!Directory.Exists(defaultPath)){
				Directory.CreateDirectory(defaultPath);
			}
			// Opening with append false truncates the file to zero length.
			StreamWriter sw = new StreamWriter(FullFilePath, false);
			sw.Close();
		}

        private static void Log(string e, bool show)
        {
            if (!show)
                return;

            if (!Directory.Exists(defaultPath))
                Directory.CreateDirectory(defaultPath);

            string myFile = Path.Combine(defaultPath, fname);

			try
			{
				// Waits up to 300 ms; on timeout ApplicationException is thrown, caught below, and
				// the message is dropped.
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

						// Released only after the writer is closed so no other thread opens the
						// file while it is still held.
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
