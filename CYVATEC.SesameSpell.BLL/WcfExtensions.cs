/*
 * Runs a piece of work on a WCF client, then closes it, aborting the client and logging when
 * anything throws. Communication and timeout errors are logged and swallowed after Abort. Other
 * exceptions are logged, aborted and rethrown to the caller. WriteLog appends a timestamped line
 * to a per-day text file under the application's "log" folder and ignores any error it meets.
 */
using System;
using System.ServiceModel;

namespace CYVATEC.SesameSpell.BLL
{
    /// <summary>
    /// WCF通讯扩展类
    /// </summary>
    public static class WcfExtensions
    {
        /// <summary>
        /// 使用Using确保通讯异常
        /// </summary>
        public static void Using<T>(this T client, Action<T> work) where T : ICommunicationObject
        {
            try
            {
                work(client);
                // Close runs only after the work succeeds; if Close itself throws, the handlers
                // below abort the client.
                client.Close();
            }
            catch (CommunicationException ex)
            {
                WriteLog(ex.Message.ToString() + " Source:" + ex.Source + " TargetSite:" + ex.TargetSite + " InnerException:" + ex.InnerException);
                // Abort tears the channel down without the graceful close that a faulted channel
                // cannot complete.
                client.Abort();
            }
            catch (TimeoutException ex)
            {
                WriteLog(ex.Message.ToString() + " Source:" + ex.Source + " TargetSite:" + ex.TargetSite + " InnerException:" + ex.InnerException);
                client.Abort();
               
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message.ToString() + " Source:" + ex.Source + " TargetSite:" + ex.TargetSite + " InnerException:" + ex.InnerException);
                //写入日志
                client.Abort();
                // A bare throw keeps the original stack trace for the caller.
                throw; 
            }
        }

        #region 服务日志处理
        /// <summary>
        /// 服务日志处理
        /// </summary>
        /// <param name="LogStr"></param>
        private static void WriteLog(string LogStr)
        {
            System.IO.StreamWriter sr = null;
            try
            {
                // The prefix has millisecond precision, as in "14:05:09:123".
                LogStr = System.DateTime.Now.ToString("HH:mm:ss:fff") + "　" + LogStr;
                string path = AppDomain.CurrentDomain.BaseDirectory + "log";

                // The file is named by year-month-day, so each day starts a new file.
                path = path + "\\" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt";

                if (System.IO.File.Exists(path))
                {
                    // Encoding.Default writes in the system's ANSI code page.
                    sr = new System.IO.StreamWriter(path, true, System.Text.Encoding.Default);
                }
                else
                {
                    // No file exists yet, so a new one is created for the day.
                    sr = new System.IO.StreamWriter(path, false, System.Text.Encoding.Default);
                }

                sr.WriteLine(LogStr);
            }
            catch { }
            finally
            {
                if (sr != null)
                {
                    // Runs in finally, so the file handle is released even if WriteLine fails.
                    sr.Close();
                }
            }
        }
        #endregion
    }
}
