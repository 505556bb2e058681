/*
 * Flags the bar on which the Commodity Channel Index falls through −100. Run builds the typical
 * price, derives CCI over N bars and returns one boolean crossing series.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// CCIS 的摘要说明
	/// </summary>
	public class CCIS : FormulaBase {
		// 系统公式 CCIS
    public double N				= 0;		//N 参数
	
    public CCIS() {
        Description = "Stocks for which the 20-day Commodity Channel Index (CCI) has just moved below the -100 level.";
        Namespace = new string[] { "FML", "Scan", "Indicator" };
        AddParam("N", 20, 1, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData TYP = (HIGH + LOW + CLOSE) / 3.0; TYP.Name = "TYP";
        // The operands are reversed from CCIB. CROSS(−100, cci) fires when −100 moves above the
        // index, meaning CCI has dropped below −100, e.g. −95 then −104. It fires only on that
        // bar.
        FormulaData RETURN = CROSS(-100, (TYP - MA(TYP, N)) / (0.015 * AVEDEV(TYP, N)));         
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
