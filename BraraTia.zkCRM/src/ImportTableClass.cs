/*
 * Imports rows from a source DataTable into Customer_List or Sales_Product_List records. The table
 * is either passed in or loaded by Tools.GetDataTable from a data file, source table and filter.
 * Start builds a caption-to-column lookup, then ImportFromDataTable copies each row's mapped
 * columns into a value map that ImportRow turns into a SqlRecord and saves. Progress goes out
 * through ImportRowEvent after each row, and a final "OK" or "Error:" message goes through
 * ImportEvent. Stop only sets a flag that is checked between rows.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace BraraTia.zkCRM
{
	public class ImportTableClass
	{
		private DataTable table;
		private string DataFile;		//导入文件
		private string SourceTable;		//导入表
		private string DestTable;		//导入到表
		private string Filter;			//导入过滤
		/// <summary>
		/// Keys are source column names; values are destination column captions, or an empty string
		/// to skip that column.
		/// </summary>
		private Hashtable MapFields;	//字段匹配
		private NameValueCollection MapDataFields;//反匹配字段
		private string[] SourceColumns;	//所有匹配字段

		//导入进度参数
		private int TotalRow;
		private int CurrentRow;

		public bool Stopped;
		public event ImportEventHandler ImportEvent;
		public event ImportRowEventHandler ImportRowEvent;

		public delegate void ImportEventHandler(string Message);
		public delegate void ImportRowEventHandler(int TotalRow, int CurrentRow, bool Succeed);

		public ImportTableClass(string dataFile, string sourceTable, string filter, Hashtable mapFields, string destTable)
		{
			DataFile = dataFile;
			SourceTable = sourceTable;
			Filter = filter;
			MapFields = mapFields;
			DestTable = destTable;
			// The column order follows Hashtable key enumeration, not the order the mappings were
			// added, so it also fixes the order of text in FullText.
			SourceColumns = new string[mapFields.Keys.Count];
			mapFields.Keys.CopyTo(SourceColumns,0);
		}
		
		//从DataTable导入
		public ImportTableClass(int mode, DataTable table, Hashtable mapFields, string destTable)
		{
			// DataFile, SourceTable and Filter stay null, so Start uses this table as given
			// instead of loading one.
			this.table = table;
			MapFields = mapFields;
			DestTable = destTable;
			SourceColumns = new string[mapFields.Keys.Count];
			mapFields.Keys.CopyTo(SourceColumns,0);
		}

		public void Start()
		{
			try
			{
				//获取源字段和目的字段的匹配列表，即使通过列显示名称匹配
				MapDataFields = new NameValueCollection();
				// The caption-to-name lookup is only filled for these two destination tables.
				if (DestTable == "Customer_List")
				{
					for (int i=0;i<AppObjects.CustomerColumnNames.Length;i++)
					{
						MapDataFields.Add(AppObjects.CustomerColumnCaptions[i], AppObjects.CustomerColumnNames[i]);
					}
				}
				else if (DestTable == "Sales_Product_List")
				{
					for (int i=0;i<AppObjects.ProductColumnNames.Length;i++)
					{
						MapDataFields.Add(AppObjects.ProductColumnCaptions[i], AppObjects.ProductColumnNames[i]);
					}
				}

				//If not import from DataTable
				if (table == null)
				{
					table = Tools.GetDataTable(DataFile,SourceTable,Filter);
				}
				TotalRow = table.Rows.Count;
				ImportFromDataTable(table);
				// The table is disposed here even when the caller supplied it.
				table.Dispose();
				
				OnImportEvent("OK");
			}
			catch (Exception ex)
			{
				OnImportEvent("Error:" + ex.Message);
			}
		}

		public void Stop()
		{
			Stopped = true;
		}

		private void ImportFromDataTable(DataTable table)
		{
			// One map is reused for every row; it must be cleared after each row because
			// Hashtable.Add throws on a duplicate key.
			Hashtable valueMap = new Hashtable();
			// Stopped is checked before each row, so Stop lets the current row finish.
			for (int r=0; (r<table.Rows.Count && !Stopped); r++)
			{
				for (int c=0;c<SourceColumns.Length; c++)
				{
					string fieldName = SourceColumns[c];
					// The lookup is by column name, so every mapped key must exist in the table.
					string value = table.Rows[r][fieldName].ToString().Trim();
					valueMap.Add(fieldName, value);
				}
				ImportRow(valueMap);
				valueMap.Clear();
			}
		}

		private void ImportRow(Hashtable valueMap)
		{
			SqlRecord rec = new SqlRecord(DestTable,0);
			string srcfield, destfield, fullText="";

			//初步检查是否有重复数据
			for (int c=0;c<SourceColumns.Length; c++)
			{
				srcfield = SourceColumns[c];
				destfield = MapFields[srcfield].ToString();
				if (destfield != "")
				{
					destfield = MapDataFields[destfield];
					// Destination columns ending in "Type" store the Id found by looking up the
					// text in a type table, not the text itself.
					if (destfield.EndsWith("Type"))
					{
						//动态添加业务类型数据项，此处未做同步检查
						object type = 0;
						string typeName = valueMap[srcfield].ToString();
						if (destfield == "AreaType" && DestTable == "Customer_List")
						{
							type = AppObjects.AccessDB.GetValue("Select Id From Customer_AreaType Where Name=" + SqlHelper.SqlStr(typeName), 0);
						}
						else if (destfield == "OriginType" && DestTable == "Customer_List")
						{
							type = AppObjects.AccessDB.GetValue("Select Id From Customer_OriginType Where Name=" + SqlHelper.SqlStr(typeName), 0);
						}
						else if (destfield == "Type" && DestTable == "Customer_List")
						{
							type = AppObjects.AccessDB.GetValue("Select Id From Customer_Type Where Name=" + SqlHelper.SqlStr(typeName), 0);
						}
						else if (destfield == "Type" && DestTable == "Sales_Product_List")
						{
							type = AppObjects.AccessDB.GetValue("Select Id From Sales_Product_Type Where Name=" + SqlHelper.SqlStr(typeName), 0);
						}
						valueMap[srcfield] = type;
						// The type name only goes into the full text when a positive Id was found.
						if ((int)type >0) fullText += typeName;
					}
					else
					{
						fullText += valueMap[srcfield].ToString();
					}
					rec[destfield] = valueMap[srcfield];
				}
			}
			// The row is counted before saving, so failed rows still advance the progress.
			CurrentRow++;
			if (DestTable == "Customer_List")
			{
				// Values are joined with no separator, e.g. "Acme" and "123" give "Acme123".
				rec["FullText"] = fullText;
				if (rec.Fields.Contains("Name"))
				{
					string name = rec["Name"].ToString().Trim();
					if (name != "")
					{
						string c;
						// Names with this prefix get "C" directly instead of going through
						// SpellHelper.
						if (name.StartsWith("重庆"))
						{
							c= "C";
						}
						else
						{
							c= BraraTia.Utils.SpellHelper.GetFirstLetters(name.Substring(0,1));
						}
						rec["Alpha"]= c.ToUpper();		//每条记录的拼音排序
					}
				}
				// Each imported customer gets a new number from Tools.GetFlowNumber.
				rec["Title"] = Tools.GetFlowNumber("Customer");
			}
			
			// A failed save is only reported through the row event and does not stop the import.
			bool Succeed = rec.Save();
			OnImportRow(Succeed);
		}


		private void OnImportRow(bool Succeed)
		{
			if (this.ImportRowEvent != null)
			{
				this.ImportRowEvent(this.TotalRow,this.CurrentRow,Succeed);
			}
		}

		private void OnImportEvent(string Message)
		{
			if (this.ImportEvent != null)
			{
				this.ImportEvent(Message);
			}
		}
	}
}
