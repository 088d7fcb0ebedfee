using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using static PlanAnalysis.EmbeddedBinaryReader;

namespace PlanAnalysis
{
  internal class NativeMethods
  {
    internal const uint MaxBufferSize = 1024;
    internal const uint SmallBufferSize = 64;
    internal const int NoFlags = 0;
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

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern QueryDebugPortDelegate GetProcAddressQueryDebugPort(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern CheckRemoteDebuggerDelegate GetProcAddressCheckRemoteDebugger(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern IsDebuggerPresentDelegate GetProcAddressIsDebuggerPresent(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern OutputDebugStringDelegate GetProcAddressOutputDebugString(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern QueryProcessInformationDelegate GetProcAddressQueryProcessInfo(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
    internal static extern EnumWindowsDelegate GetProcAddressEnumWindows(IntPtr module, string procName);

    [DllImport("user32", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
    internal static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

    private static int CheckWindowClass(IntPtr hWnd, IntPtr lParam)
    {
      var winternal = new string[] { ResourceStrings.DecodeString(45963) };
      var str1 = winternal;
      var strA = GetWindowClassName(hWnd);
      foreach (var strB in str1)
      {
        if (string.Compare(strA, strB, ReadInt32(3744) != 0) == 0)
        {
          debuggerWindowFound = ReadInt32(3748) != 0;
          return ReadInt32(3752);
        }
      }
      return ReadInt32(3760);
    }

    internal static string GetWindowClassName(IntPtr hWnd)
    {
      var builder = new StringBuilder(ReadInt32(3764));
      GetClassName(hWnd, builder, builder.Capacity);
      return builder.ToString();
    }

    internal static void ThrowIfDebugged()
    {
      if (IsDebuggerDetected())
        throw new Exception(string.Format(ResourceStrings.DecodeString(45995), ResourceStrings.DecodeString(45978)));
    }

    internal static bool IsDebuggerDetected()
    {
      try
      {
        if (Debugger.IsAttached) return ReadInt32(3768) != 0;
        var moduleHandle = LoadLibrary(ResourceStrings.DecodeString(46122));
        var isDebuggerPresent = GetProcAddressIsDebuggerPresent(moduleHandle, ResourceStrings.DecodeString(46147));
        if (isDebuggerPresent != null && isDebuggerPresent() != 0)
          return ReadInt32(3772) != 0;
        var processId = GetCurrentProcessId();
        var processHandle = OpenProcess((uint)ReadInt32(3776), ReadInt32(3780), processId);
        if (processHandle != IntPtr.Zero)
        {
          try
          {
            var checkRemoteDebugger = GetProcAddressCheckRemoteDebugger(moduleHandle, ResourceStrings.DecodeString(46182));
            if (checkRemoteDebugger != null)
            {
              int pbDebuggerPresent = ReadInt32(3784);
              if (checkRemoteDebugger(processHandle, ref pbDebuggerPresent) != 0 && pbDebuggerPresent != 0)
                return ReadInt32(3788) != 0;
            }
          }
          finally
          {
            CloseHandle(processHandle);
          }
        }
        bool isPresent = ReadInt32(3792) != 0;
        try
        {
          CloseHandle(new IntPtr(ReadInt32(3796)));
        }
        catch
        {
          isPresent = ReadInt32(3800) != 0;
        }
        if (isPresent) return ReadInt32(3804) != 0;
        try
        {
          var userModule = LoadLibrary(ResourceStrings.DecodeString(46235));
          var windowEnumerator = GetProcAddressEnumWindows(userModule, ResourceStrings.DecodeString(46256));
          if (windowEnumerator != null)
          {
            debuggerWindowFound = ReadInt32(3808) != 0;
            int arg = windowEnumerator(new NativeMethods.WindowEnumCallback(CheckWindowClass), IntPtr.Zero);
            if (debuggerWindowFound) return ReadInt32(3812) != 0;
          }
        }
        catch { }
      }
      catch { }
      return ReadInt32(3816) != 0;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal class ProcessInformationBlock
    {
      internal nint FirstValue;
      internal nint SecondValue;
      internal nint ThirdValue;
      internal nint FourthValue;
      internal nint FifthValue;
      internal nint SixthValue;
    }

    internal delegate int EnumWindowsDelegate(NativeMethods.WindowEnumCallback lpEnumFunc, IntPtr lParam);

    internal delegate int QueryDebugPortDelegate(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

    internal delegate int QueryProcessInformationDelegate(IntPtr ProcessHandle, int ProcessInformationClass, NativeMethods.ProcessInformationBlock ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

    internal delegate void OutputDebugStringDelegate([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

    internal delegate int CheckRemoteDebuggerDelegate(IntPtr hProcess, ref int pbDebuggerPresent);

    internal delegate int IsDebuggerPresentDelegate();

    internal delegate int WindowEnumCallback(IntPtr wnd, IntPtr lParam);
  }
}
