/*
 * Flags bars that form a bearish engulfing pair. Run stores the data provider first, then builds
 * one boolean series by comparing today's open and close with the previous bar's open and close,
 * and returns it in a package.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// BearE 的摘要说明
	/// </summary>
	public class BearE : FormulaBase {
		// 系统公式 BearE
	
    public BearE() {
      Description = "The open must be higher than the previous close.\r\nThe close must be lower than the previous open.";
      Namespace = new string[] { "FML", "Scan", "Pattern" }; 
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData LO = REF(O, 1); LO.Name = "LO";
        FormulaData LC = REF(C, 1); LC.Name = "LC";
        // All three tests must hold: today opens above the prior close, closes below the prior
        // open, and the prior bar closed above its own open. For example, prior 10→11 and today
        // 11.5→9.8 passes.
        FormulaData RETURN = (O > LC & C < LO & LC > LO);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
