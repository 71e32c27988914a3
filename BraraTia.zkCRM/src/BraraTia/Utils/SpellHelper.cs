/*
 * Replaces each character with a pinyin initial by encoding it in GB2312 and finding which range
 * of the code table its two-byte value falls in. All other characters are kept.
 */
using System.Text;

namespace BraraTia.Utils
{
	public sealed class SpellHelper
	{
		// GB2312 一级汉字按拼音排序，各声母的起始区位码
		private static int[] codes = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
		private static string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
		private static Encoding gb2312 = Encoding.GetEncoding("gb2312");

		private SpellHelper()
		{}

		// 取汉字拼音首字母，其他字符原样保留
		public static string GetFirstLetters(string str)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in str)
			{
				char letter = c;
				byte[] b = gb2312.GetBytes(c.ToString());
				if (b.Length == 2)
				{
					int code = b[0] * 256 + b[1];
					for (int i = 0; i < letters.Length; i++)
					{
						// A code of 45300 lies between 45253 and 45761, giving 'B'. Codes below
						// the first entry, or at or above the last one, keep the character.
						if (code >= codes[i] && code < codes[i + 1])
							letter = letters[i];
					}
				}
				sb.Append(letter);
			}
			return sb.ToString();
		}
	}
}
