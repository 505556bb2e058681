/*
 * Flags the bar on which the Commodity Channel Index rises through +100. Run builds the typical
 * price, turns it into CCI over N bars and returns the crossing as one boolean series.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// CCIB 的摘要说明
	/// </summary>
	public class CCIB : FormulaBase {
		// 系统公式 CCIB
    public double N				= 0;		//N 参数
	
    public CCIB() {
        Description = "Stocks for which the 20-day Commodity Channel Index (CCI) has just moved above the +100 level.";
        Namespace = new string[] { "FML", "Scan", "Indicator" };
        AddParam("N", 20, 1, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The typical price is the mean of high, low and close. For example, 12, 10 and 11 give
        // 11.
        FormulaData TYP = (HIGH + LOW + CLOSE) / 3.0; TYP.Name = "TYP";
        // CCI = (TYP − N-bar average) / (0.015 × N-bar mean absolute deviation). CROSS(cci, 100)
        // is true only on the bar where the value moves above 100, e.g. 95 then 104, and not while
        // it stays above.
        FormulaData RETURN = CROSS((TYP - MA(TYP, N)) / (0.015 * AVEDEV(TYP, N)), 100);         
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
