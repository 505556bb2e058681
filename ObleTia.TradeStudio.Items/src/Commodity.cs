/*
 * Represents one instrument, identified by a code and an intraday flag. It holds the latest data
 * provider obtained for it and raises DataChanged whenever that provider is replaced. The provider
 * is either fetched again from the data manager or handed in by another caller.
 */
namespace ObleTia.TradeStudio.Items
{
    using System;
    using System.Timers;
    using System.Runtime.CompilerServices;
    using ObleTia.Charts.Finance.DataProvider;

    public enum CommodityRefreshRate
    {
        /// <summary>
        /// A lower value means more frequent refreshes, because CommodityManager refreshes when the
        /// whole-second count of a timer tick is a multiple of it; High refreshes on every third
        /// second.
        /// </summary>
        High = 3,
        Normal = 5,
        Low = 10
    }

    public delegate void CommodityEventHandler(Object sender, CommodityEventArgs e);

    public class Commodity
    {
        private string code;
        private IDataProvider dataProvider;
        private IDataManager dataManager;
        private bool intraday;
        private CommodityRefreshRate rate;

        private CommodityEventHandler m_DataChanged;

        public Commodity(string code, IDataManager dataManager, bool intraday, CommodityRefreshRate rate)
        {
            this.dataManager = dataManager;
            // CommodityManager does not register the commodity when this first lookup gives null.
            dataProvider = dataManager[code];
            this.code = code;
            this.intraday = intraday;
            this.rate = rate;
        }

        public CommodityRefreshRate Rate
        {
            get { return rate; }
            set { rate = value; }
        }

        public bool Intraday
        {
            get { return intraday; }
        }

        public string Code
        {
            get { return code; }
        }

        public event CommodityEventHandler DataChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                m_DataChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                m_DataChanged -= value;
            }
        }

        public void Refresh(IDataProvider idp)
        {
            dataProvider = idp;
            CommodityEventArgs e = new CommodityEventArgs(dataProvider);
            // Copying the delegate to a local stops a handler removed on another thread, between
            // the null check and the call, from leaving a null to invoke.
            CommodityEventHandler handler = m_DataChanged;
            if (handler != null)
                handler(this, e);
        }

        public void Refresh()
        {
            dataProvider = dataManager[code];
            CommodityEventArgs e = new CommodityEventArgs(dataProvider);
            CommodityEventHandler handler = m_DataChanged;
            if (handler != null)
                handler(this, e);
        }

        public IDataProvider LastDataProvider
        {
            get { return dataProvider; }
        }

        ~Commodity()
        {
            // Unregisters from CommodityManager's static lists when the object is collected.
            CommodityManager.RemoveCommodity(this);
        }

    }

    public class CommodityEventArgs : EventArgs
    {
        private IDataProvider idp;

        public CommodityEventArgs(IDataProvider idp)
        {
            this.idp = idp;
        }

        public IDataProvider DataProvider
        {
            get { return idp; }
        }

    }
}
