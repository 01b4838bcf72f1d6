// Stand-in for Syncfusion's ColorUIControl and ColorUISelectedGroup: a colour chooser on Windows
// Forms tabs, a grid of colour swatches on the custom colours tab and lists of the named and the
// system colours on the others. Choosing a colour raises ColorSelected.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms
{
	/// <summary>
	/// The tabs of the control, in their order.
	/// </summary>
	public enum ColorUISelectedGroup
	{
		CustomColors,
		StandardColors,
		SystemColors
	}

	public class ColorUIControl : Control
	{
		private const int Columns = 8;
		private const int Rows = 8;
		private static readonly int[] Levels = { 0, 128, 192, 255 };
		private readonly TabControl _tabs = new TabControl();
		private readonly TabPage _customTab = new TabPage("Custom");
		private readonly Panel _swatches = new Panel();
		private Color _selectedColor = Color.Empty;

		public ColorUIControl()
		{
			_tabs.Dock = DockStyle.Fill;
			_swatches.Dock = DockStyle.Fill;
			_swatches.Paint += PaintSwatches;
			_swatches.MouseClick += delegate(object sender, MouseEventArgs e)
			{
				Size cell = SwatchSize();
				int column = e.X / cell.Width;
				int row = e.Y / cell.Height;
				if (column < Columns && row < Rows)
				{
					Choose(Swatch(row * Columns + column));
				}
			};
			_customTab.Controls.Add(_swatches);
			_tabs.TabPages.Add(_customTab);
			_tabs.TabPages.Add(ListTab("Standard", false));
			_tabs.TabPages.Add(ListTab("System", true));
			Controls.Add(_tabs);
		}

		public Color SelectedColor
		{
			get { return _selectedColor; }
		}

		public string CustomTabName
		{
			get { return _customTab.Text; }
			set { _customTab.Text = value; }
		}

		public ColorUISelectedGroup SelectedColorGroup
		{
			get { return (ColorUISelectedGroup)_tabs.SelectedIndex; }
			set { _tabs.SelectedIndex = (int)value; }
		}

		public event EventHandler ColorSelected;

		private void Choose(Color color)
		{
			_selectedColor = color;
			_swatches.Invalidate();
			if (ColorSelected != null)
			{
				ColorSelected(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The swatches run through four levels of red, green and blue: 64 colours.
		/// </summary>
		private static Color Swatch(int index)
		{
			return Color.FromArgb(Levels[index / 16], Levels[index / 4 % 4], Levels[index % 4]);
		}

		private Size SwatchSize()
		{
			return new Size(Math.Max(1, _swatches.ClientSize.Width / Columns), Math.Max(1, _swatches.ClientSize.Height / Rows));
		}

		private void PaintSwatches(object sender, PaintEventArgs e)
		{
			Size cell = SwatchSize();
			for (int i = 0; i < Columns * Rows; i++)
			{
				Rectangle bounds = new Rectangle(i % Columns * cell.Width, i / Columns * cell.Height, cell.Width, cell.Height);
				Color color = Swatch(i);
				using (SolidBrush brush = new SolidBrush(color))
				{
					e.Graphics.FillRectangle(brush, Rectangle.Inflate(bounds, -2, -2));
				}
				e.Graphics.DrawRectangle(color.ToArgb() == _selectedColor.ToArgb() ? Pens.Black : Pens.Gray, Rectangle.Inflate(bounds, -2, -2));
			}
		}

		/// <summary>
		/// A tab listing the known colours, the system ones or the others, each with its swatch.
		/// </summary>
		private TabPage ListTab(string name, bool systemColors)
		{
			ListBox list = new ListBox();
			list.Dock = DockStyle.Fill;
			list.DrawMode = DrawMode.OwnerDrawFixed;
			foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
			{
				Color color = Color.FromKnownColor(known);
				if (color.IsSystemColor == systemColors && color.A > 0)
				{
					list.Items.Add(color);
				}
			}
			list.DrawItem += delegate(object sender, DrawItemEventArgs e)
			{
				e.DrawBackground();
				if (e.Index >= 0)
				{
					Color color = (Color)list.Items[e.Index];
					Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 20, e.Bounds.Height - 4);
					using (SolidBrush brush = new SolidBrush(color))
					{
						e.Graphics.FillRectangle(brush, swatch);
					}
					e.Graphics.DrawRectangle(Pens.Black, swatch);
					TextRenderer.DrawText(e.Graphics, color.Name, e.Font, new Point(swatch.Right + 4, e.Bounds.Y), e.ForeColor);
				}
			};
			list.SelectedIndexChanged += delegate
			{
				if (list.SelectedIndex >= 0)
				{
					Choose((Color)list.Items[list.SelectedIndex]);
				}
			};
			TabPage tab = new TabPage(name);
			tab.Controls.Add(list);
			return tab;
		}
	}
}
