/*
 * Flags bars that end a run of three rising closes. Run returns one boolean series from two
 * chained comparisons.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// RTM 的摘要说明
	/// </summary>
	public class RTM : FormulaBase {
		// 系统公式 RTM
	
    public RTM() {
        Description = "Stocks that have a Rising Three Methods pattern at the end of their daily chart.\r\n";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // Both comparisons are strict. For example, closes 11, 11.5 and 12 pass, while equal
        // consecutive closes fail.
        FormulaData RETURN = C > REF(C, 1) & REF(C, 1) >REF(C, 2); 
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
