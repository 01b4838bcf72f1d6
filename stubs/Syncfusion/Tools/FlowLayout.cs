// Stand-in for Syncfusion's FlowLayout: lays out the controls of its container in rows, left to
// right, starting a new row where the next control would pass the container's right edge.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	public class FlowLayout : Component
	{
		private Control _container;
		private bool _layingOut;

		public FlowLayout(IContainer container)
		{
			container.Add(this);
		}

		/// <summary>
		/// Kept; the callers set it to false and still rely on the flow, which runs each time the
		/// container lays out, as when a control is added.
		/// </summary>
		public bool AutoLayout { get; set; }

		public Control ContainerControl
		{
			get { return _container; }
			set
			{
				if (_container != null)
				{
					_container.Layout -= LayoutContainer;
				}
				_container = value;
				if (_container != null)
				{
					_container.Layout += LayoutContainer;
				}
			}
		}

		private void LayoutContainer(object sender, LayoutEventArgs e)
		{
			if (_layingOut)
			{
				return;
			}
			_layingOut = true;
			int x = 0;
			int y = 0;
			int rowHeight = 0;
			foreach (Control control in _container.Controls)
			{
				Size size = control.Size + control.Margin.Size;
				if (x > 0 && x + size.Width > _container.ClientSize.Width)
				{
					x = 0;
					y += rowHeight;
					rowHeight = 0;
				}
				control.Location = new Point(x + control.Margin.Left, y + control.Margin.Top);
				x += size.Width;
				rowHeight = Math.Max(rowHeight, size.Height);
			}
			_layingOut = false;
		}
	}
}
