/*
 * Combines two gap formulas. "GD(P)" must hold on the previous bar, shifted by REF(...,1), and
 * "GU(P)" must hold on the current bar. The same P is passed to both, and Description is empty.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    
    /// <summary>
    /// IB
    /// </summary>
    public class IB : FormulaBase
    {
        public double P = 0;

        public IB()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
			
			this.AddParam("P", 2.5, 1, 100);

        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData IsIB = REF(FML(DP,"GD(P)"),1) & FML(DP,"GU(P)");

			return new FormulaPackage(new FormulaData[]{IsIB},"");
        }
    }
}
