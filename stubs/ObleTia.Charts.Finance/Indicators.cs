// Stand-in for the chart library's built-in indicators (the maker's own library, not served):
// the ones the scans call, found by name before plug-in formulas.
namespace ObleTia.Charts.Finance.Indicators
{
	using System;
	using ObleTia.Charts.Finance.DataProvider;

	/// <summary>
	/// Directional movement: lines ADX, +DI, -DI.
	/// </summary>
	public class ADX : FormulaBase
	{
		public double N = 0;

		public ADX()
		{
			AddParam("N", 14, 1, 100);
		}

		public override FormulaPackage Run(IDataProvider DP)
		{
			DataProvider = DP;
			FormulaData tr = MA(MAX(MAX(H - L, ABS(H - REF(C, 1))), ABS(L - REF(C, 1))), N);
			FormulaData hd = H - REF(H, 1);
			FormulaData ld = REF(L, 1) - L;
			FormulaData pdi = MA((hd > 0 & hd > ld) * hd, N) * 100 / tr; pdi.Name = "+DI";
			FormulaData mdi = MA((ld > 0 & ld > hd) * ld, N) * 100 / tr; mdi.Name = "-DI";
			FormulaData adx = MA(ABS(mdi - pdi) / (mdi + pdi) * 100, N); adx.Name = "ADX";
			return new FormulaPackage(new FormulaData[] { adx, pdi, mdi }, "");
		}
	}

	/// <summary>
	/// Bollinger bands, P standard deviations about the N-bar average: lines UPPER, MID, LOWER.
	/// </summary>
	public class BB : FormulaBase
	{
		public double N = 0;
		public double P = 0;

		public BB()
		{
			AddParam("N", 20, 2, 300);
			AddParam("P", 2, 0.1, 10);
		}

		public override FormulaPackage Run(IDataProvider DP)
		{
			DataProvider = DP;
			FormulaData mid = MA(C, N); mid.Name = "MID";
			FormulaData variance = MA(C * C, N) - mid * mid;
			FormulaData width = P * new FormulaData(Array.ConvertAll(variance.Data, v => Math.Sqrt(Math.Max(v, 0))));
			FormulaData upper = mid + width; upper.Name = "UPPER";
			FormulaData lower = mid - width; lower.Name = "LOWER";
			return new FormulaPackage(new FormulaData[] { upper, mid, lower }, "");
		}
	}

	/// <summary>
	/// Relative strength index with Wilder's smoothing: line RSI.
	/// </summary>
	public class RSI : FormulaBase
	{
		public double N = 0;

		public RSI()
		{
			AddParam("N", 14, 2, 100);
		}

		public override FormulaPackage Run(IDataProvider DP)
		{
			DataProvider = DP;
			FormulaData change = C - REF(C, 1);
			FormulaData rsi = EMA(MAX(change, 0), 2 * N - 1) / EMA(ABS(change), 2 * N - 1) * 100; rsi.Name = "RSI";
			return new FormulaPackage(new FormulaData[] { rsi }, "");
		}
	}

	/// <summary>
	/// Fibonacci retracements of the N-bar range: lines A1..A4 at 23.6, 38.2, 50 and 61.8 %
	/// down from the high.
	/// </summary>
	public class Fibonnaci : FormulaBase
	{
		public double N = 0;

		public Fibonnaci()
		{
			AddParam("N", 40, 1, 300);
		}

		public override FormulaPackage Run(IDataProvider DP)
		{
			DataProvider = DP;
			FormulaData high = HHV(H, N);
			FormulaData range = high - LLV(L, N);
			double[] levels = { 0.236, 0.382, 0.5, 0.618 };
			FormulaData[] lines = new FormulaData[levels.Length];
			for (int i = 0; i < levels.Length; i++)
			{
				lines[i] = high - range * levels[i];
				lines[i].Name = "A" + (i + 1);
			}
			return new FormulaPackage(lines, "");
		}
	}
}
