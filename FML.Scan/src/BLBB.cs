/*
 * Marks bars where the lower line of the "BB(N,2)" band crosses the close, with N defaulting to
 * 20. The width argument 2 is fixed in the formula text.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    using ObleTia.Charts.Finance.Indicators;

    /// <summary>
    /// BLBB
    /// </summary>
    public class BLBB : FormulaBase
    {
        public double N = 0;

        public BLBB()
        {
			this.Description = "Stocks which closed below the lower line of their N-day Bollinger Band and which were above that same band after the previous trading session.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 20, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;


			// The argument order is the reverse of the upper-band scan: the lower band comes first
			// and the close second.
			FormulaData IsCrossBelow = CROSS(FML(DP,"BB(N,2)[LOWER]"), C);

			return new FormulaPackage(new FormulaData[]{IsCrossBelow},"");
        }
    }
}
