/*
 * Shows a set of colors, keyed by integer index, as a square grid of ColorSwatch controls and
 * tracks which one is selected. _colors maps each index to its color, and _swatches maps each
 * index to its control. Each swatch carries its index in Tag, so clicks and color edits on a
 * swatch are routed back to the matching key. Selection can come from a swatch click or from the
 * SelectedIndex and SelectedColor setters. Both paths go through swatchSelected(int), which moves
 * the selection mark and raises SwatchSelectedEvent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

namespace Valbetro.Editor
{
    /// <summary>
    /// Summary description for ColorPicker.
    /// </summary>
    public sealed class ColorPicker : System.Windows.Forms.UserControl
    {
        private const int MARGIN = 0;
        /// <summary>
        /// Edge length in pixels of each grid cell and of each swatch created.
        /// </summary>
        private int _sizeFactor = 25;
        private Hashtable _colors = new Hashtable();
        private Hashtable _swatches = new Hashtable();
        /// <summary>
        /// -1 means no selection. A Hashtable lookup with -1 returns null, so the members below
        /// need no special case for it.
        /// </summary>
        private int _selectedIndex = -1;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public ColorPicker()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _colors.Clear();
                _swatches.Clear();
                if (components != null) components.Dispose();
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
            this.Name = "ColorPicker";
            this.Size = new System.Drawing.Size(136, 88);
        }
        #endregion

        private int SizeFactor { get { return _sizeFactor; } }

        /// <summary>
        /// Undoes populateSwatches. It removes each swatch from Controls and detaches both handlers
        /// so the picker no longer receives their events, then empties the map.
        /// </summary>
        private void cleanupSwatches()
        {
            foreach (System.Windows.Forms.Control swatch in _swatches.Values)
            {
                this.Controls.Remove(swatch);
            }

            foreach (ColorSwatch swatch in _swatches.Values)
            {
                swatch.SelectionChanged -= new ColorSwatch.SelectionChangedDelegate(swatchSelected);
                swatch.ColorChanged -= new ColorSwatch.ColorChangedDelegate(swatchColorChanged);
            }

            _swatches.Clear();
        }

        private void populateSwatches()
        {
            // Columns per row is the ceiling of the square root of the color count, and at least
            // 1. For example, 10 colors give ceil(3.16) = 4, so the grid is 4 by 4; 0 colors still
            // give 1 column.
            int numSwatchesPerRow = Math.Max((int)Math.Ceiling(Math.Sqrt(_colors.Count)), 1);
            int sfactor = SizeFactor;
            int side = numSwatchesPerRow * sfactor;
            // The control is sized to a full square even when the last row is only partly filled.
            // With 4 columns and the factor of 25, that is 100 by 100.
            this.Size = new Size(side, side);
            int left = 0;
            int top = 0;
            ArrayList ar = new ArrayList(_colors.Keys);
            // Keys are sorted so swatches appear in ascending index order, left to right and then
            // top to bottom.
            ar.Sort();
            foreach (int key in ar)
            {
                Color color = (Color)_colors[key];
                System.Windows.Forms.Control swatch = createSwatch(key, color);
                swatch.Location = new Point(left * sfactor, top * sfactor);
                this.Controls.Add(swatch);
                _swatches[key] = swatch;

                left++;

                if (left >= numSwatchesPerRow)
                {
                    left = 0;
                    top++;
                }
            }
        }

        /// <summary>
        /// Gets a copy of the colors of this color picker, keyed by their swatch index.
        /// </summary>
        public IDictionary Colors { get { return (IDictionary)_colors.Clone(); } }

        public int SelectedIndex { get { return _selectedIndex; } set { swatchSelected(value); } }

        public System.Drawing.Color SelectedColor
        {
            get
            {
                // A missing key, including -1, yields null from the Hashtable, which is returned
                // as Color.Empty.
                object o = _colors[this._selectedIndex];

                if (o != null)
                    return (System.Drawing.Color)o;

                return System.Drawing.Color.Empty;
            }
            set
            {
                // A color that is not in the map gives -1, which clears the selection instead of
                // throwing.
                this.SelectedIndex = this.GetColorIndex(value);
            }
        }

        /// <summary>
        /// Linear search using Color.Equals. Hashtable key order is not defined, so if a color
        /// occurs under several keys, any one of them may be returned.
        /// </summary>
        public int GetColorIndex(System.Drawing.Color cl)
        {
            foreach (int i in _colors.Keys)
            {
                System.Drawing.Color clr = (System.Drawing.Color)_colors[i];

                if (clr.Equals(cl))
                    return i;
            }

            return -1;
        }

        private System.Windows.Forms.Control createSwatch(int index, Color color)
        {
            ColorSwatch swatch = new ColorSwatch();
            swatch.Size = new Size(SizeFactor, SizeFactor);
            swatch.SwatchColor = color;
            // Tag stores the dictionary key, which both handlers below read back.
            swatch.Tag = index;

            // Handlers are attached after SwatchColor is set, so the initial color assignment
            // raises no ColorChanged into this picker.
            swatch.SelectionChanged += new ColorSwatch.SelectionChangedDelegate(swatchSelected);
            swatch.ColorChanged += new ColorSwatch.ColorChangedDelegate(swatchColorChanged);

            return swatch;
        }

        private void swatchSelected(ColorSwatch sender)
        {
            // Acts only when the swatch is selected. swatch_Click sets IsSelected before raising
            // the event, so a click always reaches swatchSelected(int).
            if (sender.IsSelected)
            {
                int index = (int)sender.Tag;
                swatchSelected(index);
            }
        }

        private void swatchColorChanged(ColorSwatch sender, Color oldColor)
        {
            int index = (int)sender.Tag;
            // Writes the edited color back so that Colors, SelectedColor and GetColorIndex see the
            // new value.
            _colors[index] = sender.SwatchColor;
        }

        private void swatchSelected(int index)
        {
            // The previously selected swatch is unmarked first. With no selection, the lookup is
            // null and nothing happens.
            ColorSwatch current = _swatches[_selectedIndex] as ColorSwatch;

            if (current != null)
                current.IsSelected = false;

            if (index >= 0)
            {
                ColorSwatch newOne = _swatches[index] as ColorSwatch;

                // Any non-negative index must have a swatch; negative values are treated as
                // clearing the selection.
                if (newOne == null)
                    throw new ArgumentException("SelectedIndex is not present in custom color dictionary", "index");

                newOne.IsSelected = true;
            }

            _selectedIndex = index;

            // Clearing to -1 updates the state but raises no event, so listeners only hear about
            // actual selections.
            if (OnSwatchSelect != null && index != -1)
            {
                object o = _swatches[index];
                OnSwatchSelect(o as ColorSwatch, index);
            }
        }

        public delegate void SwatchSelected(ColorSwatch sender, int index);
        
        /// <summary>
        /// Add and remove lock on the picker instance, so concurrent subscriptions cannot lose a
        /// handler.
        /// </summary>
        public event SwatchSelected SwatchSelectedEvent { [MethodImpl(MethodImplOptions.Synchronized)] add { OnSwatchSelect += value; } [MethodImpl(MethodImplOptions.Synchronized)] remove { OnSwatchSelect -= value; } }

        private SwatchSelected OnSwatchSelect;
    }
}
