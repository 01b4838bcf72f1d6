using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Valbetro.Model;

namespace Valbetro.Editor
{
	/// <summary>
	/// Displays a preview of an asset with its caption.
	/// </summary>
	public sealed class AssetPreviewForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel		_previewPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The asset being previewed.
		/// </summary>
		private Asset							mAsset;

		/// <summary>
		/// The offset of the caption on the asset.
		/// </summary>
		private Point							_offset;

		/// <summary>
		/// The color of the caption.
		/// </summary>
		private Color							_color;


		/// <summary>
		/// The constructor.
		/// </summary>
		/// <param name="asset">The asset to preview.</param>
		/// <param name="offset">Point indicating caption offset.</param>
		/// <param name="color">The color of the caption.</param>
		public AssetPreviewForm(Asset asset, Point offset, Color color)
		{
			InitializeComponent();

			// Paint dereferences the asset, so asset must not be null.
			mAsset = asset;
			_offset = offset;
			_color = color;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AssetPreviewForm));
			this._previewPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();

			//
			// _previewPanel
			//
			this._previewPanel.Location = new System.Drawing.Point(8, 16);
			this._previewPanel.Name = "_previewPanel";
			this._previewPanel.Size = new System.Drawing.Size(480, 240);
			this._previewPanel.TabIndex = 0;
			this._previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this._previewPanel_Paint);

			//
			// AssetPreviewForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 266);
			this.Controls.Add(this._previewPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AssetPreviewForm";
			this.Text = "Asset Preview";
			this.ResumeLayout(false);
		}
		#endregion


		private void _previewPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//Draw the asset preview.
			Brush backBrush = new SolidBrush(mAsset.BackColor);
			// The background fills the whole repainted region before any text is drawn over it.
			e.Graphics.FillRectangle(backBrush, e.ClipRectangle);

			Rectangle assetRectangle = _previewPanel.ClientRectangle;
			// Shrinks by 20 on every side. For example, a full 480x240 panel repaint gives 440x200
			// at (20,20).
			assetRectangle.Inflate(-20, -20);

			Rectangle captionRectangle = assetRectangle;
			// With an offset of (3,3), the copy starts at (23,23).
			captionRectangle.Offset(_offset);

			// Each brush is disposed before the variable is reused, so no GDI brush is left
			// undisposed.
			backBrush.Dispose();
			backBrush = new SolidBrush(_color);
			// The offset copy is drawn first so the main caption paints over it.
			e.Graphics.DrawString(mAsset.Caption, mAsset.Font, backBrush, captionRectangle, StringFormat.GenericTypographic);

			backBrush.Dispose();
			backBrush = new SolidBrush(mAsset.ForeColor);
			e.Graphics.DrawString(mAsset.Caption, mAsset.Font, backBrush, assetRectangle, StringFormat.GenericTypographic);
			 
			backBrush.Dispose();
		}
	}
}
