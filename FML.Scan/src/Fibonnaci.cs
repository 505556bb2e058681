/*
 * Flags bars whose close lies within 1% of a Fibonnaci level. Run evaluates the referenced
 * formula's A3 line through the same provider and tests the relative gap.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Control;

namespace FML.Scan {
	/// <summary>
	/// Fibonnaci 的摘要说明
	/// </summary>
	public class Fibonnaci : FormulaBase {

    public double N				= 0;		//N 参数
	
    public Fibonnaci() {
      Description = "";
      Namespace = new string[] { "FML", "Scan", "Indicator" };
      AddParam("N", 40, 1, 100);
    }

    public override FormulaPackage Run(ObleTia.Charts.Finance.DataProvider.IDataProvider DP) {
        DataProvider = DP;
        // The gap is taken relative to the close. For example, A3=101 and C=100 give 0.01, right
        // at the upper edge of −0.01..0.01.
        FormulaData RETURN = BETWEEN((FML(DP, "Fibonnaci(N)[A3]") - C) / C, -0.01, 0.01);
        return new FormulaPackage(new FormulaData[] { RETURN }, "");
    }
  }
}
