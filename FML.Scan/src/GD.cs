/*
 * Detects a down gap by comparing the current high with the previous bar's low, taken by REF(L,1),
 * as a fraction of that low.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// GD
    /// </summary>
    public class GD : FormulaBase
    {
        public double P = 0;

        public GD()
        {
			this.Description = "Stocks whose current high was at least P percent lower than the previous day's low.";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("P", 2.5, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData LL = REF(L,1); LL.Name = "LL";
			
			// With P = 2.5, a previous low of 100 and a high of 97 give (100 - 97) / 100 = 0.03,
			// which is above 0.025, so the bar is flagged.
			FormulaData Gap = (LL - H) / LL > P/100;

			return new FormulaPackage(new FormulaData[]{Gap},"");
        }
    }
}
