/*
 * Flags bars where SARTURN reports −1, the counterpart of SARB. Run passes N, STEP and MAXP to
 * SARTURN and keeps the bars whose result equals −1.0.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// SARS 的摘要说明
	/// </summary>
  public class SARS : FormulaBase {
		// 系统公式 SARS
    public double N				= 0;		//N 参数
    public double STEP			= 0;		//STEP 参数
    public double MAXP			= 0;		//MAXP 参数
	
    public SARS() {
      Description = "";
      Namespace = new string[] { "FML", "Scan", "Indicator" };
      AddParam("N",   10,  1,  100);
      // Unlike SARB, STEP and MAXP here have a minimum of 1, and STEP may go up to 100.
      AddParam("STEP", 2,  1,  100);
      AddParam("MAXP", 20, 1,  100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // Only the value −1 matches. Any other SARTURN output, including 1, gives false for that
        // bar.
        FormulaData RETURN = (SARTURN(N, STEP, MAXP) == -1.0);         
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
  }
}
