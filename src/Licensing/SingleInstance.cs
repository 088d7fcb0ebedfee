/*
 * Detects a second running copy through a named system mutex whose name comes from the
 * application's base directory. Copies started from different folders therefore normally get
 * different names. IsAlreadyRunning tries to open an existing mutex first, and if that fails it
 * creates one. The mutex is kept in a static field until Release closes it. Each outcome is
 * logged.
 */
using System;
using System.Threading;

namespace Licensing
{
    /// <summary>
    /// 单实例应用程序辅助类
    /// </summary>
    public class SingleInstance
    {
        /// <summary>
        /// Holds the opened or created mutex so it stays alive across calls. It is null until
        /// IsAlreadyRunning runs.
        /// </summary>
        private static Mutex _instance;

        public SingleInstance()
        {
        }

        private static string GetCurrentExePath()
        {
            // The mutex name is the base directory with two stored substrings removed.
            return AppDomain.CurrentDomain.BaseDirectory.Replace(ResourceStrings.ReadString(582), string.Empty).Replace(ResourceStrings.ReadString(356), string.Empty);
        }

        /// <summary>
        /// 判断程序是否已经运行
        /// </summary>
        public static bool IsAlreadyRunning()
        {
            string currentExePath = GetCurrentExePath();
            // The catch blocks below replace this starting value when no mutex can be opened.
            bool result = ResourceBytes.ReadInt32(644) != 0;
            try
            {
                // Succeeds when another process, or an earlier call in this process, has already
                // created a mutex with this name.
                _instance = Mutex.OpenExisting(currentExePath);
                FileLogger.Instance.LogTagged(ResourceStrings.ReadString(970), (RiskLevel)ResourceBytes.ReadInt32(648), string.Empty);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // No mutex with this name exists yet.
                result = ResourceBytes.ReadInt32(652) != 0;
                FileLogger.Instance.LogTagged(ResourceStrings.ReadString(1021), (RiskLevel)ResourceBytes.ReadInt32(656), string.Empty);
            }
            catch (UnauthorizedAccessException)
            {
                // A mutex with this name exists, but this user is not allowed to open it.
                result = ResourceBytes.ReadInt32(660) != 0;
                FileLogger.Instance.LogTagged(ResourceStrings.ReadString(1060), (RiskLevel)ResourceBytes.ReadInt32(664), string.Empty);
            }
            if (!result)
            {
                bool flag;
                // createdNew is false when another process created the mutex between the failed
                // open and this call. The initial-ownership flag comes from a stored integer.
                _instance = new Mutex(ResourceBytes.ReadInt32(668) != 0, currentExePath, out flag);
                if (flag)
                {
                    FileLogger.Instance.LogTagged(ResourceStrings.ReadString(1135), (RiskLevel)ResourceBytes.ReadInt32(672), string.Empty);
                }
                else
                {
                    FileLogger.Instance.LogTagged(ResourceStrings.ReadString(1170), (RiskLevel)ResourceBytes.ReadInt32(676), string.Empty);
                }
            }
            return result;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public static void Release()
        {
            if (_instance != null)
            {
                // Closes only this process's handle. The named mutex goes away once every handle
                // to it is closed.
                _instance.Close();
                FileLogger.Instance.LogTagged(ResourceStrings.ReadString(1215), (RiskLevel)ResourceBytes.ReadInt32(680), string.Empty);
            }
        }
    }
}
