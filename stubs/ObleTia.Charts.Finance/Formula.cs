// Stand-in for the chart library's formula engine (the maker's own library, not served):
// series arithmetic, the formula functions the scans call, formulas by name and plug-ins.
namespace ObleTia.Charts.Finance
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using ObleTia.Charts.Finance.DataProvider;

#pragma warning disable 660, 661
	/// <summary>
	/// A series, NaN where undefined. A single value stands for a constant series;
	/// comparisons and & give 1 or 0.
	/// </summary>
	public class FormulaData
	{
		private double[] data;

		public FormulaData(double[] data)
		{
			this.data = data;
		}

		public string Name { get; set; }

		public double[] Data
		{
			get { return data; }
		}

		public int Length
		{
			get { return data.Length; }
		}

		public double this[int index]
		{
			get { return data[data.Length == 1 ? 0 : index]; }
		}

		internal static FormulaData Map(int length, Func<int, double> f)
		{
			double[] values = new double[length];
			for (int i = 0; i < length; i++)
				values[i] = f(i);
			return new FormulaData(values);
		}

		internal static FormulaData Op(FormulaData a, FormulaData b, Func<double, double, double> f)
		{
			return Map(Math.Max(a.Length, b.Length), i => f(a[i], b[i]));
		}

		internal static double Bool(bool value)
		{
			return value ? 1 : 0;
		}

		internal static bool IsTrue(double value)
		{
			return value > 0 || value < 0;
		}

		public static implicit operator FormulaData(double value)
		{
			return new FormulaData(new double[] { value });
		}

		public static FormulaData operator +(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => x + y); }
		public static FormulaData operator -(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => x - y); }
		public static FormulaData operator *(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => x * y); }
		public static FormulaData operator /(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => x / y); }
		public static FormulaData operator >(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x > y)); }
		public static FormulaData operator <(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x < y)); }
		public static FormulaData operator >=(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x >= y)); }
		public static FormulaData operator <=(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x <= y)); }
		public static FormulaData operator ==(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x == y)); }
		public static FormulaData operator !=(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(x < y || x > y)); }
		public static FormulaData operator &(FormulaData a, FormulaData b) { return Op(a, b, (x, y) => Bool(IsTrue(x) && IsTrue(y))); }
	}
