/*
 * Flags three-black-crows endings by requiring ISDOWN on today and on each of the two previous
 * bars. Run returns the conjunction as one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// TBC 的摘要说明
	/// </summary>
	public class TBC : FormulaBase {
		// 系统公式 TBC
	
    public TBC() {
      Description = "Three black crows is a bearish reversal pattern that forms with three consecutive long black candlesticks. After an advance, the three black crows pattern signals a change in sentiment and reversal of trend from bullish to bearish. Further bearish confirmation is not required, but there is sometimes a test of resistance established by the reversal.";
      Namespace = new string[] { "FML", "Scan", "Pattern" }; 
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // Only the ISDOWN flags are chained. No body length, opening position or preceding advance
        // is checked, so any three consecutive ISDOWN bars match.
        FormulaData RETURN = ISDOWN & REF(ISDOWN, 1) & REF(ISDOWN, 2);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
