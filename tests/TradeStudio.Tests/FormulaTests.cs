/*
 * Runs scan formulas from the FML.Scan assembly on small hand-built quote series and compares each
 * formula's first output line, bar by bar, with the expected 0/1 signal. The static constructor
 * first loads that assembly as a plugin from a private temp folder. The by-name tests rely on that
 * load, and the last test copies a second file into the same folder to see the plugin manager
 * react. Quotes builds the six series from closes, Signal runs a formula and keeps its first
 * result, and Ramp makes evenly stepped closes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using FML.Scan;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.DataProvider;
using Xunit;

namespace TradeStudio.Tests
{
	public class FormulaTests
	{
		static string plugins = Path.Combine(Path.GetTempPath(), "FormulaTests" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Runs once, before the first test of this class. The folder name carries a fresh GUID, so
		/// the copy below does not meet a file from an earlier run.
		/// </summary>
		static FormulaTests()
		{
			Directory.CreateDirectory(plugins);
			File.Copy(typeof(GU).Assembly.Location, Path.Combine(plugins, "FML.Scan.dll"));
			PluginManager.Load(plugins);
		}

		// Open defaults to the previous close; high and low lie 1 beyond the body.
		static IDataProvider Quotes(double[] close, double[] open = null)
		{
			// The index is clamped at 0, so the first bar opens at its own close. For example,
			// closes {10, 9} give opens {10, 10}, highs {11, 11} and lows {9, 8}.
			open = open ?? close.Select((c, i) => close[Math.Max(i - 1, 0)]).ToArray();
			CommonDataProvider dp = new CommonDataProvider();
			dp.LoadSeries("DATE", close.Select((c, i) => 45000.0 + i).ToArray());
			dp.LoadSeries("OPEN", open);
			dp.LoadSeries("HIGH", close.Select((c, i) => Math.Max(c, open[i]) + 1).ToArray());
			dp.LoadSeries("LOW", close.Select((c, i) => Math.Min(c, open[i]) - 1).ToArray());
			dp.LoadSeries("CLOSE", close);
			dp.LoadSeries("VOLUME", close.Select(c => 1000.0).ToArray());
			return dp;
		}

		static double[] Signal(FormulaBase formula, IDataProvider dp)
		{
			return formula.Run(dp)[0].Data;
		}

		/// <summary>
		/// Ramp(4, 10, 2) gives 10, 12, 14, 16.
		/// </summary>
		static double[] Ramp(int count, double from, double step)
		{
			return Enumerable.Range(0, count).Select(i => from + i * step).ToArray();
		}

		[Fact]
		public void MovingAverageCrossOnARisingBar()
		{
			// Closes fall to 6 and climb back. At bar 5 the 2- and 4-bar averages of closes are
			// 6.5 and 7; at bar 6 they are 7.5 and 7, the one bar where MCU is expected to fire.
			IDataProvider dp = Quotes(new double[] { 10, 9, 8, 7, 6, 7, 8, 9, 10 });
			Assert.Equal(new double[] { 0, 0, 0, 0, 0, 0, 1, 0, 0 }, Signal(new MCU { N1 = 2, N2 = 4 }, dp));
			Assert.Equal(new double[9], Signal(new MCD { N1 = 2, N2 = 4 }, dp));
		}

		[Fact]
		public void NewHighNeedsNBars()
		{
			// Passing the closes as opens makes every candle flat, with high and low exactly 1
			// above and below the close.
			double[] close = { 10, 11, 12, 11, 10, 13 };
			Assert.Equal(new double[] { 0, 0, 1, 0, 0, 1 }, Signal(new NewHigh(), Quotes(close, close)));
		}

		[Fact]
		public void GapsAndIslandsThroughFml()
		{
			// Highs are 101, 106, 101, 106 and lows 99, 104, 99, 104. Bar 1's low (104) lies above
			// bar 0's high (101), bar 2's high (101) lies below bar 1's low, and bar 3 lies above
			// bar 2 again.
			double[] close = { 100, 105, 100, 105 };
			IDataProvider dp = Quotes(close, close);
			Assert.Equal(new double[] { 0, 1, 0, 1 }, Signal(new GU(), dp));
			Assert.Equal(new double[] { 0, 0, 1, 0 }, Signal(new GD(), dp));
			Assert.Equal(new double[] { 0, 0, 0, 1 }, Signal(new IB(), dp));
			Assert.Equal(new double[] { 0, 0, 1, 0 }, Signal(new IT(), dp));
			Assert.Equal(new double[4], Signal(new IT { P = 3 }, dp));
		}

		[Fact]
		public void EngulfingNeedsTheOppositeCandleBefore()
		{
			// Bar 0 falls from 10 to 8 and bar 1 rises from 7 to 11, a body spanning bar 0's. Bar
			// 2 rises from 6 to 12 and bar 3 falls from 13 to 5, spanning bar 2's body in turn.
			IDataProvider dp = Quotes(new double[] { 8, 11, 12, 5 }, new double[] { 10, 7, 6, 13 });
			Assert.Equal(new double[] { 0, 1, 0, 0 }, Signal(new BullE(), dp));
			Assert.Equal(new double[] { 0, 0, 0, 1 }, Signal(new BearE(), dp));
		}

		// A falling bar's money flow is -1/3 of its volume, a flat one's 0.
		[Fact]
		public void MoneyFlowScanSignalsTheFallBelowItsLevel()
		{
			// Only bar 2 falls (open 10, close 9, high 11, low 8); bars 1 and 3 open at their own
			// close.
			Assert.Equal(new double[] { 0, 0, 1, 0 }, Signal(new CMFD { N = 1 }, Quotes(new double[] { 10, 10, 9, 9 })));
		}

		[Fact]
		public void AdxScanTakesTheTrendFromTheDirectionalLines()
		{
			// Twelve choppy bars come first, then twelve closes rising by 2 from 102. The mirror
			// 300 − c turns each rise into a fall of the same size, so ADXD should fire on it at
			// the same bar where ADXU fires on the rising series, bar 16.
			double[] up = new double[] { 100, 103, 99, 102, 98, 101, 100, 103, 99, 102, 98, 101 }.Concat(Ramp(12, 102, 2)).ToArray();
			double[] down = up.Select(c => 300 - c).ToArray();
			double[] expected = new double[24];
			expected[16] = 1;
			Assert.Equal(expected, Signal(new ADXU { N = 4, M = 70 }, Quotes(up)));
			Assert.Equal(new double[24], Signal(new ADXD { N = 4, M = 70 }, Quotes(up)));
			Assert.Equal(expected, Signal(new ADXD { N = 4, M = 70 }, Quotes(down)));
		}

		[Fact]
		public void RsiScanCallsTheBuiltInRsi()
		{
			// The name resolves to the built-in RSI even with the plugin's own RSI class loaded.
			Assert.IsType<ObleTia.Charts.Finance.Indicators.RSI>(FormulaBase.GetFormulaByName("RSI(6)"));
			double[] expected = new double[22];
			expected[21] = 1;
			// Closes fall from 40 to 21 over 20 bars, then rise to 22 and 23; only the last bar,
			// index 21, is expected to signal.
			Assert.Equal(expected, Signal(new FML.Scan.RSI(), Quotes(Ramp(20, 40, -1).Concat(new double[] { 22, 23 }).ToArray())));
		}

		[Fact]
		public void SarFlipsBelowAndAbove()
		{
			// Closes rise from 10 to 15 (bars 0–5), fall by 2 from 14 to 4 (bars 6–11) and rise by
			// 2 from 6 to 16 (bars 12–17). SARS fires at bar 8 (close 10) and SARB at bar 15
			// (close 12).
			IDataProvider dp = Quotes(Ramp(6, 10, 1).Concat(Ramp(6, 14, -2)).Concat(Ramp(6, 6, 2)).ToArray());
			SARB sarb = new SARB { N = 3 };
			SARS sars = new SARS { N = 3 };
			// Signal runs the formula again for every index the Where tests.
			Assert.Equal(new[] { 15 }, Enumerable.Range(0, 18).Where(i => Signal(sarb, dp)[i] == 1));
			Assert.Equal(new[] { 8 }, Enumerable.Range(0, 18).Where(i => Signal(sars, dp)[i] == 1));
		}

		[Fact]
		public void FormulaRestoredByNameWithItsParams()
		{
			// The parameter string comes back as written, and its second value lands in SHORT.
			FormulaBase formula = FormulaBase.GetFormulaByName("MACDD(10,5,3)");
			Assert.IsType<MACDD>(formula);
			Assert.Equal("(10,5,3)", formula.GetParamString());
			Assert.Equal(5, ((MACDD)formula).SHORT);
			// An unknown name yields null rather than an exception.
			Assert.Null(FormulaBase.GetFormulaByName("NOPE(1)"));
		}

		[Fact]
		public void NewPluginRaisesOnPluginChanged()
		{
			using (ManualResetEvent changed = new ManualResetEvent(false))
			{
				FileSystemEventHandler handler = (s, e) => changed.Set();
				PluginManager.OnPluginChanged += handler;
				// A new file name is used because File.Copy does not overwrite by default. The
				// handler is hooked before the copy, so the change cannot be missed.
				File.Copy(typeof(GU).Assembly.Location, Path.Combine(plugins, "Copy.dll"));
				Assert.True(changed.WaitOne(10000));
				PluginManager.OnPluginChanged -= handler;
			}
		}
	}
}
