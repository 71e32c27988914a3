/*
 * Forwards SqlStr unchanged to SqlHelper.SqlStr for callers in BraraTia.Utils.
 */
namespace BraraTia.Utils
{
	public sealed class StringHelper
	{
		private StringHelper()
		{}

		// 与 SqlHelper.SqlStr 相同
		public static string SqlStr(string str)
		{
			return BraraTia.zkCRM.SqlHelper.SqlStr(str);
		}
	}
}