#pragma warning restore 660, 661

	/// <summary>
	/// The lines a formula gives, the first being its main line.
	/// </summary>
	public class FormulaPackage
	{
		private FormulaData[] lines;

		public FormulaPackage(FormulaData[] lines, string text)
		{
			this.lines = lines;
		}

		public FormulaData this[int index]
		{
			get { return lines[index]; }
		}

		public FormulaData this[string name]
		{
			get { return lines.FirstOrDefault(line => string.Compare(line.Name, name, true) == 0); }
		}
	}

	public abstract class FormulaBase
	{
		private static Type[] builtIns = { typeof(Indicators.ADX), typeof(Indicators.BB), typeof(Indicators.RSI), typeof(Indicators.Fibonnaci) };
		private List<string> paramNames = new List<string>();

		public string Name
		{
			get { return GetType().Name; }
		}

		public string Description { get; set; }

		public string[] Namespace { get; set; }

		public IDataProvider DataProvider { get; set; }

		public abstract FormulaPackage Run(IDataProvider DP);

		#region Parameters
		/// <summary>
		/// A parameter is the public double field of its name, in any case.
		/// </summary>
		protected void AddParam(string name, double defaultValue, double minValue, double maxValue)
		{
			paramNames.Add(name);
			Field(name).SetValue(this, defaultValue);
		}

		private FieldInfo Field(string name)
		{
			return GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
		}

		private string ParamValue(string name)
		{
			return ((double)Field(name).GetValue(this)).ToString(CultureInfo.InvariantCulture);
		}

		public string GetParamString()
		{
			return paramNames.Count == 0 ? "" : "(" + string.Join(",", paramNames.Select(ParamValue).ToArray()) + ")";
		}

		/// <summary>
		/// Splits "NAME(A,B)" into NAME and its arguments (null without brackets).
		/// </summary>
		private static string Split(string call, out string[] args)
		{
			int open = call.IndexOf('(');
			args = open < 0 ? null : call.Substring(open + 1, call.LastIndexOf(')') - open - 1).Split(',');
			return (open < 0 ? call : call.Substring(0, open)).Trim();
		}

		/// <summary>
		/// "ADX(14)": a built-in indicator first, else a plug-in formula, with its parameters set;
		/// null when no formula has that name.
		/// </summary>
		public static FormulaBase GetFormulaByName(string call)
		{
			string[] args;
			string name = Split(call, out args);
			Type type = builtIns.FirstOrDefault(t => string.Compare(t.Name, name, true) == 0) ?? PluginManager.Find(name);
			if (type == null)
				return null;
			FormulaBase formula = (FormulaBase)Activator.CreateInstance(type);
			for (int i = 0; args != null && i < args.Length && i < formula.paramNames.Count; i++)
				formula.Field(formula.paramNames[i]).SetValue(formula, double.Parse(args[i], CultureInfo.InvariantCulture));
			return formula;
		}

		/// <summary>
		/// Line LINE of "NAME(P,..)[LINE]" (its first line without [LINE]), where this formula's
		/// parameter names among the arguments stand for their values.
		/// </summary>
		protected FormulaData FML(IDataProvider DP, string call)
		{
			string line = null;
			int bracket = call.IndexOf('[');
			if (bracket >= 0)
			{
				line = call.Substring(bracket + 1, call.IndexOf(']') - bracket - 1);
				call = call.Substring(0, bracket);
			}
			string[] args;
			string name = Split(call, out args);
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					string arg = args[i].Trim();
					if (paramNames.Exists(p => string.Compare(p, arg, true) == 0))
						args[i] = ParamValue(arg);
				}
				name += "(" + string.Join(",", args) + ")";
			}
			FormulaPackage package = GetFormulaByName(name).Run(DP);
			return line == null ? package[0] : package[line];
		}
		#endregion

		#region Series
		private FormulaData Series(string name)
		{
			return new FormulaData(DataProvider[name]);
		}

		protected FormulaData OPEN { get { return Series("OPEN"); } }
		protected FormulaData HIGH { get { return Series("HIGH"); } }
		protected FormulaData LOW { get { return Series("LOW"); } }
		protected FormulaData CLOSE { get { return Series("CLOSE"); } }
		protected FormulaData VOL { get { return Series("VOLUME"); } }
		protected FormulaData O { get { return OPEN; } }
		protected FormulaData H { get { return HIGH; } }
		protected FormulaData L { get { return LOW; } }
		protected FormulaData C { get { return CLOSE; } }
		protected FormulaData V { get { return VOL; } }
		protected FormulaData ISUP { get { return C > O; } }
		protected FormulaData ISDOWN { get { return C < O; } }
		protected FormulaData ISEQUAL { get { return C == O; } }
		#endregion

		#region Functions
		protected static FormulaData REF(FormulaData x, double n)
		{
			return FormulaData.Map(x.Length, i => i >= n ? x[i - (int)n] : double.NaN);
		}

		/// <summary>
		/// f over the last n values (all since the first when n is 0); NaN before n values
		/// when full, else over the values there are.
		/// </summary>
		private static FormulaData Window(FormulaData x, double n, bool full, Func<IEnumerable<double>, double> f)
		{
			return FormulaData.Map(x.Length, i =>
			{
				int start = n < 1 ? 0 : i - (int)n + 1;
				if (start < 0 && full)
					return double.NaN;
				start = Math.Max(start, 0);
				return f(Enumerable.Range(start, i - start + 1).Select(k => x[k]));
			});
		}

		protected static FormulaData MA(FormulaData x, double n)
		{
			return Window(x, n, true, w => w.Average());
		}

		protected static FormulaData EMA(FormulaData x, double n)
		{
			double[] values = new double[x.Length];
			for (int i = 0; i < values.Length; i++)
				values[i] = i == 0 || double.IsNaN(values[i - 1]) ? x[i] : (2 * x[i] + (n - 1) * values[i - 1]) / (n + 1);
			return new FormulaData(values);
		}

		protected static FormulaData HHV(FormulaData x, double n)
		{
			return Window(x, n, false, w => w.Max());
		}

		protected static FormulaData LLV(FormulaData x, double n)
		{
			return Window(x, n, false, w => w.Min());
		}

		protected static FormulaData AVEDEV(FormulaData x, double n)
		{
			return Window(x, n, true, w => { double mean = w.Average(); return w.Average(v => Math.Abs(v - mean)); });
		}

		protected static FormulaData EXIST(FormulaData x, double n)
		{
			return Window(x, n, false, w => FormulaData.Bool(w.Any(FormulaData.IsTrue)));
		}

		protected static FormulaData BARSCOUNT(FormulaData x)
		{
			int first = Array.FindIndex(x.Data, v => !double.IsNaN(v));
			return FormulaData.Map(x.Length, i => first < 0 || i < first ? double.NaN : i - first + 1);
		}

		/// <summary>
		/// 1 where a moves above b.
		/// </summary>
		protected static FormulaData CROSS(FormulaData a, FormulaData b)
		{
			return LONGCROSS(a, b, 1);
		}

		/// <summary>
		/// 1 where a moves above b after n bars at or below it.
		/// </summary>
		protected static FormulaData LONGCROSS(FormulaData a, FormulaData b, double n)
		{
			return FormulaData.Map(Math.Max(a.Length, b.Length), i =>
				FormulaData.Bool(i >= n && a[i] > b[i] && Enumerable.Range(1, (int)n).All(k => a[i - k] <= b[i - k])));
		}

		protected static FormulaData BETWEEN(FormulaData x, FormulaData low, FormulaData high)
		{
			return FormulaData.Map(Math.Max(x.Length, Math.Max(low.Length, high.Length)), i => FormulaData.Bool(x[i] >= low[i] && x[i] <= high[i]));
		}

		protected static FormulaData MIN(FormulaData a, FormulaData b)
		{
			return FormulaData.Op(a, b, Math.Min);
		}

		protected static FormulaData MAX(FormulaData a, FormulaData b)
		{
			return FormulaData.Op(a, b, Math.Max);
		}

		protected static FormulaData ABS(FormulaData x)
		{
			return FormulaData.Map(x.Length, i => Math.Abs(x[i]));
		}

		/// <summary>
		/// Parabolic SAR started over the first n bars, step and limit of the acceleration in %:
		/// 1 where it flips below the price, -1 where it flips above, else 0.
		/// </summary>
		protected FormulaData SARTURN(double n, double step, double maxp)
		{
			double[] high = DataProvider["HIGH"], low = DataProvider["LOW"], close = DataProvider["CLOSE"];
			double[] turns = new double[close.Length];
			int start = (int)n - 1;
			if (start >= close.Length)
				return new FormulaData(turns);
			bool up = close[start] >= close[0];
			double sar = up ? low.Take(start + 1).Min() : high.Take(start + 1).Max();
			double extreme = up ? high.Take(start + 1).Max() : low.Take(start + 1).Min();
			double af = step / 100;
			for (int i = start + 1; i < close.Length; i++)
			{
				sar += af * (extreme - sar);
				if (up ? low[i] < sar : high[i] > sar)
				{
					up = !up;
					sar = extreme;
					extreme = up ? high[i] : low[i];
					af = step / 100;
					turns[i] = up ? 1 : -1;
				}
				else if (up ? high[i] > extreme : low[i] < extreme)
				{
					extreme = up ? high[i] : low[i];
					af = Math.Min(af + step / 100, maxp / 100);
				}
			}
			return new FormulaData(turns);
		}
		#endregion
	}

	/// <summary>
	/// Plug-in formulas: the FormulaBase types of the dlls in a folder, by name and full name.
	/// </summary>
	public class PluginManager
	{
		private static Hashtable formulas = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private static Hashtable watchers = new Hashtable();

		public static event FileSystemEventHandler OnPluginChanged;

		public static void Load(string folder)
		{
			if (!Directory.Exists(folder))
				return;
			foreach (string file in Directory.GetFiles(folder, "*.dll"))
				foreach (Type type in Assembly.LoadFrom(file).GetTypes())
					if (type.IsSubclassOf(typeof(FormulaBase)) && !type.IsAbstract)
						formulas[type.Name] = formulas[type.FullName] = type;
			if (watchers[folder] == null)
			{
				FileSystemWatcher watcher = new FileSystemWatcher(folder, "*.dll");
				watcher.Changed += new FileSystemEventHandler(Folder_Changed);
				watcher.Created += new FileSystemEventHandler(Folder_Changed);
				watcher.Deleted += new FileSystemEventHandler(Folder_Changed);
				watcher.EnableRaisingEvents = true;
				watchers[folder] = watcher;
			}
		}

		private static void Folder_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				Load(((FileSystemWatcher)sender).Path);
			}
			catch (Exception)
			{
				// a dll still being written is loaded on its next change
			}
			if (OnPluginChanged != null)
				OnPluginChanged(sender, e);
		}

		internal static Type Find(string name)
		{
			return (Type)formulas[name];
		}
	}
}
