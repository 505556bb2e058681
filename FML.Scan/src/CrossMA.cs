/*
 * Takes CROSS of the N1-bar moving average of the close over the N2-bar one, then applies EXIST
 * across N3 bars. The result is the single series in the returned package.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// CrossMA
    /// Cross of two moving averages of the closing price
    /// </summary>
    public class CrossMA : FormulaBase
    {
        public double N1 = 0;
        public double N2 = 0;
        public double N3 = 0;

        public CrossMA()
        {
			this.Description = "MA1 cross MA2 from below within N3 days";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N1", 13, 1, 200);
			this.AddParam("N2", 50, 1, 200);
			this.AddParam("N3", 5, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// With the defaults 13, 50 and 5, EXIST looks back over 5 bars of the CROSS series
			// between the 13-bar and 50-bar averages.
			FormulaData IsCross = EXIST(CROSS(MA(C, N1),MA(C, N2)), N3);

			return new FormulaPackage(new FormulaData[]{IsCross},"");
        }
    }
}
