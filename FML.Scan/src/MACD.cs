/*
 * Builds DIFF as the SHORT-bar EMA of the close minus the LONG-bar EMA, and DEA as the M-bar EMA
 * of DIFF. It then flags bars where DIFF crosses DEA, with defaults 12, 26 and 9.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// MACD
    /// </summary>
    public class MACD : FormulaBase
    {

        public double LONG = 0;
        public double SHORT = 0;
        public double M = 0;

        public MACD()
        {
			this.Description = "DIFF line cross DEA from below.";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("LONG", 26, 20, 100);
			this.AddParam("SHORT", 12, 5, 50);
			this.AddParam("M", 9, 2, 40);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// DIFF is positive whenever the SHORT-bar average is above the LONG-bar one.
			FormulaData macd = EMA(CLOSE,SHORT) - EMA(CLOSE,LONG);
			macd.Name = "DIFF";

			// DEA is computed from DIFF, so it has to come after DIFF.
			FormulaData dea = EMA(macd,M);
			dea.Name = "DEA";

			FormulaData cross = CROSS(macd,dea);

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
