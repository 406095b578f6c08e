using System;
using System.IO;
using System.Threading;

namespace Utilities.Diagnostic
{
	/// <summary>
	/// This class will log timer log messages
	/// </summary>
	public class TimerLogger
    {
		/// <summary>
		/// Name of the timer log file that every TimerLogger write goes to.
		/// </summary>
		protected static string fname = "timer.log";
        /// <summary>
        /// Reads ErrorLogger's static property, so the initial folder matches the error log's.
        /// </summary>
        internal static string defaultPath = ErrorLogger.CommonLogFilesDir;
        private static ReaderWriterLock rwl = new ReaderWriterLock();

		/// <summary>
		/// Constructor
		/// </summary>
		private TimerLogger()
		{

		}

		/// <summary>
		/// Get or set output file name
		/// </summary>
		public static string OutputFileName{
			get{return fname;}
			set{fname = value;}
		}

		/// <summary>
		/// Get default common log files directory
		/// </summary>
		public static string CommonLogFilesDir{
			get{return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Logs");}
		}
		
		/// <summary>
		/// Get or set log file directory
		/// </summary>
		public static string OutputDirectory
		{
			get{
					return defaultPath;
			}

			set{
					ErrorLogger.defaultPath = PerformanceLogger.defaultPath = TimerLogger.defaultPath = value;
			}
		}

		/// <summary>
		/// Combination of OutputDirectory & OutputFileName
		/// </summary>
		public static string FullFilePath
		{
			get{ return OutputDirectory + @"\" + OutputFileName;}
		}

		/// <summary>
		/// Log exception
		/// </summary>
		/// <param name="e">An exception object</param>
		public TimerLogger(System.Exception e)
		{
			Log("<" + DateTime.Now.ToString() + "><" + e.GetType().ToString() + ">: " + e.ToString());
		}

		/// <summary>
		/// Write log msg
		/// </summary>
		/// <param name="e">Log message</param>
		public TimerLogger(string e)
		{
			Log("<" + DateTime.Now.ToString() + ">: " + e);
		}

		/// <summary>
		/// Write log message
		/// </summary>
		/// <param name="str"></param>
		public static void WriteLine(string str)
		{
			// Static form for writing a line without constructing an instance.
			Log("<" + DateTime.Now.ToString() + ">: " + str);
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

			// Create file writer
			StreamWriter sw = new StreamWriter(FullFilePath, false);
			// Close file writer
			sw.Close();
		}

        private static void Log(string e)
        {
            if (!Directory.Exists(defaultPath))
                Directory.CreateDirectory(defaultPath);

            string myFile = Path.Combine(defaultPath, fname);

            try
            {
                // Create to write to the log file
                StreamWriter sw = null;
                try
                {
                    // Here the lock is acquired inside the try, so after a timeout the finally
                    // still calls ReleaseWriterLock without holding it; that throws
                    // ApplicationException, which the catch below also absorbs.
                    rwl.AcquireWriterLock(300);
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
                Console.WriteLine("Timer logger timeout");
			}
        }
	}
}
