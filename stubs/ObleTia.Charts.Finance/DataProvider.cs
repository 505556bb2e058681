// Stand-in for the chart library's data providers (the maker's own library, not served):
// quotes are series by name, read from CSV files in place of the quote server.
namespace ObleTia.Charts.Finance.DataProvider
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.IO;

	/// <summary>
	/// Quote series by name: DATE (OLE automation dates), OPEN, HIGH, LOW, CLOSE, VOLUME.
	/// </summary>
	public interface IDataProvider
	{
		double[] this[string name] { get; }
		int Count { get; }
		string GetStringData(string name);
	}

	public interface IDataManager
	{
		/// <summary>
		/// Null when the code is unknown.
		/// </summary>
		IDataProvider this[string code] { get; }
	}

	public class CommonDataProvider : IDataProvider
	{
		private Hashtable series = new Hashtable();
		private Hashtable strings = new Hashtable();
		private int count;

		public void LoadSeries(string name, double[] values)
		{
			series[name.ToUpper()] = values;
			count = values.Length;
		}

		public double[] this[string name]
		{
			get
			{
				double[] values = (double[])series[name.ToUpper()];
				if (values == null)
					throw new ArgumentException("No series " + name);
				return values;
			}
		}

		public int Count
		{
			get { return count; }
		}

		public void SetStringData(string name, string value)
		{
			strings[name] = value;
		}

		public string GetStringData(string name)
		{
			return (string)strings[name];
		}
	}

	/// <summary>
	/// Stands in for the quote server: reads CacheRoot/CODE.csv (Date,Open,High,Low,Close,Volume
	/// with a header line, oldest first) anew on each call.
	/// </summary>
	public class YahooDataManager : IDataManager
	{
		private string cacheRoot = Path.Combine(Environment.CurrentDirectory, "Cache");

		public string CacheRoot
		{
			get { return cacheRoot; }
			set { cacheRoot = value; }
		}

		protected virtual string FileName(string code)
		{
			return code + ".csv";
		}

		public IDataProvider this[string code]
		{
			get
			{
				string path = Path.Combine(cacheRoot, FileName(code));
				if (code == null || code.Trim() == "" || !File.Exists(path))
					return null;
				string[] names = { "DATE", "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME" };
				ArrayList rows = new ArrayList();
				foreach (string line in File.ReadAllLines(path))
				{
					string[] cells = line.Split(',');
					DateTime date;
					if (cells.Length < names.Length || !DateTime.TryParse(cells[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
						continue;
					double[] row = new double[names.Length];
					row[0] = date.ToOADate();
					for (int i = 1; i < names.Length; i++)
						row[i] = double.Parse(cells[i], CultureInfo.InvariantCulture);
					rows.Add(row);
				}
				CommonDataProvider provider = new CommonDataProvider();
				for (int i = 0; i < names.Length; i++)
				{
					double[] values = new double[rows.Count];
					for (int j = 0; j < rows.Count; j++)
						values[j] = ((double[])rows[j])[i];
					provider.LoadSeries(names[i], values);
				}
				provider.SetStringData("Code", code);
				return provider;
			}
		}
	}

	/// <summary>
	/// Intraday quotes: CacheRoot/CODE.intraday.csv, the Date column holding date and time.
	/// </summary>
	public class IntraYahooDataManager : YahooDataManager
	{
		protected override string FileName(string code)
		{
			return code + ".intraday.csv";
		}
	}
}
