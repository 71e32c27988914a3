/*
 * Platform helpers. ShellExecute opens a file, folder or link with Process.Start instead of the
 * Win32 call, and the other members declare the Win32 window lookup and the WM_COPYDATA types.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace BraraTia.Utils
{
	public sealed class Api
	{
		private Api()
		{}

		// 用系统默认程序打开文件、目录、网址或 mailto: 链接，成功时返回大于32的值
		public static int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd)
		{
			try
			{
				ProcessStartInfo info = new ProcessStartInfo(lpFile, lpParameters);
				info.UseShellExecute = true;
				info.WorkingDirectory = lpDirectory;
				if (Environment.OSVersion.Platform == PlatformID.Unix)
				{
					// Linux/Mono 下没有系统外壳，交给 xdg-open
					info = new ProcessStartInfo("xdg-open", "\"" + lpFile + "\"");
					// xdg-open runs directly with the quoted path as its only argument, replacing
					// the start info built above.
					info.UseShellExecute = false;
				}
				Process.Start(info);
				return 42;
			}
			catch (Exception)
			{
				// Any exception from starting the process, such as a missing file or program,
				// becomes 0 instead of propagating.
				return 0;
			}
		}

		// 以下为 Win32 接口：Linux/Mono 下没有 user32.dll，无法调用
		public const int WM_COPYDATA = 0x004A;

		public struct CopyDataStruct
		{
			public IntPtr dwData;
			public int cbData;
			[MarshalAs(UnmanagedType.LPStr)]
			public string lpData;
		}

		[DllImport("user32.dll")]
		public static extern int FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		public static extern int SendMessage(int hWnd, int Msg, int wParam, ref CopyDataStruct lParam);
	}
}
