/*
 * Flags bars where open equals low, close equals high and the rise from open to close exceeds 5%
 * of the open.
 */
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.Charts.Finance;

namespace FML.Scan
{
    //***[FML.Scan.Pattern.HRC - HollowRedCandle]
    public class HRC : FormulaBase
    {
        public HRC()
        {
            Description = "Stocks that have a red, hollow candlestick at the end of their daily chart.\r\n";
            Namespace = new[] { "FML", "Scan", "Pattern" };
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
            DataProvider = DP;

            // Example: O=L=100 and H=C=104 give 0.04, which fails the 0.05 threshold.
            FormulaData a = O == L & H == C & (C - O) / O > 0.05;

            return new FormulaPackage(new[] { a }, "");
        }
    }
}
