using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Text.RegularExpressions;

namespace Valmebex.Correlators.Entities
{
	/// <summary>
	/// Singleton whose public static methods queue entries. A background thread writes them to a
	/// daily text file or a binary-data file, keeping at most MaxLogFiles older log files.
	/// </summary>
	public class ApplicationLog
	{
		//The instantiated instance of this class
		private static ApplicationLog m_Log = new ApplicationLog();

		//File extension identifier
		private const string m_strExt = "log";
		
		//Log file viewing filter.  
		//NOTE the secrect assumption here, no one wants to see anything but log files!
		private const string m_strFilter = "*." + m_strExt;

		//See App.Config documentation
		private string m_strLocation = "\\Valmebex\\Log";

		//See App.Config documentation
		private const string m_strConfigSection = "Application Log";

		//See App.Config documentation
		private const string m_strConfigLocation = "Loctation";

		//File system watcher for new log files
		private FileSystemWatcher m_FileWatcher;

		//Holds the file name one is logging to
		private string m_strFile = "";

		//Threaded processing message queue
		private ArrayList m_Messages = new ArrayList();

		//Threaded processing message processor
		private Thread m_MsgThread;

		//Stream writer for writing to file
		private TextWriter m_File;

		//Date this log file is being shared to
		private DateTime m_dtFileDate;

		//See App.Config documentation
		private bool m_ConsoleDump;

		//Binary file for data transferred in Message(byte[])
		private FileStream m_BinaryFileStream = null;

		//See App.Config documentation
		private int m_nMaxLogFiles = 5;

		//Read only flag to show an exception message box when an exception is logged
		private static bool M_bShowExceptionMessageBox = false;

		/// <summary>
		/// If true, an exception message box will be shown instead of failing silently
		/// </summary>
		public static bool ShowExceptionMessageBox { set{ M_bShowExceptionMessageBox = value; }}

		/// <summary>
		/// The singleton instance of the application log reference
		/// </summary>
		private static ApplicationLog Instance{get{return m_Log;}}

		//True the log has been initialised
		private bool m_Initialised = false;
		
		/// <summary>
		/// Private constructor
		/// </summary>
		private ApplicationLog()
		{
		}

		/// <summary>
		/// Will dump log messages to the console, if ApplicationLog.ConsoleDump = true
		/// </summary>
		public bool ConsoleDump{get{return m_ConsoleDump;} set{m_ConsoleDump = value;}}

		/// <summary>
		/// Directory you want to log to
		/// (sets up a new log file in the new location )
		/// </summary>
		public static string Location{get{return Instance.m_strLocation;} set{Instance.SetLocation(value);}}

		/// <summary>
		/// The maximum log files to keep in the log file directory
		/// </summary>
		public int MaxLogFiles{get{return m_nMaxLogFiles;} set{m_nMaxLogFiles = value;}}

		/// <summary>
		/// Initialise log with current date
		/// </summary>
		private void Init()
		{
			m_dtFileDate = DateTime.Now;

			//Get a log file name
			m_strFile = FileName();

			// The directory has to exist before the FileSystemWatcher is built, because it throws
			// for a missing path.
			if(!Directory.Exists(m_strLocation))
			{
				Directory.CreateDirectory(m_strLocation);
			}

			//Find log files
			m_FileWatcher = new FileSystemWatcher(m_strLocation, m_strFilter);

			//Monitor for new log files
			m_FileWatcher.Created  += new FileSystemEventHandler(m_FileWatcher_Created);
			m_FileWatcher.EnableRaisingEvents = true;
			m_Initialised = true;
		}
		/// <summary>
		/// Log an exception
		///
		/// </summary>
		/// <param name="obj">The object from which this exception is raised</param>
		/// <param name="methodName">Method name, determine in __FUNCTION__</param>
		/// <param name="ex">The exception</param>
		public static void LogException(object obj, string methodName, Exception ex){Instance.Exception(obj, methodName, ex);}

		/// <summary>
		/// Write a log message
		/// </summary>
		/// <param name="obj">The object from which this log message was generated</param>
		/// <param name="methodName">Method name, determine in __FUNCTION__</param>
		/// <param name="message">The message to log</param>
		public static void Log(object obj, string methodName, string message){Instance.Message(obj, methodName, message);}

		/// <summary>
		/// Write a log message
		/// </summary>
		/// <param name="obj">The object from which this log message was generated</param>
		/// <param name="methodName">Method name, determine in __FUNCTION__</param>
		/// <param name="bytes">The message to log</param>
		public static void LogBinary(object obj, string methodName, byte[] bytes){Instance.Message(obj, methodName, bytes);}


