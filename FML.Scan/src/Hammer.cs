/*
 * Flags hammer bars: a small body of either colour with a lower shadow longer than the upper. Run
 * returns the two tests as one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// Hammer 的摘要说明
	/// </summary>
	public class Hammer : FormulaBase {
		// 系统公式 Hammer
	
    public Hammer() {
      Description = "The resulting candlestick looks like a square lollipop with a long stick. The long stick below represents the long lower shadow that forms from the intraday low. The high for the day is near the open or the close, depending on which of the two is higher.";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The body |O−C|/C must fall in 0..0.02, and shadows are measured from the body edges. For
        // example, O=50, C=50.5, H=50.6, L=48 gives 0.0099, and an upper shadow of 0.1 against a
        // lower of 2 passes.
        FormulaData RETURN = BETWEEN(ABS(O - C) / C, 0, 0.02) & H - MAX(O, C) < MIN(C, O) - L;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
