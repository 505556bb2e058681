// Scan: does the host's part for the FML.Scan plug-in. Loads the plug-in folder, reads a ticker's
// quotes from <cache folder>/<TICKER>.csv and prints each date where the formula's signal is set.
namespace Scan
{
	using System;
	using ObleTia.Charts.Finance;
	using ObleTia.Charts.Finance.DataProvider;

	public class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length != 4)
			{
				Console.Error.WriteLine("usage: Scan <plug-in folder> <cache folder> <ticker> <formula, e.g. MACD(26,12,9)>");
				return 2;
			}
			PluginManager.Load(args[0]);
			YahooDataManager manager = new YahooDataManager();
			manager.CacheRoot = args[1];
			IDataProvider quotes = manager[args[2]];
			FormulaBase formula = FormulaBase.GetFormulaByName(args[3]);
			if (quotes == null || formula == null)
			{
				Console.Error.WriteLine(quotes == null ? "No quotes for " + args[2] : "No formula " + args[3]);
				return 1;
			}
			FormulaData signal = formula.Run(quotes)[0];
			double[] dates = quotes["DATE"];
			for (int i = 0; i < dates.Length; i++)
				if (signal[i] > 0 || signal[i] < 0)
					Console.WriteLine(DateTime.FromOADate(dates[i]).ToString("yyyy-MM-dd"));
			return 0;
		}
	}
}
