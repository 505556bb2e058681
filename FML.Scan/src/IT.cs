/*
 * Reverses the gap pair. "GU(P)" must hold on the previous bar, shifted by REF(...,1), and "GD(P)"
 * must hold on the current bar.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// IT
    /// </summary>
    public class IT : FormulaBase
    {
        public double P = 0;

        public IT()
        {
			this.Description = "Stocks that gapped up at least P percent yesterday and gapped down at least 2.5 percent today.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("P", 2.5, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// P is passed to both formulas, so today's gap is tested against the same P, not a
			// separate number.
			FormulaData IsIT = REF(FML(DP,"GU(P)"),1) & FML(DP,"GD(P)");

			return new FormulaPackage(new FormulaData[]{IsIT},"");
        }
    }
}
