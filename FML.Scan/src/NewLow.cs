/*
 * Flags bars whose low equals LLV(L, N), the lowest low over N bars, once BARSCOUNT(C) has reached
 * N. Description is empty.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// NewLow
    /// </summary>
    public class NewLow : FormulaBase
    {
		public double N = 0;

        public NewLow()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
			
			this.AddParam("N", 3, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// Precedence groups this as (LLV == L) & (BARSCOUNT >= N).
			FormulaData NL = LLV(L,N)==L  & BARSCOUNT(C) >= N;

			return new FormulaPackage(new FormulaData[]{NL},"");
        }
    }
}
