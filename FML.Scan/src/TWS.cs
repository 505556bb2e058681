/*
 * Flags three-white-soldiers endings by requiring ISUP on today and on each of the two previous
 * bars. Run returns the conjunction as one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// TWS 的摘要说明
	/// </summary>
	public class TWS : FormulaBase {
		// 系统公式 TWS
	
    public TWS() {
        Description = "Three white soldiers is a bullish reversal pattern that forms with three consecutive long white candlesticks. After a decline, the three white soldiers pattern signals a change in sentiment and reversal of trend from bearish to bullish. Further bullish confirmation is not required, but there is sometimes a test of support established by the reversal.\r\n";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // This mirrors TBC. Only the ISUP flags are chained; body length and any preceding decline
        // are not measured, so any three consecutive ISUP bars match.
        FormulaData RETURN = REF(ISUP, 2) & REF(ISUP, 1) & ISUP;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
