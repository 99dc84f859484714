/*
 * Downloads a source address into a target path by fetching it into a sibling ".tmp" file and
 * replacing the target only after the transfer succeeds, so a failed download leaves any earlier
 * target untouched. Main returns 0 on success, 1 when there aren't exactly two arguments, and 2
 * when any step throws. Every attempt that passes the argument check ends with WriteLog recording
 * its outcome, and the log is replaced each time.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace downloader
{
    /// <summary>
    /// 应用程序的主入口点。
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Arguments are the address, then the target path; this early return writes no log,
            // since WriteLog needs both values.
            if (args.Length != 2)
            {//参数错误
                return 1;
            }
            try
            {
                using (WebClient wc = new WebClient())
                {
                    string tempFileName = args[1] + ".tmp";
                    // Removes a temporary file left over from an earlier attempt before
                    // downloading into that name.
                    if (System.IO.File.Exists(tempFileName))
                    {
                        System.IO.File.Delete(tempFileName);
                    }
                    wc.DownloadFile(args[0], tempFileName);
                    // File.Move throws if the target exists, which is why the old target is
                    // deleted first, once the download has succeeded.
                    if (System.IO.File.Exists(args[1]))
                    {
                        System.IO.File.Delete(args[1]);
                    }
                    System.IO.File.Move(tempFileName, args[1]);
                    WriteLog(args[0], args[1]);
                    return 0;//成功
                }
            }
            catch (Exception ex)
            {
                // Both args entries exist here, because the length check returns before the try
                // starts.
                WriteLog(args[0], args[1], ex);
                return 2;//失败
            }
        }
        private static void WriteLog(string address, string fileName, Exception ex = null)
        {
            string logFilePath = Application.ExecutablePath + ".log";
            try
            {
                // WriteAllText starts the log afresh, so it holds only the latest attempt, and the
                // following lines append to it.
                System.IO.File.WriteAllText(logFilePath, "[downloader]" + Environment.NewLine, System.Text.Encoding.Default);
                System.IO.File.AppendAllText(logFilePath, "Address = \"" + address + "\"" + Environment.NewLine, System.Text.Encoding.Default);
                System.IO.File.AppendAllText(logFilePath, "FileName = \"" + fileName + "\"" + Environment.NewLine, System.Text.Encoding.Default);
                if (ex == null)
                {              
                    System.IO.File.AppendAllText(logFilePath, "ResultCode = 0" + Environment.NewLine, System.Text.Encoding.Default);
                    System.IO.File.AppendAllText(logFilePath, "ResultMessage = \"下载成功。\"" + Environment.NewLine, System.Text.Encoding.Default);
                }
                else
                {
                    // The exception's HResult serves as the result code, and double quotes in the
                    // message become single quotes so the quoted value stays well formed.
                    System.IO.File.AppendAllText(logFilePath, "ResultCode = " + ex.HResult + Environment.NewLine, System.Text.Encoding.Default);
                    System.IO.File.AppendAllText(logFilePath, "ResultMessage = \"" + ex.Message.Replace("\"", "'") + "\"" + Environment.NewLine, System.Text.Encoding.Default);
                }
                System.IO.File.AppendAllText(logFilePath, Environment.NewLine, System.Text.Encoding.Default);
            }
            catch (Exception)
            {
                // A log that can't be written (a read-only folder) leaves the exit code to tell the result.
            }
        }
    }
}
