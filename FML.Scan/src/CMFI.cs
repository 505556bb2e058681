/*
 * Flags the bar on which Chaikin Money Flow over N bars rises above +0.20. Run computes per-bar
 * money-flow volume, normalises its N-bar average by average volume and tests the crossing.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// CMFI 的摘要说明
	/// </summary>
	public class CMFI : FormulaBase {
		// 系统公式 CMFI
    public double N				= 0;		//N 参数
	
    public CMFI() {
        Description = "Stocks for which the 21-day Chaikin Money Flow oscillator has just moved above the +20% level.\r\n";
        Namespace = new string[] { "FML", "Scan", "Indicator" };
        AddParam("N", 21, 1, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData AD = (CLOSE - LOW - (HIGH - CLOSE)) / (HIGH - LOW) * VOL; AD.Name = "AD";
        // The ratio of averages equals summed flow over summed volume. Here the ratio is the first
        // argument, so the crossing fires when it moves above 0.20, e.g. 0.18 then 0.23.
        FormulaData RETURN = CROSS(MA(AD, N) / MA(VOL, N), 0.20);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
