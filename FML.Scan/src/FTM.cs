/*
 * Flags bars that end a run of three falling closes. Run compares each close with the one before
 * and returns one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// FTM 的摘要说明
	/// </summary>
	public class FTM : FormulaBase {
		// 系统公式 FTM
	
    public FTM() {
        Description = "Stocks that have a Falling Three Methods pattern at the end of their daily chart";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // Both comparisons are strict. For example, closes 12, 11.5 and 11 pass, while 12, 12 and
        // 11 do not.
        FormulaData RETURN = C < REF(C, 1) & REF(C, 1) < REF(C, 2);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
