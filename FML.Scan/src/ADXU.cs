/*
 * Flags bars where the ADX series from the "ADX(N)" formula crosses the level M while that
 * formula's +DI output is above its -DI output, and returns that one boolean series as the
 * package's only output.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;

    /// <summary>
    /// ADXU
    /// </summary>
    public class ADXU : FormulaBase
    {
		public double N = 0;
		public double M = 0;

        public ADXU()
        {
			this.Description = "Stocks for which the N-day ADX Line just moved above the +M level (signaling a new trend) and the +DI line is above the -DI line (signaling that the new trend is upwards).";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N", 14, 1, 100);
			this.AddParam("M", 20, 1, 100);
        }


        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// C# precedence groups this as CROSS(...) & (+DI > -DI), because > binds tighter than
			// &.
			FormulaData cross = CROSS(FML(DP,"ADX(N)"),M) & FML(DP,"ADX(N)[+DI]") > FML(DP,"ADX(N)[-DI]");

			return new FormulaPackage(new FormulaData[]{cross},"");
        }
    }
}
