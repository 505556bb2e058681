/*
 * Flags bars where CROSS of the N1-bar average of the close against the N2-bar average holds and
 * ISUP also holds, giving one combined series.
 */
namespace FML.Scan
{
    using ObleTia.Charts.Finance;
    using ObleTia.Charts.Finance.DataProvider;
    
    /// <summary>
    /// MCU
    /// </summary>
    public class MCU : FormulaBase
    {
        public double N1 = 0;
        public double N2 = 0;

        public MCU()
        {
			this.Description = "Stocks that had the simple moving average of the last N1 closing prices move above the simple moving average of the last N2 closing prices.\r\n";
			this.Namespace = new string[]{"FML", "Scan", "Indicator"};

			this.AddParam("N1", 13, 1, 100);
			this.AddParam("N2", 50, 1, 100);
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
			DataProvider = DP;

			// With the defaults 13 and 50, the 13-bar average is CROSS's first argument and the
			// 50-bar average its second, and & joins the result with ISUP.
			FormulaData IsUp_C_N1_D_N2 = CROSS(MA(C,N1),MA(C,N2))&ISUP;

			return new FormulaPackage(new FormulaData[]{IsUp_C_N1_D_N2},"");
        }
    }
}
