/*
 * Holds the application's settings as name-to-text pairs in a static cache mirrored by the
 * System_Settings table of the Access database. The first use of any member loads every row into
 * the cache, and the typed properties parse the cached text on each read. Each write updates the
 * cache first, then updates the table row, or inserts one when no row matched. Values are stored
 * as their ToString text, so a bool is kept as "True" or "False", which bool.Parse reads back.
 */
namespace BraraTia.zkCRM
{
	using System;
	using System.Data.OleDb;
	using System.Collections;
	using System.ComponentModel;
	
	using BraraTia.Utils;

	public class AppSettings
	{
		/// <summary>
		/// In-memory copy of System_Settings, keyed by Name. Reads never touch the database; only
		/// LoadValues refills it.
		/// </summary>
		private static Hashtable Options;
		public static bool InitDatabase;
		public static DateTime ShutdownTime;

		public static string AppSkin
		{
			get { return GetValue("AppSkin"); }
			set { SetValue("AppSkin", value); }
		}
		
		public static bool StartCoverScreen
		{
			// A key absent from the table reads as "", which bool.Parse and int.Parse reject, so
			// typed getters need their row to exist.
			get { return bool.Parse(GetValue("StartCoverScreen")); }
			set { SetValue("StartCoverScreen", value); }
		}

		public static bool StartCheckUpdate
		{
			get { return bool.Parse(GetValue("StartCheckUpdate")); }
			set { SetValue("StartCheckUpdate", value); }
		}
		
		public static string Password
		{
			get { return GetValue("Password"); }
			set { SetValue("Password", value); }
		}
		
		public static string Version
		{
			get { return GetValue("Version"); }
			set { SetValue("Version", value); }
		}
		
		public static int WindowWidth
		{
			get { return int.Parse(GetValue("WindowWidth")); }
			set { SetValue("WindowWidth", value); }
		}
		
		public static int WindowHeight
		{
			get { return int.Parse(GetValue("WindowHeight")); }
			set { SetValue("WindowHeight", value); }
		}
		
		public static int WindowTop
		{
			get { return int.Parse(GetValue("WindowTop")); }
			set { SetValue("WindowTop", value); }
		}
		
		public static int WindowLeft
		{
			get { return int.Parse(GetValue("WindowLeft")); }
			set { SetValue("WindowLeft", value); }
		}
		
		public static int WindowState
		{
			get { return int.Parse(GetValue("WindowState")); }
			set { SetValue("WindowState", value); }
		}
		
		public static bool PlaySound
		{
			get { return bool.Parse(GetValue("PlaySound")); }
			set { SetValue("PlaySound", value); }
		}
		
		public static bool FirstRun
		{
			get { return bool.Parse(GetValue("FirstRun")); }
			set { SetValue("FirstRun", value); }
		}
		
		public static string ClockStyle
		{
			get { return GetValue("ClockStyle"); }
			set { SetValue("ClockStyle", value); }
		}

		public static string Sn
		{
			get { return GetValue("Sn"); }
			set { SetValue("Sn", value); }
		}

		public static bool BackupEnabled
		{
			get { return bool.Parse(GetValue("BackupEnabled")); }
			set { SetValue("BackupEnabled", value); }
		}
		
		/// <summary>
		/// Read-only. An empty or missing value gives DateTime.MinValue; otherwise the text is
		/// parsed with the current culture.
		/// </summary>
		public static DateTime BackupLastDate
		{
			get 
			{
				string lastDate = GetValue("BackupLastDate");
				
				if (lastDate == "")
					return DateTime.MinValue;
				else
					return DateTime.Parse(lastDate);
			}
		}

		/// <summary>
		/// Runs on the first touch of any static member, so AppObjects.AccessDB must already be
		/// usable by then.
		/// </summary>
		static AppSettings()
		{
			Options = new Hashtable();
			LoadValues();
		}

		public AppSettings()
		{
		}

		private static string TableName
		{
			get { return "System_Settings"; }
		}

		public static void SetValues(Hashtable options)
		{
			if (options == null || options.Count == 0)
				return;

			string[] keys = new string[options.Count];
			options.Keys.CopyTo(keys, 0);

			for (int i=0; i<options.Count; i++)
				SetValue(keys[i], options[keys[i]]);
		}

		/// <summary>
		/// Value must be non-null, since ToString is called on it. The cache is updated even if the
		/// database write fails.
		/// </summary>
		public static void SetValue(string Key, object Value)
		{
			string value = Value.ToString();
		
			Options[Key] = value;
		
			int rows = AppObjects.AccessDB.Update(TableName, "CurrentValue", value, "Name=" + StringHelper.SqlStr(Key));
			// No row was updated, so the setting is inserted. The Select Top 1 from the same table
			// yields one row only if the table already has some row and the name is absent.
			if (rows == 0)
			{
				string ssql = "Insert Into System_Settings " + 
					"(Name,CurrentValue,DefaultValue) Select Top 1 " +
					"{0},{1},'' From System_Settings Where " +
					"Not Exists(Select * From System_Settings Where Name={0})";

				ssql = string.Format(ssql, SqlHelper.SqlStr(Key), SqlHelper.SqlStr(Value.ToString()));

				AppObjects.AccessDB.ExecuteNoQuery(ssql);
			}
		}

		public static string GetValue(string Key)
		{
			if (Options.ContainsKey(Key))
				return Options[Key].ToString();
			else
				return "";
		}

		/// <summary>
		/// Clears and refills the cache from the table. Column 0 is the key and CurrentValue is the
		/// value. Hashtable.Add throws if two rows share a name.
		/// </summary>
		public static void LoadValues()
		{
			Options.Clear();

			string ssql = "Select * From " + TableName;

			OleDbDataReader reader = AppObjects.AccessDB.GetDataReader(ssql);

			while (reader.Read())
			{
				string key = reader[0].ToString();

				Options.Add(key, reader["CurrentValue"]);
			}

			reader.Close();
		}
	}
}
