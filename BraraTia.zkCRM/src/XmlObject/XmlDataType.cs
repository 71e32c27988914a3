/*
 * One entry of a type table, holding an integer Id and a name.
 */
using BraraTia.XmlObjects;

namespace BraraTia.zkCRM.XmlObject
{
	/// <summary>
	/// 类型表中的一项
	/// </summary>
	public class XmlDataType : XmlItem
	{
		public int Id;
		public string Name = "";
	}
}
