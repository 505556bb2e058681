/*
 * Looks for down bars on heavy volume: volume above N1 times its N2-bar moving average while
 * ISDOWN holds.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// SVD
    /// </summary>
    public class SVD : FormulaBase
    {
        public double N1 = 0;
        public double N2 = 0;

        public SVD()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N1", 4, 1, 100);
			this.AddParam("N2", 20, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;
			
			// This groups as (V > MA(V,N2) * N1) & ISDOWN. With 4 and 20, a 20-bar average of
			// 1,000 needs volume above 4,000.
			FormulaData SVD = V > MA(V,N2) *(N1) & (ISDOWN);

			return new FormulaPackage(new FormulaData[]{SVD},"");
        }
        
    }
}
