/*
 * Writes text logs through one shared instance of BriralorLog, which getInstance creates on first
 * use. The instance keeps a level threshold and an optional folder override that every write path
 * reads. One long-lived writer is opened by StartLog, or lazily by the first WriteToLog call, and
 * stays open until CloseLog. The append methods instead open, write and close a file on each call,
 * under a folder taken from the assembly location or the override. All write methods catch
 * exceptions, returning false or doing nothing.
 */
using System;
using Microsoft.Win32;
using System.IO;

namespace Telvotia
{
    public class BriralorLog
    {
        //Log Level definition
        public const int LOG_ERROR   = 0;
        public const int LOG_WARNING = 1;
        public const int LOG_INFO    = 2;

        /// <summary>
        /// Holds the single instance that getInstance hands out; the constructor is private.
        /// </summary>
        public static BriralorLog m_instance;

        /// <summary>
        /// Long-lived writer shared by StartLog, WriteToLog, WriteToLogNoLineEnd, CloseLog and the
        /// finalizer; null means no file is open.
        /// </summary>
        private StreamWriter m_writer;
        //Default Log Level
        public int m_LogLevel;
        /// <summary>
        /// An empty string means the folder is derived from the assembly location; any other value
        /// replaces that folder.
        /// </summary>
        public string m_strLogFolder;
        public string m_strLogFileName;


        public void SetLogLevel(int nLevel)
        {
            m_LogLevel = nLevel;
        }

        public void LogError(string strText)
        {
            // Errors are written at every level, because LOG_ERROR (0) is the lowest threshold.
            WriteToLog(strText);
        }

        public void LogWarning(string strText)
        {
            if (m_LogLevel >= LOG_WARNING)
            {
                WriteToLog(strText);
            }
        }

        public void LogInfo(string strText)
        {
            // With m_LogLevel set to LOG_WARNING (1), this check fails and the text is dropped,
            // while LogWarning still writes.
            if (m_LogLevel >= LOG_INFO)
            {
                WriteToLog(strText);
            }
        }

        public void SetLogFolder(string strLogFolder)
        {
            m_strLogFolder = strLogFolder;
        }

        public void SetLogFileName(string strLogFileName)
        {
            m_strLogFileName = strLogFileName;
        }
        /// <summary>
        /// Starts at LOG_ERROR, so warnings and info are filtered out until SetLogLevel raises the
        /// level; on the machine named TELVOTIA a fixed folder override is set.
        /// </summary>
        private BriralorLog()
        {
            m_LogLevel = LOG_ERROR;
            m_strLogFolder = "";
            if (Environment.MachineName.ToString() == "TELVOTIA")
            {
                m_strLogFolder = @"e:\Telvotia\Temp_Log";
            }
            m_writer = null;
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static BriralorLog getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new BriralorLog();
            }

            return m_instance;
        }

