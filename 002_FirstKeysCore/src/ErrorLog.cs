using System;
using System.Diagnostics;
using System.IO;

namespace FirstKeysCore
{
    //  Encapsulates both access to the local Windows Error Log, and the debug log file on the disk.  
    //  Numerous methods and locations to log events.

    public static class ErrorLog
    {
        #region  Constants and Vars        
        private const string _source  = "First Keys";
        private const string _logName = "Application";
        private static bool  _logInfoMessages = false;
        /// <summary>
        /// Cached after the first check so the event log source is looked up or created only once
        /// per process.
        /// </summary>
        private static bool? _sourceExists = null;
        #endregion

        /// <summary>
        /// Information messages are only logged when this is set to true.
        /// </summary>
        public static bool LogInfoMessages { get { return _logInfoMessages; } set { _logInfoMessages = value; } }

        /// <summary>
        /// Determines if we need to create/set up the event log source
        /// </summary>
        private static bool SourceExists
        {
            get 
            {
                if (_sourceExists != null) 
                    return (bool)_sourceExists;

                try
                { 
                    _sourceExists = EventLog.SourceExists(ErrorLog._source); 
                }
                catch
                { 
                    _sourceExists = false; 
                }

                if (_sourceExists == false)
                {
                    try
                    {
                        // Creating a source usually needs administrator rights; if that fails the
                        // cache stays false and event log writes are skipped.
                        EventLog.CreateEventSource(ErrorLog._source, ErrorLog._logName); 
                        _sourceExists = true;
                    }
                    catch
                    { 
                        _sourceExists = false; 
                    }
                }
                return (bool)_sourceExists; 
            }
        }

        /// <summary>
        /// Primary log - writes to the windows log file
        /// </summary>
        public static void WriteEntry(string message, EventLogEntryType type)
        {
            try
            {
                // Information messages are dropped unless LogInfoMessages is on, which keeps the
                // many calls in CurrentExercise cheap.
                if (type == EventLogEntryType.Information && !ErrorLog.LogInfoMessages) return;
                if (String.IsNullOrEmpty(message)) return;
                if (!SourceExists) return;
                
                EventLog.WriteEntry(_source, message, type);
            }
            catch {} // don't want a major crash here
        }

        //  When we catch an exception, call this to see that it gets passed to the logfile
        //  Write a second log file - which contains full stack trace.
        public static void WriteEntry(string message, Exception exception, EventLogEntryType type)
        {
            try
            {
                if (type == EventLogEntryType.Information && !ErrorLog._logInfoMessages) return;
                DateTime now = DateTime.Now;

	            // Read from the host's folder list, not the core, which may still be loading.
	            string logdir = FKCManager.FolderList[FolderList.FirstKeysFolderIds.ErrorFolder];
	            DirectoryInfo di = new DirectoryInfo(logdir);
	            FileInfo[] fi = di.GetFiles("*.log");
	            // Numbers the day's files from 1; two earlier files today give "yyyyMMdd Exception
	            // 003.log".
	            int marker = 1;
	            foreach (FileInfo f in fi)
	            {
		            if (f.Name.Contains(now.ToString("yyyyMMdd"))) marker++;
	            }

	            string Filename = now.ToString("yyyyMMdd") + " Exception " + String.Format("{0:D3}", marker) + ".log";
	            FileInfo fileInfo = new FileInfo(Path.Combine(di.FullName, Filename));
                using (StreamWriter writer = new StreamWriter(fileInfo.FullName))
                {
                    writer.WriteLine(now);  
                    writer.WriteLine(message);  
                    writer.WriteLine(exception.ToString());
                }

                // The event log entry points to the file that holds the full stack trace.
                message = message + "\nException log file saved: " + fileInfo.FullName;
                WriteEntry(message, type); 
            }
            // Without the file, the event log entry carries the exception itself.
            catch { WriteEntry(message + "\n" + exception, type); }
        }
    }
}
