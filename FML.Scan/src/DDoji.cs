/*
 * Flags dragonfly-doji bars: a close at or slightly above the open with a longer lower shadow. Run
 * returns these two tests combined.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// DDoji 的摘要说明
	/// </summary>
	public class DDoji : FormulaBase {
		// 系统公式 DDoji
	
    public DDoji() {
        Description = "Stocks that have a Dragonfly Doji pattern at the end of their daily chart.\r\n";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The body, relative to the open, must fall in 0..0.005, and the upper shadow must be
        // shorter than the lower. For example, O=20, C=20.05, H=20.1, L=19 gives 0.0025 and 0.05 <
        // 1.
        FormulaData RETURN = BETWEEN((C - O) / O, 0, 0.005) & H - C < O- L;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
