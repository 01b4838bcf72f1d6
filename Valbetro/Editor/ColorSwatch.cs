/*
 * A clickable color cell. A bordered PictureBox inset 2 pixels inside the control shows the color,
 * and the ring around it is where a dashed selection frame is painted. Clicking the inner box
 * marks the swatch selected and raises SelectionChanged. Changing SwatchColor raises ColorChanged
 * with the previous color. The swatch never clears its own selection; the owner does that by
 * setting IsSelected to false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace Valbetro.Editor
{
    public sealed class ColorSwatch : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.PictureBox swatch;
        bool _selected = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ColorSwatch()
        {
            InitializeComponent();
        }

        public Color SwatchColor
        {
            // The color is kept only as the PictureBox background; there is no separate field.
            get { return swatch.BackColor; }
            set
            {
                Color oldColor = swatch.BackColor;
                swatch.BackColor = value;

                // Raised on every set, even when the value is unchanged.
                if (OnColorChanged != null) OnColorChanged(this, oldColor);
            }
        }

        public delegate void ColorChangedDelegate(ColorSwatch sender, Color oldColor);

        public event ColorChangedDelegate ColorChanged { [MethodImpl(MethodImplOptions.Synchronized)] add { OnColorChanged += value; } [MethodImpl(MethodImplOptions.Synchronized)] remove { OnColorChanged -= value; } }

        private ColorChangedDelegate OnColorChanged;

        public bool IsSelected
        {
            get { return _selected; }
            // Refresh repaints at once, so the frame appears or disappears without waiting for the
            // next paint.
            set { _selected = value; this.Refresh(); }
        }

        public delegate void SelectionChangedDelegate(ColorSwatch sender);

        public event SelectionChangedDelegate SelectionChanged { [MethodImpl(MethodImplOptions.Synchronized)] add { OnSelectionChanged += value; } [MethodImpl(MethodImplOptions.Synchronized)] remove { OnSelectionChanged -= value; } }

        private SelectionChangedDelegate OnSelectionChanged;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                // Dropping the delegates releases this control's references to its subscribers.
                OnSelectionChanged = null;
                OnColorChanged = null;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.swatch = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // swatch
            // 
            this.swatch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.swatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.swatch.Location = new System.Drawing.Point(2, 2);
            this.swatch.Name = "swatch";
            this.swatch.Size = new System.Drawing.Size(24, 24);
            this.swatch.TabIndex = 0;
            this.swatch.TabStop = false;
            this.swatch.Click += new EventHandler(swatch_Click);
            // 
            // ColorSwatch
            // 
            this.Controls.Add(this.swatch);
            this.Name = "ColorSwatch";
            this.Size = new System.Drawing.Size(28, 28);
            this.Resize += new EventHandler(ColorSwatch_Resize);
            this.Paint += new PaintEventHandler(ColorSwatch_Paint);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Only clicks on the inner box arrive here; clicks in the 2-pixel ring do not select the
        /// swatch.
        /// </summary>
        void swatch_Click(object sender, EventArgs e)
        {
            this.IsSelected = true;

            if (OnSelectionChanged != null)
            {
                OnSelectionChanged(this);
            }
        }

        void ColorSwatch_Resize(object sender, EventArgs e)
        {
            Rectangle swatchRect = this.ClientRectangle;
            // Keeps a 2-pixel gap on each side. For example, a 25 by 25 cell gives a 21 by 21 box
            // at (2, 2).
            swatchRect.Inflate(-2, -2);
            this.swatch.Bounds = swatchRect;
        }

        void ColorSwatch_Paint(object sender, PaintEventArgs e)
        {
            if (this.IsSelected)
            {
                Rectangle drawRect = new Rectangle(0, 0, this.Size.Width, this.Size.Height);

                // DrawRectangle covers width plus one pixels, so the rectangle is cut by one and
                // then inset by one. At 28 by 28, the frame runs from (1, 1) to (26, 26), inside
                // the ring around the box that spans 2 to 25.
                drawRect.Width -= 1;
                drawRect.Height -= 1;
                drawRect.Inflate(-1, -1);

                Pen p = new Pen(Color.Black);
                p.DashStyle = DashStyle.Dash;
                e.Graphics.DrawRectangle(p, drawRect);
                p.Dispose();
            }
        }
    }
}
