/*
 * Flags bars where CROSS of the N2-bar average of the close against the N1-bar average holds and
 * ISDOWN also holds, giving one combined series.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    
    /// <summary>
    /// MCD
    /// </summary>
    public class MCD : FormulaBase
    {
        public double N1 = 0;
        public double N2 = 0;

        public MCD()
        {
			this.Description = "Stocks that had the simple moving average of the last N1 closing prices move below the simple moving average of the last N2 closing prices.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N1", 13, 1, 100);
			this.AddParam("N2", 50, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// With the defaults 13 and 50, the 50-bar average is CROSS's first argument and the
			// 13-bar average its second, and & joins the result with ISDOWN.
			FormulaData IsDown_C_N1_D_N2 = CROSS(MA(C,N2),MA(C,N1))&ISDOWN;

			return new FormulaPackage(new FormulaData[]{IsDown_C_N1_D_N2},"");
        }
    }
}
