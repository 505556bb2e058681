/*
 * Flags bars where SARTURN reports the upward flip value 1. Run passes the three parameters to
 * SARTURN and keeps the bars whose result equals 1.0 exactly.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// SARB 的摘要说明
	/// </summary>
	public class SARB : FormulaBase {
		// 系统公式 SARB
    public double N				= 0;		//N 参数
    public double STEP			= 0;		//STEP 参数
    public double MAXP			= 0;		//MAXP 参数
	
    public SARB() {
      Description = "Stocks whose Parabolic SAR just \"flipped\" from above the price bars to below the price bars. The parameters used are 0.02 and 0.20.\r\n";
      Namespace = new string[] { "FML", "Scan", "Indicator" };//文件夹
      // These names match the public fields Run reads. SARTURN receives them in the order N, STEP,
      // MAXP.
      AddParam("N",   10,  1,  100);
      AddParam("STEP", 2,  0,  10);
      AddParam("MAXP", 20, 0,  100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The exact equality picks only bars where the turn series holds 1. SARS tests −1.0 with
        // the same call.
        FormulaData RETURN = (SARTURN(N, STEP, MAXP) == 1.0);         
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
  }
}
