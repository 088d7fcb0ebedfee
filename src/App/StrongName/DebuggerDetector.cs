namespace App.StrongName
{
	using System;
	using System.Text;
	using System.Diagnostics;
	using System.Runtime.InteropServices;


	internal class DebuggerDetector
	{
		internal const uint QueryAccessFlag = 0x00000400;
		internal const uint ReadAccessFlag = 0x00000040;
		internal const int ZeroValue = 0x00000000;

		private static bool isDaemon;

		[StructLayout(LayoutKind.Sequential)]
		internal class ProcessInfoBlock
		{
			internal IntPtr Reserved1;
			internal IntPtr Reserved2;
			internal IntPtr Reserved3;
			internal IntPtr Reserved4;
			internal IntPtr Reserved5;
			internal IntPtr Reserved6;
		}

		[DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
		internal static extern void SetLastError(uint dwErrorCode);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
		internal static extern int CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
		internal static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
		internal static extern uint GetCurrentProcessId();

		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

		internal delegate int EnumWindowsCallback(IntPtr wnd, IntPtr lParam);

		internal delegate int EnumWindowsFunc(EnumWindowsCallback lpEnumFunc, IntPtr lParam);

		internal delegate void DebugOutputString([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

		internal delegate int IsDebuggerPresentFunc();

		internal delegate int RemoteDebuggerCheck(IntPtr hProcess, ref int pbDebuggerPresent);

		internal delegate int QueryProcessInformation(IntPtr ProcessHandle, int ProcessInformationClass, ProcessInfoBlock ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

		internal delegate int QueryDebugPortFunc(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

		#region GetProcAddress

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string libraryName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern QueryProcessInformation GetProcAddressQueryInfo(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern QueryDebugPortFunc GetProcAddressQueryDebugPort(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern RemoteDebuggerCheck GetProcAddressRemoteCheck(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern IsDebuggerPresentFunc GetProcAddressIsDebugger(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern DebugOutputString GetProcAddressOutputDebug(IntPtr hModule, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, ExactSpelling = true)]
		internal static extern EnumWindowsFunc GetProcAddressEnumWindows(IntPtr hModule, string procName);

		#endregion

		#region private methods

		private static int CheckBlackListWindow(IntPtr wnd, IntPtr lParam)
		{
			string[] blacklistedWindows = new string[] { "OLLYDBG", "GBDYLLO", "PEDITOR", "ID" };

			string windowName = GetWindowClassName(wnd);
			foreach (string blacklisted in blacklistedWindows)
			{
				if (string.Compare(windowName, blacklisted, true) == 0)
				{
					isDaemon = true;
					return 0;
				}
			}
			return 0;
		}

		#endregion

		#region methods

		internal static string GetWindowClassName(IntPtr hWnd)
		{
			StringBuilder sb = new StringBuilder(256);
			int res = GetClassName(hWnd, sb, sb.Capacity);
			return sb.ToString();
		}

		internal static void ThrowIfDebugged()
		{
			if (IsDebuggerAttached())
			{
				string pid = Process.GetCurrentProcess().ProcessName;
				throw new Exception(string.Format("Invalid process '{0} detected. Self-destructing now!", pid));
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

				IntPtr hModuleKernel32 = LoadLibrary("kernel32.dll");
				//first technique using isdebuggerpresent
				var IsDebuggerPresentProc = GetProcAddressIsDebugger(hModuleKernel32, "IsDebuggerPresent");
				if (IsDebuggerPresentProc != null)
				{
					if (IsDebuggerPresentProc() != ZeroValue)
					{
						return true;
					}
				}

				uint currentProcessId = GetCurrentProcessId();
				IntPtr openHandle = OpenProcess(QueryAccessFlag | ReadAccessFlag, ZeroValue, currentProcessId);
				if (openHandle != IntPtr.Zero)
				{
					try
					{
						var checkRemoteDebugProc = GetProcAddressRemoteCheck(hModuleKernel32, "CheckRemoteDebuggerPresent");
						if (checkRemoteDebugProc != null)
						{
							int pbDebuggerPresent = ZeroValue;
							if (checkRemoteDebugProc(openHandle, ref pbDebuggerPresent) != ZeroValue && pbDebuggerPresent != ZeroValue)
							{
								return true;
							}
						}
					}
					finally
					{
						int last = CloseHandle(openHandle);
					}
				}

				bool isNotWinXpOs = false;
				try
				{
                    int lastt = CloseHandle(IntPtr.Zero);
				}
				catch
				{
					isNotWinXpOs = true;
				}

				if (isNotWinXpOs == true)
				{
					return true;
				}

				try
				{
					IntPtr hModuleNtdll = LoadLibrary("ntdll.dll");
					var ntqip = GetProcAddressEnumWindows(hModuleNtdll, "NtQueryInformationProcess");
					if (ntqip != null)
					{
						isDaemon = false;
						Int32 res = ntqip(new EnumWindowsCallback(CheckBlackListWindow), IntPtr.Zero);

						if (isDaemon)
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

		#endregion
	}
}
