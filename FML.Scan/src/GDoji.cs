/*
 * Flags gravestone-doji bars: an open at or slightly above the close with a longer upper shadow.
 * Run returns both tests combined.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// GDoji 的摘要说明
	/// </summary>
	public class GDoji : FormulaBase {
		// 系统公式 GDoji
	
    public GDoji() {
        Description = "Stocks that have a Gravestone Doji pattern at the end of their daily chart.\r\n";
        Namespace = new string[] { "FML", "Scan", "Pattern" }; 
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The body, relative to the close, must fall in 0..0.005, and the upper shadow (H−O) must
        // exceed the lower (C−L). For example, C=20, O=20.05, H=21, L=19.98 passes.
        FormulaData RETURN = BETWEEN((O - C) / C, 0, 0.005) & H - O > C - L;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
