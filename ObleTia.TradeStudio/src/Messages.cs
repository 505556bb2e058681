/*
 * Supplies localized TradeStudio message strings as static properties. Each property looks up its
 * own key through one shared ResourceManager, using whatever culture is held in Culture at the
 * time of the call.
 */
using System.Globalization;
using System.Resources;
namespace ObleTia.TradeStudio {
/// <summary>
/// TradeStudio error messages.
/// </summary>
public class Messages {

	#region Properties

	/// <summary>
	/// Created on the first read of ResourceManager and then reused for every later lookup.
	/// </summary>
	private static ResourceManager	_resMgr;
	/// <summary>
	/// Null until it is set. GetString treats a null culture as the current UI culture.
	/// </summary>
	private static CultureInfo		_resCulture;

	/// <summary>
	/// ResourceManager used to manage Messages' properties.
	/// </summary>
	public static ResourceManager ResourceManager {
		get { 
			if (_resMgr == null)
				_resMgr = new ResourceManager("ObleTia.TradeStudio.Messages", typeof(Messages).Assembly);
			return _resMgr;
		}
	}

	/// <summary>
	/// Culture to use when getting properties.  If null, default culture is used.
	/// </summary>
	public static CultureInfo Culture {
		get { return _resCulture; }
		set { _resCulture = value; }
	}

	/// <summary>
	/// Each getter reads the resource again on every call, so a change to Culture shows on the next
	/// read. A key missing from the resources yields null.
	/// </summary>
	public static string CantLoadTicker {
		get { return ResourceManager.GetString("CantLoadTicker", _resCulture); }
	}

	public static string CantLoadTickerCapition {
		get { return ResourceManager.GetString("CantLoadTickerCapition", _resCulture); }
	}

	public static string CancelEditPortfolio {
		get { return ResourceManager.GetString("CancelEditPortfolio", _resCulture); }
	}

	public static string CancelEditPortfolioCapition {
		get { return ResourceManager.GetString("CancelEditPortfolioCapition", _resCulture); }
	}

	public static string DeletePortfolio {
		get { return ResourceManager.GetString("DeletePortfolio", _resCulture); }
	}

	public static string DeletePortfolioCapition {
		get { return ResourceManager.GetString("DeletePortfolioCapition", _resCulture); }
	}

	public static string CancelEditFormula {
		get { return ResourceManager.GetString("CancelEditFormula", _resCulture); }
	}

	public static string CancelEditFormulaCapition {
		get { return ResourceManager.GetString("CancelEditFormulaCapition", _resCulture); }
	}

	#endregion

	#region Constructors
	/// <summary>
	/// Other assemblies cannot create instances, and every member is static.
	/// </summary>
	internal Messages() {}
	#endregion

} // Messages
}
