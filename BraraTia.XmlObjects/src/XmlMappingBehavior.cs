/*
 * Holds a static setting shared by the whole process, true by default, named for lower-case
 * boolean values.
 */
namespace BraraTia.XmlObjects
{
	/// <summary>
	/// XmlMappingBehavior 指示XML序列化的行为方式
	/// </summary>
	public class XmlMappingBehavior
	{
		public XmlMappingBehavior()
		{}
		#region BoolValueLowerCase 布尔值是否小写
		/// <summary>
		/// BoolValueLowerCase 布尔值是否小写
		/// </summary>
		public static bool BoolValueLowerCase = true;
		#endregion
	}
}
