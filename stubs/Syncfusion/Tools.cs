// Stands in for Syncfusion's docking, tabbed MDI and status bar (paid, not served) on plain Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	public enum VisualStyle { Office2003 }
}

namespace Syncfusion.Windows.Forms.Tools
{
	public enum HorzFlowAlign { Left }

	public class StatusBarAdv : Panel, ISupportInitialize
	{
		public Color BorderColor { get; set; }
		public Rectangle CustomLayoutBounds { get; set; }
		public Size Spacing { get; set; }
		public void BeginInit() {}
		public void EndInit() {}
	}

	public class StatusBarAdvPanel : Label
	{
		public Color BorderColor { get; set; }
		public HorzFlowAlign HAlign { get; set; }
	}

	// Keeps its settings; the MDI layout is left to Windows Forms.
	public class DockingManager : Component, ISupportInitialize
	{
		public DockingManager(IContainer container)
		{
			container.Add(this);
		}

		public MemoryStream DockLayoutStream { get; set; }
		public Control HostControl { get; set; }
		public void BeginInit() {}
		public void EndInit() {}
	}

	// The MDI children stay plain Windows Forms MDI windows.
	public class TabbedMDIManager
	{
		public bool ThemesEnabled { get; set; }
		public bool UseIconsInTabs { get; set; }
		public void AttachToMdiContainer(Form form) {}
	}
}
