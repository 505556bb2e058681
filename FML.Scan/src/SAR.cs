/*
 * Flags bars where SARTURN(N, STEP, MAXP) equals 1, with defaults 10, 2 and 20. Any other SARTURN
 * value leaves the bar unflagged. Description is empty.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    using ObleTia.Charts.Finance.Indicators;

    /// <summary>
    /// SAR
    /// </summary>
    public class SAR : FormulaBase
    {
		public double N = 0;
		public double STEP = 0;
		public double MAXP = 0;

        public SAR()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 10, 1, 50);
			// STEP and MAXP are passed to SARTURN exactly as registered, with defaults 2 and 20.
			this.AddParam("STEP", 2, 1, 5);
			this.AddParam("MAXP", 20, 5, 80);

        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;
			
			FormulaData TURN_UP = SARTURN(N,STEP,MAXP) == 1;

			return new FormulaPackage(new FormulaData[]{TURN_UP},"");
        }
        
    }
}