		/// <summary>
		/// The log file format
		/// </summary>
		/// <returns>The file name of the log file</returns>
		private string FileName()
		{
			string sep = "\\";
			//if ending in \ then no need for another
			if(Location[Location.Length-1] == '\\')
				sep = "";

			// The file name is the long date string of m_dtFileDate, so all text entries from one
			// day share one file.
			return string.Format("{0}{1}{2}.{3}", Location, sep, m_dtFileDate.ToLongDateString(), m_strExt);
		}
		/// <summary>
		/// Open for writing
		/// </summary>
		private void Open()
		{
			lock(this)
			{
				// Opens in append mode, so reopening the same day's file adds to it. Purging runs
				// under the same lock as MessageList reads.
				m_File = new StreamWriter(m_strFile, true);
				PurgeFiles();
			}
		}

		/// <summary>
		/// Close the file
		/// </summary>
		private void Close()
		{
			if(m_BinaryFileStream != null)
			{
				m_BinaryFileStream.Flush();
				m_BinaryFileStream.Close();
				m_BinaryFileStream = null;
			}
		}

		/// <summary>
		/// File watcher handler
		/// </summary>
		/// <param name="sender">The sender of this event</param>
		/// <param name="e">The file system event</param>
		private void m_FileWatcher_Created(object sender, FileSystemEventArgs e)
		{
			PurgeFiles();
		}
		/// <summary>
		/// Purge any log files beyond the set maximum
		/// </summary>
		private void PurgeFiles()
		{
			// Any failure while listing or deleting is swallowed, so a file locked by another
			// process just stays until a later purge.
			try
			{
				ArrayList list = new ArrayList();

				//find each file in log folder
				foreach(string strPath in Directory.GetFiles(Location, m_strFilter))
				{
					// The current log file is never a candidate for deletion, so it is left out of
					// the sorted list.
					if(string.Compare(strPath, m_strFile) != 0)
					{
						//find the file
						bool bFound = false;
						FileInfo info = new FileInfo(strPath);
						//find where this file goes in the sorted list
						for(int nIndex = 0;nIndex < list.Count;nIndex ++)
						{
							//files are sorted oldest first
							if(info.CreationTime < ((FileInfo)list[nIndex]).CreationTime)
							{
								list.Insert(nIndex, info);
								bFound = true;
								break;
							}
						}
						if(!bFound)
						{
							list.Add(info);
						}
					}
				}
				if(list.Count > MaxLogFiles)
				{
					// Deletes from index 0 through Count - MaxLogFiles inclusive, so with 8 files
					// and a maximum of 5 it removes 4 and keeps 4 besides the current file.
					for(int nIndex = 0;nIndex <= list.Count - MaxLogFiles;nIndex ++)
					{
						File.Delete(((FileInfo)list[nIndex]).FullName);
					}
				}
			}
			catch
			{
				//dont worry about it...
			}
		}
		/// <summary>
		/// Set the directory to write log files to
		/// </summary>
		/// <param name="location">Directory to write log files to</param>
		private void SetLocation(string location)
		{
			m_strLocation = location;
			// Every change of location re-runs Init, which makes a new watcher and a new file name
			// for the new folder.
			Init();
			if(ConsoleDump)
			{
				Console.WriteLine("Logging to : " + m_strFile);
			}
		}
		/// <summary>
		/// Create a new message and add it to the message queue
		/// </summary>
		/// <param name="dtTime">Time of the message</param>
		/// <param name="strType">The name of the object calling this log</param>
		/// <param name="strMessage">The message</param>
		private void Message(DateTime dtTime, string strType, string strMessage)
		{
			lock(m_Messages)
			{
				if(!m_Initialised)
					Init();
				// Entries built from a string keep Bytes null, so Log writes them to the daily
				// text file and not to the binary file.
				m_Messages.Add(new AppLogMessage(dtTime, strType, strMessage));
				if(m_MsgThread == null)
				{
					m_MsgThread = Configuration.NewThread(new ThreadStart(ProcessMessageProc), "");
					m_MsgThread.Start();
				}
			}
		}
		/// <summary>
		/// Read the file and return an arraylist of the messages in the file
		/// </summary>
		/// <param name="nTotalMessages">The number of messages to return, if -1
		/// then all messages are returned</param>
		/// <returns>null if no messages in the log, or an incomplete list
		/// if less than nTotalMessages in the log</returns>
		private System.Collections.ArrayList MessageList(int nTotalMessages)
		{
			System.Collections.ArrayList list = new ArrayList();
			lock(this)
			{
				TextReader reader = null;
				string str;
				try
				{
					reader = new StreamReader(m_strFile, true);
					while(null != (str = reader.ReadLine()))
					{
						list.Add(str);
					}
					if(nTotalMessages != -1)
					{
						// Trims from the front so only the last nTotalMessages lines remain. A
						// count of zero returns an empty list.
						while(list.Count > nTotalMessages && list.Count > 0)
							list.RemoveAt(0);
					}
				}
				catch
				{
				}
				finally
				{
					if(reader != null)
					{
						reader.Close();
					}
				}

			}		
			return list;
		}
		/// <summary>
		/// Process exception
		/// </summary>
		/// <param name="ex">The exception</param>
		private void Error(Exception ex)
		{
			try
			{
				string str = ex.Message;
				// Throws when TargetSite is null, for example for an exception that was never
				// thrown. The catch below then drops the entry.
				str += "\r\n" + ex.TargetSite.ReflectedType.Name + "." + ex.TargetSite.Name + ";\r\n" + ex.Source + "\r\n";
				str += ex.GetType().ToString();

				Message(DateTime.Now, "Error", str);
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Log an exception
		///
		/// </summary>
		/// <param name="obj">The object from which this exception is raised</param>
		/// <param name="methodName">Method name, determine in __FUNCTION__</param>
		/// <param name="ex">The exception</param>
		private void Exception(object obj, string methodName, Exception ex)
		{
			string str = "Exception " + ex.ToString();
			Message(obj, methodName, str);
			Message(obj, methodName, "Stack: " + ex.StackTrace);
			if(M_bShowExceptionMessageBox)
			{
				// Shows a modal box on the caller's thread, so this call blocks until the box is
				// closed.
				System.Windows.Forms.MessageBox.Show(str, Language.Eureka_Digital);
			}
		}
		/// <summary>
		/// Log binary
		/// </summary>
		/// <param name="obj">The object from which this log message was generated</param>
		/// <param name="methodName">Method name, determine in __FUNCTION__</param>
		/// <param name="message">The message to log</param>
		public void Message(object obj, string methodName, byte[] message)
		{
			//curent time
			DateTime dtTime;
			string strType;

			lock(m_Messages)
			{
				if(!m_Initialised)
					Init();

				dtTime = DateTime.Now;
				strType = obj.GetType().Name + "." + methodName + " ";
				
				m_Messages.Add(new AppLogMessage(dtTime, strType, message));
				if(m_MsgThread == null)
				{
					m_MsgThread = new Thread(new ThreadStart(ProcessMessageProc));
					m_MsgThread.Start();
				}
			}
		}
		/// <summary>
		/// Process the messages in the message queue
		/// </summary>
		private void ProcessMessageProc()
		{
			bool bBinaryFileFlushed = false;
			// The count is read outside the lock. A message added after the loop sees zero but
			// before m_MsgThread is cleared finds the thread still set, so it waits until the next
			// message starts a new thread.
			while(m_Messages.Count > 0)
			{
				//process the first message
				AppLogMessage msg = null;
				lock(m_Messages)
				{
					msg = (AppLogMessage)m_Messages[0];
					// Once any binary message has been written in this run, the text writer is
					// left open at the end, not closed.
					bBinaryFileFlushed |= (msg.Bytes != null);
					m_Messages.RemoveAt(0);
				}

				//write the message
				if(msg != null)
				{
					Log(msg);
				}
			}

			// m_MsgThread is cleared only after the queue is seen empty, so the next queued
			// message starts a fresh processing thread.
			lock(m_MsgThread)
			{
				if(!bBinaryFileFlushed && m_File != null)
				{
					//close the file
					m_File.Close();
					m_File = null;
				}
				m_MsgThread = null;
			}
		}
		/// <summary>
		/// Create a log message from a string and add to the message queue
		/// </summary>
		/// <param name="obj">Object logging the message</param>
		/// <param name="methodName">Method in object logging the message</param>
		/// <param name="message">The Message to log</param>
		private void Message(object obj, string methodName, string message)
		{
			byte[] bytes;

			lock(m_Messages)
			{
				if(message == null)
				{
					return;
				}

				if(!m_Initialised)
					Init();

				//curent time
				DateTime dtTime = DateTime.Now;
				string strType = obj.GetType().Name + "." + methodName + " ";

				//create a byte array out of the string
				//to make identical to the binary message
				bytes = new byte[message.Length];
				int i = 0;
				foreach(char c in message)
				{
					// Characters above 255 do not fit in one byte and are stored as '?'.
					bytes[i] = c > 255 ? (byte)'?' : (byte)c;
					i ++;
				}

				m_Messages.Add(new AppLogMessage(dtTime, strType, bytes));
				if(m_MsgThread == null)
				{
					m_MsgThread = new Thread(new ThreadStart(ProcessMessageProc));
					m_MsgThread.Start();
				}
			}
		}
		/// <summary>
		/// Message processing class
		/// </summary>
		private class AppLogMessage
		{
			private DateTime m_dtTime;
			private string m_Message = "";
			private string m_Type = "";
			private byte[] m_Bytes = null;

			public AppLogMessage(DateTime time, string type, string msg)
			{
				m_dtTime = time;
				m_Type = type;
				m_Message = msg;
			}
			public AppLogMessage(DateTime time, string type, byte[] bytes)
			{
				m_dtTime = time;
				m_Type = type;
				m_Bytes = bytes;
			}

			public DateTime Time{get{return m_dtTime;}}
			public string Type{get{return m_Type;}}
			public string Message{get{return m_Message;}}
			public byte[] Bytes{get{return m_Bytes;}}
			public override string ToString ()
			{
				if(Type.Length > 0)
				{
					return string.Format("{0}\t{1}\t{2}", Time.ToString(), Type, Message);
				}
				else
					return string.Format("{0}\t{1}", Time.ToString(), Message);
			}
		}
		/// <summary>
		/// Write the message to the log file
		/// </summary>
		/// <param name="msg">Message object</param>
		private void Log(AppLogMessage msg)
		{
			try
			{
                if (msg.Bytes == null)
                {
					//Check for day change
                    if (m_dtFileDate.Date != DateTime.Now.Date)
                    {
						//New day so new file
						if(m_File != null)
						{
							m_File.Close();
							m_File = null;
						}
						Close();
						m_dtFileDate = DateTime.Now;
						m_strFile = FileName();
					}

                    //reopen if required
                    if(m_File == null)
					{
						Open();
					}
					
					//write message to disk
					string str = msg.ToString();
					m_File.WriteLine(str);
                    if (ConsoleDump)
                    {
						Console.WriteLine(str);
					}
				}
				else
				{
					//check day change
                    if (m_dtFileDate.Date != DateTime.Now.Date)
                    {
						if(m_BinaryFileStream != null)
						{
							//Log is out of date, close current
							m_BinaryFileStream.Close();
							m_BinaryFileStream = null;
						}
						if(m_File != null)
						{
							m_File.Close();
							m_File = null;
						}
						m_dtFileDate = DateTime.Now;
						m_strFile = FileName();
					}
					if(m_BinaryFileStream == null)
					{
						DateTime date = DateTime.Now;
						// The time text is made file-name friendly by turning ':' and '/' into
						// '.', so each new binary file is named from the moment it is opened.
						string strFileName = date.ToString();
						//replace bad chars with .
						strFileName = Regex.Replace(strFileName, ":", ".");
						strFileName = Regex.Replace(strFileName, "/", ".");

						string strDirectoryName = System.IO.Path.GetDirectoryName(m_strFile);

						System.IO.DirectoryInfo dir = new DirectoryInfo(strDirectoryName);
						if(!dir.Exists)
							dir.Create();

						string strFileDotTxt = strDirectoryName + "\\" + m_strExt + " " + strFileName + ".txt";

						// CreateNew throws if a file with this name already exists, for instance
						// when two binary files would open within the same second. The exception
						// is then logged through Error.
						m_BinaryFileStream = new FileStream(strFileDotTxt, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read);
					}

					string strDate = msg.Time.ToString() + "." + msg.Time.Millisecond + " " + msg.Type.ToString() + " ";
					byte[]typeAndTime = new byte[strDate.Length];
					int i = 0;
					foreach(char c in strDate)
					{
						typeAndTime[i] = Convert.ToByte(c);
						i ++;
					}

					m_BinaryFileStream.Write(typeAndTime, 0, typeAndTime.Length);
					m_BinaryFileStream.Write(msg.Bytes, 0, msg.Bytes.Length);
					// typeAndTime always ends in a space, so this branch always runs and every
					// binary entry is followed by CR LF. It reuses the header buffer, which holds
					// at least two bytes because of the date text.
					if(typeAndTime[typeAndTime.Length -1] != 10)
					{
						typeAndTime[0] = 13;
						typeAndTime[1] = 10;
					}
					m_BinaryFileStream.Write(typeAndTime, 0, 2);
					m_BinaryFileStream.Flush();
				}
			}
			catch(Exception exc)
			{
				Instance.Error(exc);
			}
		}
	}
}
