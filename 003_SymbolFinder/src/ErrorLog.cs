/*
 * Writes messages to the Windows Application event log under the "First Keys" source, creating
 * that source when it is missing. WriteExceptionEntry first saves the time, message and exception
 * text to a numbered .log file in C:\ and then appends that file's path to the message before
 * logging it. Errors inside either step are caught and not passed on.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace SymbolFinder
{
	public static class ErrorLog
    {
		public static void WriteEntry(string message, EventLogEntryType type)
		{
			if (string.IsNullOrEmpty(message))
			{
				return;
			}

			// Looking up or creating an event source can fail without enough rights. In that case
			// the entry is dropped rather than written.
			try
			{
				if (!EventLog.SourceExists("First Keys"))
				{
					EventLog.CreateEventSource("First Keys", "Application");
				}
			}
			catch
			{
				return;
			}

			try
			{
				EventLog.WriteEntry("First Keys", message, type);
			}
			catch
			{
			}

		}

        public static void WriteExceptionEntry(string message, Exception exception, EventLogEntryType type)
        {
            DateTime now = DateTime.Now;
            try
            {
                string path = "C:\\";
                DirectoryInfo logFolder = new DirectoryInfo(path);
                FileInfo[] logs = logFolder.GetFiles("*.log");
                // Numbering starts at 1 and rises for each .log file whose name contains today's
                // date string. With two such files the new name is that date followed by "
                // Exception 003.log".
                int index = 1;
                foreach (FileInfo log in logs)
                {
                    if (log.Name.Contains(now.ToString("yyyyMMdd")))
                    {
                        index++;
                    }
                }
                string name = now.ToString("yyyyMMdd") + " Exception " + String.Format("{0:D3}", index) + ".log";
                FileInfo logFile = new FileInfo(Path.Combine(logFolder.FullName, name));
                using (StreamWriter writer = new StreamWriter(logFile.FullName))
                {
                    writer.WriteLine(now);
                    writer.WriteLine(message);
                    writer.WriteLine(exception.ToString());
                }
                // The path is appended only when the file write succeeded. Otherwise the bare
                // message is logged.
                message = message + "\nException log file saved: " + logFile.FullName;
            }
            catch
            {

            }

            WriteEntry(message, type);
        }
	}
}
