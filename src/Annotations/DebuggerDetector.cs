using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace Annotations
{
    class DebuggerDetector
    {
        internal const uint ProcessQueryInformation = 0x400;
        internal const uint ProcessVmRead = 0x40;
        internal const int NoFlags = 0x0;
        private static bool debuggerWindowFound;
        [DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
        internal static extern void SetLastError(uint errorCode);
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int CloseHandle(IntPtr handle);
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
        internal static extern IntPtr OpenProcess(uint desiredAccess, int inheritHandle, uint processId);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
        internal static extern uint GetCurrentProcessId();
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string fileName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern NtQueryProcessInfoFunc ResolveQueryProcessInfo(IntPtr module, string procName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern QueryDebugPortFunc ResolveQueryDebugPort(IntPtr module, string procName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern RemoteDebuggerCheckFunc ResolveRemoteDebuggerCheck(IntPtr module, string procName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern IsDebuggerPresentFunc ResolveIsDebuggerPresent(IntPtr module, string procName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern OutputDebugStringFunc ResolveOutputDebugString(IntPtr module, string procName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern EnumWindowsFunc ResolveEnumWindows(IntPtr module, string procName);
        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
        internal static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);
        private static int CheckWindowClass(IntPtr wnd, IntPtr lParam)
        {
            string[] debuggerClassNames;
            string className;
            debuggerClassNames = new string[ResourceBuffer.ReadInt32(424)];
            debuggerClassNames[ResourceBuffer.ReadInt32(428)] = ResourceStrings.ReadInternedString(1977);
            className = GetWindowClassName(wnd);
            for (int i = ResourceBuffer.ReadInt32(432); i < debuggerClassNames.Length; i += ResourceBuffer.ReadInt32(448))
                if (string.Compare(className, debuggerClassNames[i], ResourceBuffer.ReadInt32(436) != 0) == 0)
                {
                    debuggerWindowFound = ResourceBuffer.ReadInt32(440) != 0;
                    return ResourceBuffer.ReadInt32(444);
                }
            return ResourceBuffer.ReadInt32(452);
        }
        internal static string GetWindowClassName(IntPtr hWnd)
        {
            StringBuilder className;
            className = new StringBuilder(ResourceBuffer.ReadInt32(456));
            GetClassName(hWnd, className, className.Capacity);
            return className.ToString();
        }
        internal static void ThrowIfDebuggerAttached()
        {
            if (IsDebuggerDetected())
            {
                string message;
                message = ResourceStrings.ReadInternedString(1992);
                throw new Exception(string.Format(ResourceStrings.ReadInternedString(2009), message));
            }
        }
        internal static bool IsDebuggerDetected()
        {
            IntPtr kernelModule;
            IsDebuggerPresentFunc isDebuggerPresent;
            uint processId;
            IntPtr processHandle;
            int debuggerPresent;
            RemoteDebuggerCheckFunc remoteDebuggerCheck;
            bool closeHandleFailed;
            IntPtr userModule;
            EnumWindowsFunc enumWindows;
            try
            {
                if (Debugger.IsAttached)
                    return ResourceBuffer.ReadInt32(460) != 0;
                kernelModule = LoadLibrary(ResourceStrings.ReadInternedString(2136));
                isDebuggerPresent = ResolveIsDebuggerPresent(kernelModule, ResourceStrings.ReadInternedString(2161));
                if (isDebuggerPresent != null)
                    if (isDebuggerPresent() != 0)
                        return ResourceBuffer.ReadInt32(464) != 0;
                processId = GetCurrentProcessId();
                processHandle = OpenProcess((uint)ResourceBuffer.ReadInt32(468), ResourceBuffer.ReadInt32(472), processId);
                if (processHandle != IntPtr.Zero)
                    try
                    {
                        remoteDebuggerCheck = ResolveRemoteDebuggerCheck(kernelModule, ResourceStrings.ReadInternedString(2196));
                        if (remoteDebuggerCheck != null)
                        {
                            debuggerPresent = ResourceBuffer.ReadInt32(476);
                            if (remoteDebuggerCheck(processHandle, ref debuggerPresent) != 0 && debuggerPresent != 0)
                                return ResourceBuffer.ReadInt32(480) != 0;
                        }
                    }
                    finally
                    {
                        CloseHandle(processHandle);
                    }
                closeHandleFailed = ResourceBuffer.ReadInt32(484) != 0;
                try
                {
                    CloseHandle(new IntPtr(ResourceBuffer.ReadInt32(488)));
                }
                catch
                {
                    closeHandleFailed = ResourceBuffer.ReadInt32(492) != 0;
                }
                if (closeHandleFailed)
                    return ResourceBuffer.ReadInt32(496) != 0;
                try
                {
                    userModule = LoadLibrary(ResourceStrings.ReadInternedString(2249));
                    enumWindows = ResolveEnumWindows(userModule, ResourceStrings.ReadInternedString(2270));
                    if (enumWindows != null)
                    {
                        debuggerWindowFound = ResourceBuffer.ReadInt32(500) != 0;
                        enumWindows(CheckWindowClass, IntPtr.Zero);
                        if (debuggerWindowFound)
                            return ResourceBuffer.ReadInt32(504) != 0;
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            return ResourceBuffer.ReadInt32(508) != 0;
        }
        [StructLayout(LayoutKind.Sequential)]
        internal class ProcessBasicInformation
        {
            internal IntPtr Reserved1;
            internal IntPtr PebBaseAddress;
            internal IntPtr Reserved2First;
            internal IntPtr Reserved2Second;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;
        }
        internal delegate int EnumWindowsFunc(WindowEnumCallback lpEnumFunc, IntPtr lParam);
        internal delegate int NtQueryProcessInfoFunc(IntPtr ProcessHandle, int ProcessInformationClass, ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);
        internal delegate void OutputDebugStringFunc([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);
        internal delegate int RemoteDebuggerCheckFunc(IntPtr hProcess, ref int pbDebuggerPresent);
        internal delegate int IsDebuggerPresentFunc();
        internal delegate int WindowEnumCallback(IntPtr wnd, IntPtr lParam);
        internal delegate int QueryDebugPortFunc(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);
    }
}
