/*
 * Flags the bar on which Chaikin Money Flow over N bars drops below −0.20. Run computes per-bar
 * money-flow volume and divides its N-bar average by the volume average before testing the
 * crossing.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// CMFD 的摘要说明
	/// </summary>
	public class CMFD : FormulaBase {
		// 系统公式 CMFD
    public double N				= 0;		//N 参数
	
    public CMFD() {
        Description = "Stocks for which the 21-day Chaikin Money Flow oscillator has just moved below the -20% level.\r\n";
        Namespace = new string[] { "FML", "Scan", "Indicator" };
        AddParam("N", 21, 1, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The multiplier ((C−L)−(H−C))/(H−L) runs from −1 to +1. For example, H=12, L=10, C=11.5
        // gives 0.5, which is then scaled by volume.
        FormulaData AD = (CLOSE - LOW - (HIGH - CLOSE)) / (HIGH - LOW) * VOL; AD.Name = "AD";
        // The ratio of averages equals summed flow over summed volume. CROSS(−0.20, ratio) fires
        // when the ratio falls below −0.20.
        FormulaData RETURN = CROSS(-0.20, MA(AD, N) / MA(VOL, N));         
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
