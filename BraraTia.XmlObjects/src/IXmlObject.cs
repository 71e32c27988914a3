/*
 * Contract for objects that load themselves from an XML file, optionally with an explicit text
 * encoding.
 */
using System;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// IXmlObject 可从XML文件载入的对象
	/// </summary>
	public interface IXmlObject
	{
		string XmlFile { get; set; }
		bool Load(string xmlFile);
		bool Load(string xmlFile,System.Text.Encoding encoding);
	}
}
