/*
 * Flags bars where a small body sits inside a large previous body. Run assigns the provider,
 * shifts open and close back one bar, and returns a single boolean series built from the body-size
 * and containment tests.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// BearH 的摘要说明
	/// </summary>
	public class BearH : FormulaBase {
		// 系统公式 BearH
	
    public BearH() {
      Description = "The first candlestick has a long body that is white or black.\r\nThe second candlestick has a short body that is white or black and is nestled within the body of the first candlestick.";
      Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData LC = REF(C, 1); LC.Name = "LC";
        FormulaData LO = REF(O, 1); LO.Name = "LO";
        // The prior body size is |LO−LC|/LO. For example, 10→10.6 gives 0.06, above 0.05. Today's
        // 10.2→10.4 lies strictly inside 10..10.6 and passes; a body touching either edge fails
        // because both comparisons are strict.
        FormulaData RETURN = ABS(LO - LC)/LO > 0.05 & MIN(LC,LO) < MIN(C, O) & MAX(LC,LO) > MAX(C, O);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
