/*
 * Flags bars that form a bullish engulfing pair. Run assigns the provider and compares today's
 * open and close with the previous bar's, returning one boolean series.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// BullE 的摘要说明
	/// </summary>
	public class BullE : FormulaBase {
		// 系统公式 BullE
	
    public BullE() {
        Description = "";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData LO = REF(O, 1); LO.Name = "LO";
        FormulaData LC = REF(C, 1); LC.Name = "LC";
        // This mirrors BearE: today closes above the prior open, opens below the prior close, and
        // the prior bar closed below its open. For example, prior 11→10 and today 9.8→11.2 passes.
        FormulaData RETURN = (C > LO & O < LC & LO > LC);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
