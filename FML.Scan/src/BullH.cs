/*
 * Flags bars whose body lies inside a large previous body. Run assigns the provider, shifts open
 * and close back one bar, and returns one boolean series of the size and containment tests.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// BullH 的摘要说明
	/// </summary>
	public class BullH : FormulaBase {
		// 系统公式 BullH
	
    public BullH() {
        Description = "The bullish harami is made up of two candlesticks. The first has a large body and the second a small body that is totally encompassed by the first.";
        Namespace = new string[] { "FML", "Scan", "Pattern" };
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData LC = REF(C, 1); LC.Name = "LC";
        FormulaData LO = REF(O, 1); LO.Name = "LO";
        // This is the same expression as in BearH. It checks body size (>5% of the prior open) and
        // strict containment only, not whether either bar rose or fell.
        FormulaData RETURN = ABS(LO - LC)/LO > 0.05 & MIN(LC,LO) < MIN(C, O) & MAX(LC,LO) > MAX(C, O);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