        //
        // Return
        //  true    : Success
        //  false   : Fail
        public bool StartLog(String strFileName)
        {
            try
            {
                // If a file is already open, the new name is ignored and the current file keeps
                // receiving output.
                if (m_writer != null)
                {   // Already Start with Other Filename
                    return true;
                }
                string strFilePath = Path.GetDirectoryName(
                   System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

                // Use Same Thing Between Above and Below.  - One Backslash.  It's a mystery but it works.
                if (m_strLogFolder != "")
                {
                    strFilePath = m_strLogFolder;
                }
                // The directory of the CodeBase URI starts with "file:\"; removing it leaves a
                // plain file-system path.
                strFilePath = strFilePath.Replace(@"file:\", "");
                // This constructor overwrites an existing file rather than appending to it.
                m_writer = new StreamWriter(strFilePath + @"\" + strFileName);
                return true;
            }
            catch (Exception)
            {
                // Nop
                return false;
            }
        }

        //
        // Return
        //  true    : Success
        //  false   : Fail
        public bool WriteToLogNoLineEnd(String strText)
        {
            try
            {
                if (m_writer == null)
                {
                    // If StartLog fails, m_writer stays null, the next line throws, and the catch
                    // returns false.
                    StartLog("TelvotiaLog.txt");
                }
                m_writer.Write(strText);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool WriteToLog(String strText)
        {
            try
            {
                if (m_writer == null)
                {
                    StartLog("TelvotiaLog.txt");
                }
                m_writer.WriteLine(strText);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        public void WriteToLogAppend(string str, String fileName, int nLevel, bool bTimeStamp)
        {
            // Error-level messages go to both the Err and Log subfolders, each file named with the
            // day as yyMMdd plus "_" and fileName.
            if (nLevel == BriralorLog.LOG_ERROR)
            {
                SimpleWriteToLogAppend(str, @"Err\" + System.DateTime.Today.ToString("yyMMdd") + "_" + fileName, nLevel, bTimeStamp);                
            }
            SimpleWriteToLogAppend(str, @"Log\" + System.DateTime.Today.ToString("yyMMdd") + "_" + fileName, nLevel, bTimeStamp);
        }

        public void SimpleWriteToLogAppend(string str, string fileName, int nLevel = 0, bool bTimeStamp = true)
        {
            try
            {
                // Example: with m_LogLevel 1, a call at level 2 writes nothing, while one at level
                // 0 or 1 is written.
                if (nLevel <= m_LogLevel)
                {
                    string path = Path.GetDirectoryName(
                       System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

                    string parentPath;
                    // Use Same Thing Between Above and Below.  - One Backslash.  It's a mystery but it works.
                    path = path.Replace(@"file:\", "");

                    path += "\\";
                    // Adding a backslash and cutting at the last one gives back the same folder,
                    // so "C:\app" becomes "C:\app\" then "C:\app", and next "C:\app\Log".
                    parentPath = path.Substring(0, path.LastIndexOf("\\"));

                    parentPath += @"\Log";
                    if (m_strLogFolder!="")
                    {
                        parentPath = m_strLogFolder;
                    }
                    // The Log and Err prefixes in fileName become subfolders of parentPath, so
                    // the folder of the file itself is created.
                    path = parentPath + @"\" + fileName;
                    // Creates the folder that holds the file, including the Log or Err subfolder
                    // carried in fileName.
                    CreateDir(path.Substring(0, path.LastIndexOf("\\")));
                    // Opened in append mode and closed again on each call, so no handle stays open
                    // between messages.
                    StreamWriter sw = new StreamWriter(path, true);
                    if (bTimeStamp)
                    {
                        str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + str;
                    }
                    sw.WriteLine(str);
                    sw.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works out the same base folder as SimpleWriteToLogAppend but creates nothing, and
        /// returns an empty string if any step throws.
        /// </summary>
        public string GetLogFolder()
        {
            try
            {
                String path = Path.GetDirectoryName(
                   System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);

                String parentPath;
                // Use Same Thing Between Above and Below.  - One Backslash.  It's a mystery but it works.
                path = path.Replace(@"file:\", "");

                path += "\\";
                parentPath = path.Substring(0, path.LastIndexOf("\\"));

                parentPath += @"\Log";
                if (m_strLogFolder != "")
                {
                    parentPath = m_strLogFolder;
                }
                return parentPath;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public string GetLogFileName()
        {

            try
            {
                // When no name has been set the field is null, Length throws, and the catch also
                // returns "Log.txt".
                if (m_strLogFileName.Length > 0)
                {
                    return m_strLogFileName;
                }
                return "Log.txt";
            }
            catch (Exception)
            {
                return "Log.txt";
            }
        }


        // Full Path Filename in fileName;
        public void SimpleWriteToLogAppendFullPath(string str, string fileName, int nLevel, bool bTimeStamp)
        {
            try
            {
                if (nLevel <= m_LogLevel)
                {
                    // fileName is used as given; if its folder does not exist the constructor
                    // throws, and the empty catch discards the message.
                    StreamWriter sw = new StreamWriter(fileName, true);
                    if (bTimeStamp)
                    {
                        str = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + str;
                    }
                    sw.WriteLine(str);
                    sw.Close();                 
                }
            }
            catch (Exception )
            {
            }
        }


        //
        // Return
        //  true    : Success
        //  false   : Fail
        public bool CloseLog()
        {
            try
            {
                if (m_writer != null)
                {
                    m_writer.Close();
                    // Resetting to null lets a later WriteToLog reopen TelvotiaLog.txt through
                    // StartLog, which overwrites that file.
                    m_writer = null;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void CreateDir(string strPath)
        {
            // CreateDirectory also builds any missing parent folders, so nested Log\Err paths need
            // only this one call.
            if (Directory.Exists(strPath))
                return;
            Directory.CreateDirectory(strPath);
        }

        //
        // Destructor
        ~BriralorLog()
        {
            // Closes the shared writer during finalization if CloseLog was never called; any
            // exception is swallowed.
            try
            {
                if (m_writer != null)
                {
                    m_writer.Close();
                }
            }
            catch (Exception e)
            {
                // Nothing to do
                string strMsg = e.Message;
            }
        }
    }
}
