/*
 * Name-value store that keeps insertion order. The Hashtable holds the values and the ArrayList
 * records each name once, at its first assignment, so positional indexing and GetAllKeys follow
 * that order.
 */
using System;
using System.Collections;

namespace BraraTia.XmlObjects
{
	/// <summary>
	/// PropertyList 按加入顺序保存的名称值对
	/// </summary>
	public class PropertyList
	{
		private ArrayList mKeys = new ArrayList();
		private Hashtable mValues = new Hashtable();
		private string mNodeName = "PropertyList";

		public string NodeName
		{
			get { return mNodeName; }
			set { mNodeName = value; }
		}
		public int Count
		{
			get { return mKeys.Count; }
		}
		public void Add(string name,object value)
		{
			this[name] = value;
		}
		public string[] GetAllKeys()
		{
			return (string[])mKeys.ToArray(typeof(string));
		}
		public object this[int index]
		{
			get { return mValues[mKeys[index]]; }
		}
		/// <summary>
		/// 没有的名称返回null，赋值时加入
		/// </summary>
		public object this[string name]
		{
			get { return mValues[name]; }
			set
			{
				if ( !mValues.ContainsKey(name) )
				{
					// Assigning an existing name replaces its value in place, so A, B, then A
					// again leaves the keys A, B.
					mKeys.Add(name);
				}
				mValues[name] = value;
			}
		}
	}
}
