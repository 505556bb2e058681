/*
 * Flags morning-doji-star bars by chaining three single-bar flags: ISDOWN two bars back, ISEQUAL
 * on the previous bar, and ISUP today. Run returns their conjunction.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// MDS 的摘要说明
	/// </summary>
	public class MDS : FormulaBase {
		// 系统公式 MDS
	
    public MDS() {
      Description = "A Morning Doji Star is a 3-candlestick pattern that forms after a decline and marks a potential reversal of trend.\r\n1.The first candlestick is black and should have a relatively long body.\r\n2.The middle candlestick is a doji that forms after a gap down on the open.\r\n3.The third candlestick is white and has a relatively long white body.\r\n";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // This is the mirror of ES. Only the flag order is tested; no gap or body length is
        // measured, so any three bars carrying these flags in sequence qualify.
        FormulaData RETURN = REF(ISDOWN, 2) & REF(ISEQUAL, 1) & ISUP;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
