/*
 * Detects an up gap by comparing the current low with the previous bar's high, taken by REF(H,1),
 * as a fraction of that high.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// GU
    /// </summary>
    public class GU : FormulaBase
    {
        public double P = 0;

        public GU()
        {
			this.Description = "Stocks whose current low was at least P percent higher than the previous day's high.";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("P", 2.5, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData LH = REF(H,1); LH.Name = "LH";

			// With P = 2.5, a previous high of 100 and a low of 103 give (103 - 100) / 100 = 0.03,
			// which is above 0.025, so the bar is flagged.
			FormulaData Gap = (L - LH) / LH > P/100;

			return new FormulaPackage(new FormulaData[]{Gap},"");
        }
    }
}
