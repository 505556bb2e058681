/*
 * Flags bars with a small body, within 2% of the close, whose upper shadow above the body is
 * longer than the lower shadow below it.
 */
using ObleTia.Charts.Finance.DataProvider;
using ObleTia.Charts.Finance;

namespace FML.Scan
{
    //***[FML.Scan.Pattern.Shooting - ShootingStar]
    public class Shooting : FormulaBase
    {
        public Shooting()
        {
            Description = "A shooting star candlestick forms when a security advances significantly higher after the open, but gives up most or all of its intraday gain to close well off of its high. As opposed to the hanging man or the hammer, a shooting star looks like an upside down square lollipop with a long stick. Sometimes there will be a short lower shadow, but not always.\r\n";
            Namespace = new[] { "FML", "Scan", "Pattern" };
        }

        public override FormulaPackage Run(IDataProvider DP)
        {
            DataProvider = DP;

            // Example: O=100, C=101, H=110, L=99 give a body of 1/101 ≈ 0.01 and shadows of 9
            // versus 1, so the bar passes.
            FormulaData a = BETWEEN(ABS(O - C) / C, 0, 0.02) & H - MAX(O, C) > MIN(C, O) - L;

            return new FormulaPackage(new[] { a }, "");
        }
    }
}
