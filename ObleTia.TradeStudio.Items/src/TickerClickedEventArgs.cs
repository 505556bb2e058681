/*
 * Delegate and arguments that carry the ticker code of the row clicked in StockWatchControl to its
 * subscribers.
 */
namespace ObleTia.TradeStudio.Items
{
    using System;

    public delegate void TickerClickedEventHandler(Object sender, TickerClickedEventArgs e);

    public class TickerClickedEventArgs : EventArgs
    {
        private string code;

        public TickerClickedEventArgs(string code)
        {
            this.code = code;
        }

        public string Code
        {
            get { return code; }
        }
    }
}
