/*
 * Flags bars priced under N whose close is within P percent of its highest close over M weeks. Run
 * converts weeks to bars, finds that highest close, and tests the price cap and the band together.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// DownT 的摘要说明
	/// </summary>
	public class DownT : FormulaBase {
		// 系统公式 DownT
    public double N				= 0;		//N 参数
    /// <summary>
    /// Percentage of the high that sets the lower bound of the band. At 90, closes down to 90% of
    /// the high still qualify.
    /// </summary>
    public double P				= 0;		//P 参数
    /// <summary>
    /// Look-back length in weeks. Run multiplies it by 5 to get bars, so 52 becomes 260.
    /// </summary>
    public double M				= 0;		//M 参数
	
    public DownT() {
        Description = "DownT will show all stocks under N which closed less than P% below their M week high. So for example, if the 52 week high is $10 and the stock closed at $9.00 it would be in the screen.  If it closed at $8.90 it would not show up.";
        Namespace = new string[] { "FML", "Scan", "Indicator" };
        AddParam("N", 10, 0, 1000);
        AddParam("P", 90, 0, 100);
        AddParam("M", 52, 0, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        FormulaData A = HHV(C, M * 5); A.Name = "A";
        // With A=10 and P=90, the band is 9..10. A close of 9 passes the band and the C<N test for
        // N=10, while 8.9 falls outside the band.
        FormulaData RETURN = (C < N & BETWEEN(C, A * P / 100, A));
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
}
}
