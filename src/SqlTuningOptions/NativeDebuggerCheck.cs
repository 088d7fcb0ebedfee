using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace SqlTuningOptions
{
    internal class NativeDebuggerCheck
    {
        internal const uint ProcessQueryLimitedInformation = 0x0400;
        internal const uint ProcessDupHandleAccess = 0x0040;
        internal const int Zero = 0;

        static bool checkResult = false;

        [StructLayout(LayoutKind.Sequential)]
        internal class ProcessBasicInformation
        {
            internal IntPtr ExitStatus;
            internal IntPtr PebBaseAddress;
            internal IntPtr AffinityMask;
            internal IntPtr BasePriority;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;
        }

        [DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
        internal static extern void SetLastError(UInt32 dwErrCode);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
        internal static extern IntPtr OpenProcess(UInt32 dwDesiredAccess, int bInheritHandle, UInt32 dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
        internal static extern UInt32 GetCurrentProcessId();

        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string dllname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern NtQueryInformationProcessDelegate GetNtQueryInformationProcess(IntPtr hModule, string procname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern NtQueryProcessDebugPortDelegate GetNtQueryProcessDebugPort(IntPtr hModule, string procname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern CheckRemoteDebuggerPresentDelegate GetCheckRemoteDebuggerPresent(IntPtr hModule, string procname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern IsDebuggerPresentDelegate GetIsDebuggerPresent(IntPtr hModule, string procname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern OutputDebugStringDelegate GetOutputDebugString(IntPtr hModule, string procname);

        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern EnumWindowsDelegate GetEnumWindows(IntPtr hModule, string procname);

        internal delegate int EnumWindowsDelegate(WindowEnumCallback lpEnumFunc, IntPtr lParam);
        internal delegate int NtQueryInformationProcessDelegate(
                               IntPtr ProcessHandle,
                               int ProcessInformationClass,
                               ProcessBasicInformation ProcessInformation,
                               uint ProcessInformationLength,
                               out uint ReturnLength);
        internal delegate void OutputDebugStringDelegate([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);
        internal delegate int CheckRemoteDebuggerPresentDelegate(IntPtr hProcess, ref int pbDebuggerPresent);
        internal delegate int IsDebuggerPresentDelegate();
        internal delegate int WindowEnumCallback(IntPtr wnd, IntPtr lParam);
        internal delegate int NtQueryProcessDebugPortDelegate(
            IntPtr ProcessHandle,
            int ProcessInformationClass,
            out uint debugPort,
            uint ProcessInformationLength,
            out uint ReturnLength
        );

        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
        internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        private static int EnumWindowsCallback(IntPtr hWnd, IntPtr lParam)
        {
            string[] wndClassesToFind = new string[] { ResourceStringReader.ReadString(9302) };
            string wndClass = GetWindowClassName(hWnd);

            foreach (var className in wndClassesToFind)
            {
                if (string.Compare(wndClass, className, false) == 0)
                {
                    checkResult = true;
                    return 0;
                }
            }

            return 1;
        }

        internal static string GetWindowClassName(IntPtr wnd)
        {
            StringBuilder sb = new StringBuilder(EmbeddedDataReader.ReadInt32(4892));
            GetClassName(wnd, sb, sb.Capacity);
            return sb.ToString();
        }

        internal static void ThrowIfDebuggerAttached()
        {
            if (IsDebuggerAttached())
            {
                string action = ResourceStringReader.ReadString(9317);
                throw new Exception(string.Format(ResourceStringReader.ReadString(9334), action));
            }
        }

        internal static bool IsDebuggerAttached()
        {
            try
            {
                if (Debugger.IsAttached)
                {
                    return true;
                }

                IntPtr kernel32 = LoadLibrary("kernel32.dll");

                IsDebuggerPresentDelegate isDebuggerPresent =
                    GetIsDebuggerPresent(kernel32, ResourceStringReader.ReadString(9486));

                if (isDebuggerPresent != null)
                {
                    if (isDebuggerPresent() != 0)
                    {
                        return true;
                    }
                }

                UInt32 currentProcessId = GetCurrentProcessId();
                IntPtr handle = OpenProcess(ProcessQueryLimitedInformation | ProcessDupHandleAccess, 0, currentProcessId);

                if (handle != IntPtr.Zero)
                {
                    try
                    {
                        CheckRemoteDebuggerPresentDelegate checkRemoteDebuggerPresent
                            = GetCheckRemoteDebuggerPresent(kernel32, "CheckRemoteDebuggerPresent");

                        if (checkRemoteDebuggerPresent != null)
                        {
                            int debuggerPresent = 0;
                            if (checkRemoteDebuggerPresent(handle, ref debuggerPresent) != 0 && debuggerPresent != 0)
                            {
                                return true;
                            }
                        }
                    }
                    finally
                    {
                        CloseHandle(handle);
                    }
                }

                bool outp = false;
                try
                {
                    CloseHandle(new IntPtr(EmbeddedDataReader.ReadInt32(4924)));
                }
                catch
                {
                    outp = true;
                }

                if (outp)
                {
                    return true;
                }

                try
                {
                    IntPtr user32 = LoadLibrary("user32.dll");
                    var enumWindows = GetEnumWindows(user32, "EnumWindows");
                    if (enumWindows != null)
                    {
                        checkResult = false;
                        int enumWindowsCallbackResult = enumWindows(EnumWindowsCallback, IntPtr.Zero);
                        if (checkResult)
                        {
                            return true;
                        }
                    }
                }
                catch { }
            }
            catch { }
            return false;
        }
    }
}
