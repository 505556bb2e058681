/*
 * Applies LONGCROSS(LL, RSI, 3), with the level as the first argument and the RSI output of
 * "RSI(N)" as the second. Defaults are 14 and 70.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    
    /// <summary>
    /// RSID
    /// </summary>
    public class RSID : FormulaBase
    {
		public double N = 0;
		public double LL = 0;

        public RSID()
        {
			this.Description = "Stocks whose RSI line moved below 70 today after being above 70 for the previous three days. The RSI period used is 14.";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 14, 1, 100);
			this.AddParam("LL", 70, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// The count 3 matches the Description's three previous days and is fixed, not a
			// parameter.
			FormulaData cross = LONGCROSS(LL, FML(DP,"RSI(N)[RSI]"), 3);

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
