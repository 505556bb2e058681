/*
 * Tests the close against the lower line of the "BB(N,P)" band, with period N (default 26) and
 * width P (default 2) both exposed as parameters. CROSS takes the close first and the lower line
 * second. Description is left empty.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    using ObleTia.Charts.Finance.Indicators;

    /// <summary>
    /// BOLL
    /// </summary>
    public class BOLL : FormulaBase
    {
		public double N = 0;
		public double P = 0;
		
        public BOLL()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
			
			this.AddParam("N", 26, 5, 100);
			this.AddParam("P", 2, 0.1, 10);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;
			
			FormulaData C_LOWER_CROSS_BELOW = CROSS(C, FML(DP,"BB(N,P)[LOWER]"));

			return new FormulaPackage(new FormulaData[]{C_LOWER_CROSS_BELOW},"");
        }
    }
}
