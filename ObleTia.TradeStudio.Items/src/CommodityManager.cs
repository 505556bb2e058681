/*
 * Keeps a static registry of commodities and refreshes them from a single 100-millisecond timer
 * that restarts itself after each tick. For each code and intraday pair, a minimum list marks the
 * lowest-rate commodity, and only those entries fetch from their data manager. The provider they
 * get is then handed to every other registered commodity with the same pair, so one fetch serves
 * them all. A manager of the needed type must be added through AddDataManager before GetCommodity
 * runs.
 */
namespace ObleTia.TradeStudio.Items
{

    using System;
    using System.Timers;
    using System.Collections;
    using ObleTia.Charts.Finance.DataProvider;

    public class CommodityManager
    {
        /// <summary>
        /// All registered commodities; also the object the methods lock on to guard both lists.
        /// </summary>
        private static ArrayList commodityArray;
        /// <summary>
        /// The lowest-rate commodities per code and intraday pair, which are the entries the timer
        /// refreshes directly.
        /// </summary>
        private static ArrayList commodityMinimumArray;
        private static DataManagerCollection managersCollection;
        private static System.Timers.Timer aTimer;

        static CommodityManager()
        {
            commodityArray = new ArrayList();
            commodityMinimumArray = new ArrayList();
            managersCollection = new DataManagerCollection();
            // Create a timer with a 100 millisecond interval.
            aTimer = new System.Timers.Timer(100);
            // Hook up the Elapsed event for the timer.
            aTimer.Elapsed += new ElapsedEventHandler(aTimer_Elapsed);
            // With AutoReset off the timer fires once; aTimer_Elapsed restarts it in its finally
            // block, so a new tick only starts after the previous one has finished.
            aTimer.AutoReset = false;
            aTimer.Start();
        }

        public static IDataManager AddDataManager(IDataManager idm)
        {
            // Managers are keyed by exact runtime type, so a second instance of an already
            // registered type is ignored and the first one is returned.
            if (managersCollection[idm.GetType()] == null)
            {
                managersCollection.Add(idm);
                return idm;
            }
            else
                return managersCollection[idm.GetType()];
        }

        public static Commodity GetCommodity(string code, bool intraday, CommodityRefreshRate rate)
        {
            // The timer is paused while the lists change, and the lists are locked, since a tick
            // already running goes on enumerating them and an ArrayList enumeration throws if the
            // list is modified during it.
            aTimer.Stop();
            try
            {
                Type managerType;
                if (intraday)
                    managerType = typeof(IntraYahooDataManager);
                else
                    managerType = typeof(YahooDataManager);
                // Null when no manager of exactly this type was added; the Commodity constructor
                // then dereferences it.
                IDataManager dataManager = managersCollection[managerType];
                lock (commodityArray)
                {
                    Commodity minimumCommodityRate = MinimumRate(code, intraday);
                    Commodity commodity = new Commodity(code, dataManager, intraday, rate);
                    // A commodity whose first lookup returns no provider is not registered, and
                    // the caller gets null.
                    if (commodity.LastDataProvider != null)
                    {
                        commodityArray.Add(commodity);
                        if (minimumCommodityRate == null)
                            commodityMinimumArray.Add(commodity);
                        else if (minimumCommodityRate.Rate > commodity.Rate)
                            commodityMinimumArray.Add(commodity);
                    }
                    else
                        commodity = null;
                    return commodity;
                }
            }
            finally
            {
                aTimer.Start();
            }
        }

        public static void RemoveCommodity(Commodity commodityDelete)
        {
            lock (commodityArray)
            {
                commodityArray.Remove(commodityDelete);
                // Only a removed minimum entry needs a replacement, taken as the lowest-rate
                // commodity left with the same pair; if none is left, the pair drops out of the
                // minimum list.
                if (commodityMinimumArray.IndexOf(commodityDelete) != -1)
                {
                    Commodity minCommodityDelete = null;
                    foreach (Commodity commodity in commodityArray)
                    {
                        if (commodity.Code == commodityDelete.Code && commodity.Intraday == commodityDelete.Intraday)
                        {
                            if (minCommodityDelete == null)
                                minCommodityDelete = commodity;
                            //it's here only for 100% safety
                            else if (minCommodityDelete.Rate > commodity.Rate)
                                minCommodityDelete = commodity;
                        }
                    }
                    commodityMinimumArray.Remove(commodityDelete);
                    if (minCommodityDelete != null)
                        commodityMinimumArray.Add(minCommodityDelete);
                }
            }
        }

        private static void aTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // Whole seconds of the tick time; with rate Normal (5), a tick at second 1000
            // refreshes and one at second 1001 does not.
            long timerMessageTime = e.SignalTime.Ticks / TimeSpan.TicksPerSecond;
            long currentRate;
            IDataProvider dataProvider;
            try
            {
                lock (commodityArray)
                {
                    foreach (Commodity commodity in commodityMinimumArray)
                    {
                        currentRate = (int)commodity.Rate;
                        if (timerMessageTime % currentRate == 0)
                        {
                            // Fetches once for the pair; the matching commodities below receive
                            // this same provider instead of querying the manager themselves.
                            commodity.Refresh();
                            dataProvider = commodity.LastDataProvider;
                            foreach (Commodity equalsCommodity in commodityArray)
                                if (equalsCommodity.Code == commodity.Code &&
                                       equalsCommodity.Intraday == commodity.Intraday &&
                                       equalsCommodity != commodity)
                                    equalsCommodity.Refresh(dataProvider);
                        }
                    }
                }
            }
            finally
            {
                aTimer.Start();
            }
        }

        private static Commodity MinimumRate(string code, bool intraday)
        {
            foreach (Commodity commodity in commodityMinimumArray)
            {
                if (commodity.Code == code && commodity.Intraday == intraday)
                    return commodity;
            }
            return null;
        }
    }

    internal class DataManagerCollection : System.Collections.CollectionBase
    {
        public DataManagerCollection()
        {
        }

        /// <summary>
        /// A linear search on the exact runtime type, so a subclass of the requested type is not
        /// found; returns null when nothing matches.
        /// </summary>
        public IDataManager this[Type providerType]
        {
            get
            {
                foreach (IDataManager dataManager in this.List)
                {
                    if (providerType == dataManager.GetType())
                        return dataManager;
                }
                return null;
            }
        }

        public IDataManager this[int index]
        {
            get { return (IDataManager)base.List[index]; }
        }

        public virtual void Add(IDataManager idm)
        {
            base.List.Add(idm);
        }

        public virtual void Insert(int Index, IDataManager idm)
        {
            base.List.Insert(Index, idm);
        }

        public int IndexOf(IDataManager idm)
        {
            return base.List.IndexOf(idm);
        }

        public void Remove(IDataManager value)
        {
            base.List.Remove(value);
        }

        public void Remove(Type providerType)
        {
            base.List.Remove(this[providerType]);
        }
    }
}
