/*
 * Defines the help mapping database as a typed DataSet of five tables. Each table is a DataTable
 * subclass whose overrides make NewRow and cloning produce that table's own row class, which the
 * Add, Find and indexer members cast to. Four tables key on a single string column and expose Find
 * methods; Metadata has no key. Update merges another database into this one table by table,
 * importing only rows whose key is new. The row classes read and write their columns by name with
 * direct casts.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;

namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
	/// <summary>
	/// The help mapping database (typed DataSet): which help file and topic belongs to a control
	/// (Controls), to a control type (Types), the known help files (HelpFiles), one row of database
	/// data (Metadata) and when each control was last registered (ControlMetadata). Saved per help
	/// namespace as "&lt;namespace&gt;_map.xml" by DBCacheController.
	/// </summary>
	[ComVisible(true)]
	[Serializable]
	public class MappingDB : DataSet
	{
		/// <summary>
		/// Each field is the same instance that the constructor adds to Tables, so the typed
		/// properties and lookups by table name reach the same rows.
		/// </summary>
		private ControlsDataTable tableControls;
		private TypesDataTable tableTypes;
		private HelpFilesDataTable tableHelpFiles;
		private MetadataDataTable tableMetadata;
		private ControlMetadataDataTable tableControlMetadata;

		/// <summary>
		/// The names given to the base constructors are what the tables are found by in Tables and
		/// the element names they are written under as XML.
		/// </summary>
		public MappingDB()
		{
			DataSetName = "MappingDB";
			tableControls = new ControlsDataTable();
			Tables.Add(tableControls);
			tableTypes = new TypesDataTable();
			Tables.Add(tableTypes);
			tableHelpFiles = new HelpFilesDataTable();
			Tables.Add(tableHelpFiles);
			tableMetadata = new MetadataDataTable();
			Tables.Add(tableMetadata);
			tableControlMetadata = new ControlMetadataDataTable();
			Tables.Add(tableControlMetadata);
		}

		public ControlsDataTable Controls
		{
			get { return tableControls; }
		}

		public TypesDataTable Types
		{
			get { return tableTypes; }
		}

		public HelpFilesDataTable HelpFiles
		{
			get { return tableHelpFiles; }
		}

		public MetadataDataTable Metadata
		{
			get { return tableMetadata; }
		}

		public ControlMetadataDataTable ControlMetadata
		{
			get { return tableControlMetadata; }
		}

		/// <summary>
		/// Adds the rows of the other database whose key this one does not hold yet; existing rows
		/// are left as they are (the Metadata table has no key and is not taken over).
		/// </summary>
		public void Update(MappingDB other)
		{
			// Constraint checking is paused for the batch of imports, and the previous setting is
			// put back at the end; switching it on again re-checks every table and throws
			// ConstraintException if a row breaks a key.
			bool enforce = EnforceConstraints;
			EnforceConstraints = false;
			// UpdateTable reads PrimaryKey[0], and on a table without a key that index would be
			// out of range, which is why only the four keyed tables are passed.
			UpdateTable(HelpFiles, other.HelpFiles);
			UpdateTable(Types, other.Types);
			UpdateTable(Controls, other.Controls);
			UpdateTable(ControlMetadata, other.ControlMetadata);
			EnforceConstraints = enforce;
		}

		private static void UpdateTable(DataTable target, DataTable source)
		{
			foreach (DataRow row in source.Rows)
			{
				// The key value is looked up by the target's key column name, so source and target
				// need the same column names. For example, if this Controls holds "btnOk" and the
				// other holds "btnOk" and "btnCancel", only the "btnCancel" row is imported and
				// the existing "btnOk" keeps its topic.
				if (target.Rows.Find(row[target.PrimaryKey[0].ColumnName]) == null)
				{
					// ImportRow copies the row's values and row state into this table rather than
					// moving the row.
					target.ImportRow(row);
				}
			}
		}

		[Serializable]
		public class ControlsDataTable : DataTable, IEnumerable
		{
			public ControlsDataTable()
				: base("Controls")
			{
				Columns.Add("Name", typeof(string));
				Columns.Add("Type", typeof(string));
				Columns.Add("RangeFrom", typeof(string));
				Columns.Add("RangeTo", typeof(string));
				Columns.Add("Topic", typeof(string));
				Columns.Add("ParentName", typeof(string));
				Columns.Add("HelpFile", typeof(string));
				Columns.Add("HelpNamespace", typeof(string));
				// The key makes Name unique and non-null and is what FindByName searches.
				PrimaryKey = new DataColumn[] { Columns["Name"] };
			}

			public int Count
			{
				// Lets the table be walked with the indexer from 0 to Count-1.
				get { return Rows.Count; }
			}

			public ControlsRow this[int index]
			{
				get { return (ControlsRow)Rows[index]; }
			}

			/// <summary>
			/// Values are placed by position, so the argument order must match the column order set
			/// in the constructor.
			/// </summary>
			public ControlsRow AddControlsRow(string name, string type, string rangeFrom, string rangeTo, string topic, string parentName, string helpFile, string helpNamespace)
			{
				ControlsRow row = (ControlsRow)NewRow();
				row.ItemArray = new object[] { name, type, rangeFrom, rangeTo, topic, parentName, helpFile, helpNamespace };
				// A name already in the table makes Rows.Add throw ConstraintException while
				// constraints are enforced.
				Rows.Add(row);
				return row;
			}

			public ControlsRow FindByName(string name)
			{
				// Rows.Find returns null for an unknown name, and the cast passes that null
				// through.
				return (ControlsRow)Rows.Find(name);
			}

			/// <summary>
			/// Enumerates the untyped rows; each item is a ControlsRow and can be cast to it.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(ControlsRow);
			}

			/// <summary>
			/// Lets NewRow build a ControlsRow, which the casts in the indexer and AddControlsRow
			/// depend on.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ControlsRow(builder);
			}

			/// <summary>
			/// Clone and Copy create their table through this, so copies stay ControlsDataTable.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new ControlsDataTable();
			}
		}

		/// <summary>
		/// Columns are reached by name; a column holding DBNull makes its getter throw
		/// InvalidCastException, and a row is only created through the table's builder.
		/// </summary>
		public class ControlsRow : DataRow
		{
			internal ControlsRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			public string Type
			{
				get { return (string)this["Type"]; }
				set { this["Type"] = value; }
			}

			public string RangeFrom
			{
				get { return (string)this["RangeFrom"]; }
				set { this["RangeFrom"] = value; }
			}

			public string RangeTo
			{
				get { return (string)this["RangeTo"]; }
				set { this["RangeTo"] = value; }
			}

			public string Topic
			{
				get { return (string)this["Topic"]; }
				set { this["Topic"] = value; }
			}

			public string ParentName
			{
				get { return (string)this["ParentName"]; }
				set { this["ParentName"] = value; }
			}

			public string HelpFile
			{
				get { return (string)this["HelpFile"]; }
				set { this["HelpFile"] = value; }
			}

			public string HelpNamespace
			{
				get { return (string)this["HelpNamespace"]; }
				set { this["HelpNamespace"] = value; }
			}
		}

		[Serializable]
		public class TypesDataTable : DataTable, IEnumerable
		{
			public TypesDataTable()
				: base("Types")
			{
				Columns.Add("Type", typeof(string));
				Columns.Add("CallingByTypeAllowed", typeof(bool));
				Columns.Add("Topic", typeof(string));
				Columns.Add("HelpFile", typeof(string));
				// Types are unique by type name, which FindByType looks up.
				PrimaryKey = new DataColumn[] { Columns["Type"] };
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public TypesRow this[int index]
			{
				get { return (TypesRow)Rows[index]; }
			}

			/// <summary>
			/// Same positional rule as AddControlsRow: type, flag, topic, help file.
			/// </summary>
			public TypesRow AddTypesRow(string type, bool callingByTypeAllowed, string topic, string helpFile)
			{
				TypesRow row = (TypesRow)NewRow();
				row.ItemArray = new object[] { type, callingByTypeAllowed, topic, helpFile };
				Rows.Add(row);
				return row;
			}

			public TypesRow FindByType(string type)
			{
				// Returns null when the type is not listed.
				return (TypesRow)Rows.Find(type);
			}

			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(TypesRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new TypesRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new TypesDataTable();
			}
		}

		public class TypesRow : DataRow
		{
			internal TypesRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string Type
			{
				get { return (string)this["Type"]; }
				set { this["Type"] = value; }
			}

			public bool CallingByTypeAllowed
			{
				get { return (bool)this["CallingByTypeAllowed"]; }
				set { this["CallingByTypeAllowed"] = value; }
			}

			public string Topic
			{
				get { return (string)this["Topic"]; }
				set { this["Topic"] = value; }
			}

			public string HelpFile
			{
				get { return (string)this["HelpFile"]; }
				set { this["HelpFile"] = value; }
			}
		}

		[Serializable]
		public class HelpFilesDataTable : DataTable, IEnumerable
		{
			public HelpFilesDataTable()
				: base("HelpFiles")
			{
				Columns.Add("Name", typeof(string));
				Columns.Add("Extension", typeof(string));
				// Help files are unique by name; Extension is stored beside it and is not part of
				// the key.
				PrimaryKey = new DataColumn[] { Columns["Name"] };
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public HelpFilesRow this[int index]
			{
				get { return (HelpFilesRow)Rows[index]; }
			}

			public HelpFilesRow AddHelpFilesRow(string name, string extension)
			{
				HelpFilesRow row = (HelpFilesRow)NewRow();
				row.ItemArray = new object[] { name, extension };
				Rows.Add(row);
				return row;
			}

			public HelpFilesRow FindByName(string name)
			{
				return (HelpFilesRow)Rows.Find(name);
			}

			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(HelpFilesRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new HelpFilesRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				// Clones stay HelpFilesDataTable, as for the other tables.
				return new HelpFilesDataTable();
			}
		}

		public class HelpFilesRow : DataRow
		{
			internal HelpFilesRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			public string Extension
			{
				get { return (string)this["Extension"]; }
				set { this["Extension"] = value; }
			}
		}

		[Serializable]
		public class MetadataDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// No primary key is set, so this table accepts any number of rows, including
			/// duplicates, and offers no Find method.
			/// </summary>
			public MetadataDataTable()
				: base("Metadata")
			{
				Columns.Add("Created", typeof(System.DateTime));
				Columns.Add("Version", typeof(int));
				Columns.Add("RangeFrom", typeof(string));
				Columns.Add("RangeTo", typeof(string));
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public MetadataRow this[int index]
			{
				get { return (MetadataRow)Rows[index]; }
			}

			/// <summary>
			/// A row added here has Created and Version set from the arguments; a row whose
			/// value-typed column was never set reads as DBNull and fails the cast in MetadataRow.
			/// </summary>
			public MetadataRow AddMetadataRow(System.DateTime created, int version, string rangeFrom, string rangeTo)
			{
				MetadataRow row = (MetadataRow)NewRow();
				row.ItemArray = new object[] { created, version, rangeFrom, rangeTo };
				Rows.Add(row);
				return row;
			}

			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(MetadataRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new MetadataRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new MetadataDataTable();
			}
		}

		public class MetadataRow : DataRow
		{
			internal MetadataRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public System.DateTime Created
			{
				get { return (System.DateTime)this["Created"]; }
				set { this["Created"] = value; }
			}

			public int Version
			{
				get { return (int)this["Version"]; }
				set { this["Version"] = value; }
			}

			public string RangeFrom
			{
				get { return (string)this["RangeFrom"]; }
				set { this["RangeFrom"] = value; }
			}

			public string RangeTo
			{
				get { return (string)this["RangeTo"]; }
				set { this["RangeTo"] = value; }
			}
		}

		[Serializable]
		public class ControlMetadataDataTable : DataTable, IEnumerable
		{
			/// <summary>
			/// Keyed by control name like Controls, which lets Update match rows of both tables by
			/// the same name.
			/// </summary>
			public ControlMetadataDataTable()
				: base("ControlMetadata")
			{
				Columns.Add("Name", typeof(string));
				Columns.Add("LastAdded", typeof(System.DateTime));
				// LastAdded and HelpRequestCatchable are value-typed columns, so their getters
				// throw on DBNull like the other casts.
				Columns.Add("HelpRequestCatchable", typeof(bool));
				Columns.Add("GrabbersType", typeof(string));
				PrimaryKey = new DataColumn[] { Columns["Name"] };
			}

			public int Count
			{
				get { return Rows.Count; }
			}

			public ControlMetadataRow this[int index]
			{
				get { return (ControlMetadataRow)Rows[index]; }
			}

			/// <summary>
			/// Positional like the other Add methods: name, time last added, catchable flag,
			/// grabbers type.
			/// </summary>
			public ControlMetadataRow AddControlMetadataRow(string name, System.DateTime lastAdded, bool helpRequestCatchable, string grabbersType)
			{
				ControlMetadataRow row = (ControlMetadataRow)NewRow();
				row.ItemArray = new object[] { name, lastAdded, helpRequestCatchable, grabbersType };
				Rows.Add(row);
				return row;
			}

			public ControlMetadataRow FindByName(string name)
			{
				// Null when the control has no metadata row.
				return (ControlMetadataRow)Rows.Find(name);
			}

			public IEnumerator GetEnumerator()
			{
				return Rows.GetEnumerator();
			}

			protected override Type GetRowType()
			{
				return typeof(ControlMetadataRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ControlMetadataRow(builder);
			}

			protected override DataTable CreateInstance()
			{
				return new ControlMetadataDataTable();
			}
		}

		public class ControlMetadataRow : DataRow
		{
			internal ControlMetadataRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string Name
			{
				get { return (string)this["Name"]; }
				set { this["Name"] = value; }
			}

			public System.DateTime LastAdded
			{
				get { return (System.DateTime)this["LastAdded"]; }
				set { this["LastAdded"] = value; }
			}

			public bool HelpRequestCatchable
			{
				get { return (bool)this["HelpRequestCatchable"]; }
				set { this["HelpRequestCatchable"] = value; }
			}

			public string GrabbersType
			{
				get { return (string)this["GrabbersType"]; }
				set { this["GrabbersType"] = value; }
			}
		}
	}
}
