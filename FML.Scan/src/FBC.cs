/*
 * Flags bars where open equals high, close equals low and the drop from open to close exceeds 5%
 * of the open.
 */
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.Charts.Finance;

namespace FML.Scan
{
    //***[FML.Scan.Pattern.FBC - FilledBlackCandle]
    public class FBC : FormulaBase
    {
        public FBC()
        {
            Description = "Stocks that have a black, filled-in candlestick at the end of their daily chart.\r\n";
            Namespace = new[] { "FML", "Scan", "Pattern" };
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
            DataProvider = DP;
             
            // Example: O=H=100 and L=C=94 give 6/100 = 0.06, so the bar passes.
            FormulaData a = O == H & L == C & (O - C) / O > 0.05;

            return new FormulaPackage(new[] { a }, "");
        }
    }
}
