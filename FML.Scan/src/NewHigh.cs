/*
 * Flags bars whose high equals HHV(H, N), the highest high over N bars, once BARSCOUNT(C) has
 * reached N.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    
    /// <summary>
    /// NewHigh
    /// </summary>
    public class NewHigh : FormulaBase
    {
		public double N = 0;

        public NewHigh()
        {
			this.Description = "Newest high within N days";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 3, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// Precedence groups this as (HHV == H) & (BARSCOUNT >= N). With N = 3, BARSCOUNT(C)
			// must be at least 3.
			FormulaData NH = HHV(H, N)==H & BARSCOUNT(C) >= N;

			return new FormulaPackage(new FormulaData[]{NH},"");
        }
    }
}
