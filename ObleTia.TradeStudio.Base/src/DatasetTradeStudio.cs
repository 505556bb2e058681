/*
 * Builds a typed DataSet of four tables: diary, attachments, ticker history and portfolio. The
 * diary and ticker history tables are typed subclasses; attachments and portfolio are plain tables
 * built by NewTable. A relation on diaGUID ties each attachment to its diary row. Both
 * constructors run InitClass, so the tables exist before any data is loaded into them.
 */
namespace ObleTia.TradeStudio.Base
{
	using System;
	using System.Data;
	using System.Runtime.Serialization;

	/// <summary>
	/// Typed DataSet of the program's state: diary notes with their attachments, the ticker history
	/// and the portfolio kept on the TradeStudio server.
	/// </summary>
	[Serializable]
	public class DatasetTradeStudio : DataSet
	{
		public DatasetTradeStudio()
		{
			InitClass();
		}

		/// <summary>
		/// Passing false stops the base from building the schema from the stream. InitClass builds
		/// the tables first, then GetSerializationData loads the rows into them; loading first
		/// would have no tables to fill.
		/// </summary>
		protected DatasetTradeStudio(SerializationInfo info, StreamingContext context) : base(info, context, false)
		{
			InitClass();
			GetSerializationData(info, context);
		}

		private void InitClass()
		{
			DataSetName = "DatasetTradeStudio";
			Tables.Add(new tblDiaryDataTable());
			Tables.Add(NewTable("tblAttachments", "attGUID", typeof(Guid), "diaGUID", typeof(Guid), "attName", typeof(string)));
			Tables.Add(new tblTickerHistoryDataTable());
			Tables.Add(NewTable("tblPortfolio", "porGUID", typeof(Guid), "porTicker", typeof(string), "porShares", typeof(int), "porPrice", typeof(double)));
			// Added after both tables exist. This overload also creates a foreign key constraint,
			// so an attachment's diaGUID must match an existing diary row.
			Relations.Add("tblDiarytblAttachments", tblDiary.Columns["diaGUID"], tblAttachments.Columns["diaGUID"]);
		}

		/// <summary>
		/// The first column is the key.
		/// </summary>
		private static DataTable NewTable(string name, params object[] columns)
		{
			DataTable table = new DataTable(name);
			// Arguments come in name/type pairs. For example, "porGUID", Guid, "porTicker", string
			// gives two columns. An odd count throws at columns[i + 1].
			for (int i = 0; i < columns.Length; i += 2)
				table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
			// Makes the first column unique and non-null, and lets Rows.Find look rows up by it.
			table.PrimaryKey = new DataColumn[] { table.Columns[0] };
			return table;
		}

		#region Tables
		public tblDiaryDataTable tblDiary
		{
			get { return (tblDiaryDataTable)Tables["tblDiary"]; }
		}

		public DataTable tblAttachments
		{
			get { return Tables["tblAttachments"]; }
		}

		public tblTickerHistoryDataTable tblTickerHistory
		{
			get { return (tblTickerHistoryDataTable)Tables["tblTickerHistory"]; }
		}

		public DataTable tblPortfolio
		{
			get { return Tables["tblPortfolio"]; }
		}
		#endregion

		public class tblDiaryDataTable : DataTable
		{
			public tblDiaryDataTable() : base("tblDiary")
			{
				Columns.Add("diaGUID", typeof(Guid));
				Columns.Add("diaDateCreated", typeof(DateTime));
				Columns.Add("diaSubject", typeof(string));
				Columns.Add("diaType", typeof(string));
				PrimaryKey = new DataColumn[] { Columns["diaGUID"] };
			}

			/// <summary>
			/// Lets Clone and Copy produce a tblDiaryDataTable instead of a plain DataTable.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new tblDiaryDataTable();
			}

			protected override Type GetRowType()
			{
				return typeof(tblDiaryRow);
			}

			/// <summary>
			/// Every row of this table is created as a tblDiaryRow, so casting its rows to that
			/// type is valid.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new tblDiaryRow(builder);
			}
		}

		public class tblDiaryRow : DataRow
		{
			internal tblDiaryRow(DataRowBuilder builder) : base(builder)
			{
			}

			public Guid diaGUID
			{
				// A direct cast throws InvalidCastException when the cell holds DBNull. The string
				// accessors below use "as" and return null instead.
				get { return (Guid)this["diaGUID"]; }
			}

			public DateTime diaDateCreated
			{
				get { return (DateTime)this["diaDateCreated"]; }
			}

			public string diaSubject
			{
				get { return this["diaSubject"] as string; }
			}

			public string diaType
			{
				get { return this["diaType"] as string; }
			}
		}

		public class tblTickerHistoryDataTable : DataTable
		{
			public tblTickerHistoryDataTable() : base("tblTickerHistory")
			{
				Columns.Add("tihID", typeof(string));
				Columns.Add("tihTicker", typeof(string));
				Columns.Add("tihDate", typeof(DateTime));
				PrimaryKey = new DataColumn[] { Columns["tihID"] };
			}

			public DataRow AddtblTickerHistoryRow(string tihID, string tihTicker, DateTime tihDate)
			{
				// Values go in column order. A duplicate tihID throws ConstraintException because
				// tihID is the primary key.
				return Rows.Add(tihID, tihTicker, tihDate);
			}

			/// <summary>
			/// Only the table type is overridden here; rows of this table stay plain DataRow.
			/// </summary>
			protected override DataTable CreateInstance()
			{
				return new tblTickerHistoryDataTable();
			}
		}
	}
}
