/*
 * Marks bars where the close crosses the upper line of the "BB(N,2)" band formula, with N
 * defaulting to 20. The width argument 2 is written into the formula text and is not a parameter.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    using ObleTia.Charts.Finance.Indicators;

    /// <summary>
    /// AUBB
    /// </summary>
    public class AUBB : FormulaBase
    {
        public double N = 0;

        public AUBB()
        {
			this.Description = "Stocks which closed above the upper line of their N-day Bollinger Band and which were below that same band after the previous trading session.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
			
			this.AddParam("N", 20, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// The period reaches the band formula only through the letter N inside this text.
			FormulaData IsCrossAbove = CROSS(C, FML(DP,"BB(N,2)[UPPER]"));

			return new FormulaPackage(new FormulaData[]{IsCrossAbove},"");
        }
    }
}
