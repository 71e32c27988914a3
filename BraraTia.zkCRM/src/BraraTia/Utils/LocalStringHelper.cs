/*
 * Counts a string's GB2312 bytes. ASCII takes one byte and a Chinese character two, so "ab汉" gives
 * 4.
 */
using System.Text;

namespace BraraTia.Utils
{
	public sealed class LocalStringHelper
	{
		private static Encoding gb2312 = Encoding.GetEncoding("gb2312");

		private LocalStringHelper()
		{}

		// 按 GB2312 编码计算的字节长度
		public static int GBStrLen(string str)
		{
			return gb2312.GetByteCount(str);
		}
	}
}
