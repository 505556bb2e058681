/*
 * Applies LONGCROSS(RSI, LL, 3), with the RSI output of "RSI(N)" as the first argument and the
 * level as the second. Defaults are 14 and 30.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// RSII
    /// </summary>
    public class RSII : FormulaBase
    {
		public double N = 0;
		public double LL = 0;

        public RSII()
        {
			this.Description = "Stocks whose RSI line moved above 30 today after being below 30 for the previous three days. The RSI period used is 14.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 14, 1, 100);
			this.AddParam("LL", 30, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// Swapping the two arguments gives the RSID form of this scan.
			FormulaData cross = LONGCROSS(FML(DP,"RSI(N)[RSI]"),LL , 3);

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
