/*
 * Flags piercing-line bars. The prior bar must have fallen by more than 5% of its open, and today
 * must open below that close and finish above the prior body's midpoint.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// PL 的摘要说明
	/// </summary>
	public class PL : FormulaBase {
		// 系统公式 PL
	
    public PL() {
      Description = "1)The first is a relatively long black candlestick.\r\n2)The second is a white candlestick that opens below the previous " +
        "period's close and closes above the mid-point of the black candlestick's body.";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData LC = REF(C, 1); LC.Name = "LC";
        FormulaData LO = REF(O, 1); LO.Name = "LO";
        // The first test is signed, so only a falling prior bar passes it. For example, LO=20 and
        // LC=18.8 give 0.06 and a midpoint of 19.4, so today O=18.5, C=19.6 passes.
        FormulaData RETURN = ((LO-LC)/LO > 0.05) & O < LC & C > (LC + LO)/ 2;
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
