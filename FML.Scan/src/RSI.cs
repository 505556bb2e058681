/*
 * Applies CROSS to the RSI output of "RSI(N)" and the fixed level LL, with defaults 6 and 20. The
 * RSI series is the first argument and the level the second.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// RSI
    /// </summary>
    public class RSI : FormulaBase
    {
		public double N = 0;
		/// <summary>
		/// LL is a level, not a period, and is registered with the range 0 to 40.
		/// </summary>
		public double LL = 0;

        public RSI()
        {
			this.Description = "";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};
			
			this.AddParam("N", 6, 2, 100);
			this.AddParam("LL", 20, 0, 40);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			FormulaData cross = CROSS(FML(DP,"RSI(N)[RSI]"),LL);

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
