// Stands in for Syncfusion's XP menus and tool bars (paid, not served): each Bar becomes a MenuStrip or ToolStrip on its form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	[Flags]
	public enum BarStyle { AllowQuickCustomizing = 1, DrawDragBorder = 2, UseWholeRow = 4, StatusBar = 8 }

	public class BarManager : Component, ISupportInitialize
	{
		public BarManager(IContainer container, Form form)
		{
			container.Add(this);
			Form = form;
		}

		/// <summary>
		/// In this stub the stream is only stored and never read, so the bars' places come from
		/// EndInit alone; Syncfusion's BarManager uses it to restore the saved bar positions.
		/// </summary>
		public MemoryStream BarPositionInfo { get; set; }
		public List<Bar> Bars = new List<Bar>();
		public List<string> Categories = new List<string>();
		public List<BarItem> Items = new List<BarItem>();
		public string CurrentBaseFormType { get; set; }
		public Form Form { get; set; }
		public ImageList ImageList { get; set; }
		public ImageList LargeImageList { get; set; }
		public VisualStyle Style { get; set; }

		public void BeginInit() {}

		// The last strip added docks outermost: tool bars in reverse order, then the menu on top.
		// Menus are not merged: an MDI child keeps its own.
		public void EndInit()
		{
			for (int i = Bars.Count - 1; i >= 0; i--)
			{
				if (!Bars[i].IsMenu)
				{
					Form.Controls.Add(Bars[i].CreateStrip());
				}
			}
			foreach (Bar bar in Bars)
			{
				if (bar.IsMenu)
				{
					MenuStrip menu = (MenuStrip)bar.CreateStrip();
					menu.AllowMerge = false;
					Form.Controls.Add(menu);
					Form.MainMenuStrip = menu;
				}
			}
		}
	}

	public class MainFrameBarManager : BarManager
	{
		public MainFrameBarManager(IContainer container, Form form) : base(container, form) {}
		public bool ResetCustomization { get; set; }
	}

	public class ChildFrameBarManager : BarManager
	{
		public ChildFrameBarManager(IContainer container, Form form) : base(container, form) {}
	}

	public class Bar
	{
		public Bar(BarManager manager, string name)
		{
			Manager = manager;
			BarName = name;
		}

		public string BarName { get; set; }
		public BarStyle BarStyle { get; set; }
		public BarManager Manager { get; set; }
		public List<BarItem> Items = new List<BarItem>();

		internal bool IsMenu
		{
			get { return BarName == "Menu Bar"; }
		}

		internal ToolStrip CreateStrip()
		{
			ToolStrip strip = IsMenu ? new MenuStrip() : new ToolStrip();
			strip.Name = BarName;
			foreach (BarItem item in Items)
			{
				strip.Items.Add(item.CreateItem(IsMenu));
			}
			return strip;
		}
	}

	// One ToolStripItem per place the item sits in; all show its state and raise its Click.
	public class BarItem
	{
		protected List<ToolStripItem> _arrPlaces = new List<ToolStripItem>();
		private string _sText = "";
		private bool _bChecked;
		private bool _bVisible = true;

		public int CategoryIndex { get; set; }
		public string ID { get; set; }
		public object Tag { get; set; }
		public event EventHandler Click;

		public string Text
		{
			get { return _sText; }
			set { _sText = value; Refresh(); }
		}

		public bool Checked
		{
			get { return _bChecked; }
			set { _bChecked = value; Refresh(); }
		}

		public bool Visible
		{
			get { return _bVisible; }
			set { _bVisible = value; Refresh(); }
		}

		internal ToolStripItem CreateItem(bool menu)
		{
			ToolStripItem place = CreatePlace(menu);
			place.Click += delegate { if (Click != null) Click(this, EventArgs.Empty); };
			_arrPlaces.Add(place);
			Show(place);
			return place;
		}

		protected virtual ToolStripItem CreatePlace(bool menu)
		{
			return menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
		}

		protected virtual void Show(ToolStripItem place)
		{
			place.Text = _sText;
			place.Visible = _bVisible;
			if (place is ToolStripMenuItem)
			{
				((ToolStripMenuItem)place).Checked = _bChecked;
			}
			else if (place is ToolStripButton)
			{
				((ToolStripButton)place).Checked = _bChecked;
			}
		}

		void Refresh()
		{
			foreach (ToolStripItem place in _arrPlaces)
			{
				Show(place);
			}
		}
	}

	public class ParentBarItem : BarItem
	{
		public List<BarItem> Items = new List<BarItem>();
		public List<int> SeparatorIndices = new List<int>();
		public VisualStyle Style { get; set; }

		protected override ToolStripItem CreatePlace(bool menu)
		{
			ToolStripMenuItem drop = new ToolStripMenuItem();
			for (int i = 0; i < Items.Count; i++)
			{
				if (SeparatorIndices.Contains(i))
				{
					drop.DropDownItems.Add(new ToolStripSeparator());
				}
				drop.DropDownItems.Add(Items[i].CreateItem(true));
			}
			return drop;
		}
	}

	// An editable combo box; Text is its tool tip, TextBoxValue the text in the box.
	public class ComboBoxBarItem : BarItem
	{
		private string _sValue = "";

		public string TextBoxValue
		{
			get { return _sValue; }
			set
			{
				_sValue = value;
				foreach (ToolStripItem place in _arrPlaces)
				{
					place.Text = value;
				}
			}
		}

		protected override ToolStripItem CreatePlace(bool menu)
		{
			ToolStripComboBox combo = new ToolStripComboBox();
			combo.Text = _sValue;
			combo.TextChanged += delegate { _sValue = combo.Text; };
			return combo;
		}

		protected override void Show(ToolStripItem place)
		{
			place.ToolTipText = Text;
			place.Visible = Visible;
		}
	}
}
