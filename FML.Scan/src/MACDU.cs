/*
 * Builds DIFF and DEA the same way as the plain MACD scan, then applies LONGCROSS with DIFF first,
 * DEA second and a count of 3. MACDD uses the same arguments with DEA and DIFF swapped.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// MACDU
    /// </summary>
    public class MACDU : FormulaBase
    {

        public double LONG = 0;
        public double SHORT = 0;
        public double M = 0;

        public MACDU()
        {
			this.Description = "Stocks whose MACD line crossed above the signal line today after being below the signal line for the previous three days. The MACD parameters used are 26 and 12 and the signal line is a 9-day EMA of the MACD line.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("Long", 26, 1, 100);
			this.AddParam("Short", 12, 1, 100);
			this.AddParam("M", 9, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// With the defaults, this is the 12-bar EMA of the close minus the 26-bar EMA.
			FormulaData macd = EMA(CLOSE,SHORT) - EMA(CLOSE,LONG);
			macd.Name = "DIFF";

			FormulaData dea = EMA(macd,M);
			dea.Name = "DEA";

			// The argument order decides the direction: DIFF comes first here. The count 3 matches
			// the three previous days in the Description and is fixed, not a parameter.
			FormulaData cross = LONGCROSS(macd,dea,3);

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
