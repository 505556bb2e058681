/*
 * Flags evening-star bars by chaining three single-bar flags: ISUP two bars back, ISEQUAL on the
 * previous bar, and ISDOWN today. Run returns their conjunction as one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// ES 的摘要说明
	/// </summary>
	public class ES : FormulaBase {
		// 系统公式 ES
	
    public ES() {
      Description = "An evening star is a bearish pattern that forms after an advance and marks a reversal of trend. The evening star formation is made up of three candlesticks:\r\n1.The first candlestick should have a relatively long white body.\r\n2.The middle candlestick can be either black or white and has a relatively small body. It should also form with a gap up on the open.\r\n3.The third candlestick has a relatively long black body and should form with a gap down on the open.\r\n";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // Only these three flags are combined. No body length or opening gap is measured, so any
        // bar sequence with this flag order qualifies.
        FormulaData RETURN = REF(ISUP, 2) & REF(ISEQUAL, 1) & ISDOWN;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
