/*
 * File helpers. One gives the program's base directory, always ending in a separator so a file
 * name can be appended directly; the other reads a whole file as bytes.
 */
using System;
using System.IO;

namespace BraraTia.Utils
{
	public sealed class FileHelper
	{
		private FileHelper()
		{}

		// 当前程序所在目录，以目录分隔符结尾
		public static string CurrentProcessDirectory
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
					dir += Path.DirectorySeparatorChar;
				return dir;
			}
		}

		public static byte[] GetFileBytes(string fileName)
		{
			return File.ReadAllBytes(fileName);
		}
	}
}
