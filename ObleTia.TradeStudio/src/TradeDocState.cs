/*
 * Saves and restores the layout of one chart document: ticker, data cycle, drawing objects as XML,
 * start bar, overlay formulas, main area height, and the formulas of each extra area.
 * GetObjectData reads this from the live ObjectManager and ChartWinControl when they are attached,
 * and from the stored fields otherwise. The deserializing constructor only fills fields. The saved
 * values are applied later, when the ObjectManager and ChartControl setters run LoadObjectManager
 * and SetupChart. SerializeDocState and DeserializeDocState turn a state into a SOAP string and
 * back.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Collections;
using System.Text;
using ObleTia.Charts.Finance;
using ObleTia.Charts.Finance.Win;

using ObleTia.Charts.Finance.Objects;
using ObjectManager = ObleTia.Charts.Finance.Objects.ObjectManager;

namespace ObleTia.TradeStudio
{
    [Serializable()]
    public class TradeDocState : ISerializable
    {
        #region Private Fields
        private string ticker;
        private string xmlObjectManager;
        private string overlayFormulas;
        private double mainAreaHeight;
        private ArrayList formulaAreaStates;
        private int startBar;
        private string datacycle;
        #endregion

        #region Version
        /// <summary>
        /// Live objects take priority over cached fields. When chartControl is null, no StartBar,
        /// OverlayFormulas, MainAreaHeight or FormulaAreaStates entries are written, so the reading
        /// constructor falls back to its defaults for them, including startBar -1.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Ticker", ticker);
            if(objectManager == null)
            {
                info.AddValue("ObjectManager", xmlObjectManager);
            }
            else
            {
                StringWriter stringWriter = new StringWriter();
                objectManager.WriteXml(stringWriter);
                info.AddValue("ObjectManager", stringWriter.ToString());
            }
            if(chartControl == null)
            {
                info.AddValue("ChartControl", "NULL");
            }
            else
            {
                // Area 0 is the price area. Its height is saved on its own as MainAreaHeight.
                // Every later area becomes a FormulaAreaState holding its height, name, and each
                // formula's name plus parameter string.
                formulaAreaStates = new ArrayList();
                foreach (FormulaArea area in chartControl.Chart.Areas)
                {
                    if (chartControl.Chart.Areas.IndexOf(area) > 0) //skip first non formula area
                    {
                        FormulaAreaState areaState = new FormulaAreaState();
                        areaState.FormulaStates = new ArrayList();
                        foreach (FormulaBase formula in area.Formulas)
                        {
                            FormulaState formulaState = new FormulaState();
                            formulaState.Name = formula.Name;
                            formulaState.Params = formula.GetParamString();
                            areaState.FormulaStates.Add(formulaState);
                        }
                        areaState.Height = area.HeightPercent;
                        areaState.Name = area.Name;
                        formulaAreaStates.Add(areaState);
                    }
                }
                info.AddValue("StartBar", chartControl.StartBar);
                info.AddValue("OverlayFormulas", chartControl.OverlayFormulas);
                info.AddValue("MainAreaHeight", chartControl.Chart.Areas[0].HeightPercent);
                info.AddValue("FormulaAreaStates", formulaAreaStates);
                
            }
            info.AddValue("DataCycle", datacycle);

        }

        public TradeDocState()
        {
            objectManager = null;
            chartControl = null;
            formulaAreaStates = null;
            ticker = null;
            // "NULL" is the same marker that LoadObjectManager checks, so a fresh state never
            // feeds XML to ReadXml. startBar -1 makes SetupChart do nothing.
            xmlObjectManager = "NULL";
            startBar = -1;
            overlayFormulas = "";
            datacycle = "Day";
        }

        /// <summary>
        /// Each entry is read inside its own try block, so a missing or bad entry resets only that
        /// field and the rest still load. mainAreaHeight keeps 0 when absent, but it is only used
        /// when FormulaAreaStates was also read.
        /// </summary>
        public TradeDocState(SerializationInfo info, StreamingContext context)
        {
            try
            {
                ticker = info.GetString("Ticker");
            }
            catch
            {
                ticker = null;
            } 
            try
            {

                xmlObjectManager = info.GetString("ObjectManager");
                // objectManager is still null at this point, so nothing is parsed. The XML stays
                // in xmlObjectManager until the ObjectManager setter is called.
                LoadObjectManager();
            }
            catch
            {
                xmlObjectManager = null;
            }
            try
            {
                
                startBar = info.GetInt32("StartBar");

            }
            catch
            {
                startBar = -1;
            }
            try
            {
                overlayFormulas = info.GetString("OverlayFormulas");
            }
            catch
            {
                overlayFormulas = "";
            }
            try
            {
                formulaAreaStates = (ArrayList)info.GetValue("FormulaAreaStates", typeof(ArrayList));
            }
            catch
            {
                formulaAreaStates = null;
            }
            try
            {
                mainAreaHeight = info.GetDouble("MainAreaHeight");
            }
            catch { }
            try
            {
                datacycle = info.GetString("DataCycle");
            }
            catch
            {
                datacycle = "Day";
            }
        }
        #endregion

        #region Public Properties
        public string Ticker
        {
            get { return ticker; }
            set { ticker = value; }
        }
        public string Datacycle
        {
            get { return datacycle; }
            set { datacycle = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only acts when both saved XML and a target manager exist. That is why it is called from
        /// both the deserializing constructor and the ObjectManager setter: whichever happens
        /// second does the load.
        /// </summary>
        void LoadObjectManager()
        {
            if (xmlObjectManager != "NULL" && objectManager != null)
            {
                StringReader stringReader = new StringReader(xmlObjectManager);
                objectManager.ReadXml(stringReader);
            }
        }


        #endregion

        #region Object Manager
        private ObjectManager objectManager;
        /// <summary>
        /// Write-only. Assigning the manager immediately replays any saved drawing-object XML into
        /// it.
        /// </summary>
        public ObjectManager ObjectManager
        {
            set { objectManager = value; LoadObjectManager(); }
        }
        #endregion

        #region Chart Control
        private ChartWinControl chartControl;

        /// <summary>
        /// Runs only when a start bar was restored. Overlay formulas are applied if non-empty. The
        /// saved extra areas are rebuilt in order, each formula being recreated by passing its name
        /// joined to its parameter string to GetFormulaByName.
        /// </summary>
        private void SetupChart()
        {
            if (startBar != -1 )
            {
                if(overlayFormulas != "")
                {
                    chartControl.OverlayFormulas = overlayFormulas;
                }
                if(formulaAreaStates != null)
                {
                    chartControl.Chart.Areas[0].HeightPercent = mainAreaHeight;
                    foreach (FormulaAreaState areaState in formulaAreaStates)
                    {
                        chartControl.AreaCount++;
                        FormulaArea formulaArea = new FormulaArea(chartControl.Chart);
                        formulaArea.HeightPercent = areaState.Height;
                        foreach (FormulaState forState in areaState.FormulaStates)
                        {
                            FormulaBase formula = FormulaBase.GetFormulaByName(
                                forState.Name + forState.Params);
                            formulaArea.AddFormula(formula);
                        }
                        chartControl.Chart.Areas.Add(formulaArea);
                    }
                }
                // Called once, after all areas are added and before the start bar is restored.
                chartControl.Rebind();
                //causes chart to redraw completely not just area redraw.
                chartControl.StartBar = startBar;
               
            }
        }
        /// <summary>
        /// Write-only. Assigning the control applies the saved chart layout to it right away.
        /// </summary>
        public ChartWinControl ChartControl
        {
            set { chartControl = value; SetupChart(); }
        }

        #endregion

        #region XML Serialization Methods
        /// <summary>
        /// The SOAP output is written to memory, then the stream is rewound and read back as UTF-8
        /// text. Without the Seek, ReadToEnd would start at the end and return an empty string.
        /// </summary>
        public static string SerializeDocState(TradeDocState state)
		{
            IFormatter formatter = new SoapFormatter();
        
            System.IO.Stream stream = new System.IO.MemoryStream();

            // Serialize the state object into the stream.
            formatter.Serialize(stream, state);

            // Re-read the stream from the beginning.
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            // Read the contents of the stream into a string.
            System.IO.TextReader tr = new System.IO.StreamReader(stream, Encoding.UTF8);

            return tr.ReadToEnd();
        }

        /// <summary>
        /// AutoFlush pushes the written text into the memory stream before the rewind. Without it,
        /// Deserialize could see an empty or partial stream.
        /// </summary>
        public static TradeDocState DeserializeDocState(string state)
		{
            IFormatter formatter = new SoapFormatter();
            System.IO.Stream serializestream = new System.IO.MemoryStream();
            System.IO.StreamWriter tw = new System.IO.StreamWriter(serializestream, Encoding.UTF8);
            tw.AutoFlush = true;
            tw.Write(state);

            // Re-read the stream from the beginning.
            serializestream.Seek(0, System.IO.SeekOrigin.Begin);
            return (TradeDocState)formatter.Deserialize(serializestream);
        }
        #endregion
        
    }

    /// <summary>
    /// One saved chart area other than area 0. FormulaStates holds boxed FormulaState values,
    /// Height is the area's HeightPercent.
    /// </summary>
    [Serializable()]
    public struct FormulaAreaState
    {
        public ArrayList FormulaStates;
        public string Name;
        public double Height;
    }

    /// <summary>
    /// Name and Params are joined back together by SetupChart to recreate the formula.
    /// </summary>
    [Serializable()]
    public struct FormulaState
    {
        public string Name;
        public string Params;
    }
}
