/*
 * Holds what is saved between runs: the user GUID, window placement, the dataset, the Today page
 * state, the document states and an index. The whole object graph is written to or read from one
 * file with BinaryFormatter. That is why FormState and TodayState carry [Serializable]:
 * BinaryFormatter requires it of each object it reaches.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ObleTia.TradeStudio.Base;

namespace ObleTia.TradeStudio
{
	/// <summary>
	/// What the program keeps between runs in state.bin.
	/// </summary>
	[Serializable]
	public class AppState
	{
		public Guid UsrGUID = Guid.Empty;
		public FormState FormState = new FormState();
		public DatasetTradeStudio datasetTradeStudio = new DatasetTradeStudio();
		public TodayState TodayState = new TodayState();
		public ArrayList DocStates = new ArrayList();
		public int ActiveIndex;

		public static void SerializeState(AppState state, string fileName)
		{
			// File.Create truncates an existing file, so each save fully replaces the previous
			// state.
			using (Stream stream = File.Create(fileName))
				new BinaryFormatter().Serialize(stream, state);
		}

		public static AppState DeserializeState(string fileName)
		{
			// Throws when the file is missing or holds something other than an AppState, which the
			// caller must handle.
			using (Stream stream = File.OpenRead(fileName))
				return (AppState)new BinaryFormatter().Deserialize(stream);
		}
	}

	[Serializable]
	public class FormState
	{
		public FormWindowState WindowState;
		public int Top;
		public int Left;
		public int Width;
		public int Height;

		public FormState()
		{
		}

		/// <summary>
		/// Takes a snapshot of the form's window state and bounds as they are at the moment of the
		/// call.
		/// </summary>
		public FormState(Form form)
		{
			WindowState = form.WindowState;
			Top = form.Top;
			Left = form.Left;
			Width = form.Width;
			Height = form.Height;
		}
	}

	/// <summary>
	/// The Today page's stock watch: the watched codes and whether it is collapsed.
	/// </summary>
	[Serializable]
	public class TodayState
	{
		/// <summary>
		/// Starts empty rather than null, so a fresh state can be handed to the stock watch as it
		/// is.
		/// </summary>
		public string[] Codes = new string[0];
		public bool Minimized;
	}
}
