/*
 * Flags dark cloud cover. Run returns one boolean series that requires the previous bar to be
 * ISUP, today to open above the previous high, and today to close below the previous body
 * midpoint.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// DCC 的摘要说明
	/// </summary>
	public class DCC : FormulaBase {
		// 系统公式 DCC
	
    public DCC() {
      Description = "A dark cloud cover pattern is formed by two candlesticks where:\r\n1.The first is a relatively long white candlestick.\r\n2.The second is a black candlestick that opens above the previous period's high and closes below the mid-point of the long white candlestick's body";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // REF shifts the whole (O+C)/2 expression, so the midpoint is the prior bar's. For
        // example, prior O=10, C=12, H=12.3 gives a midpoint of 11. Today O=12.5 and C=10.8
        // passes.
        FormulaData RETURN = REF(ISUP, 1) & O > REF(H, 1) & C < REF((O + C) / 2, 1);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
