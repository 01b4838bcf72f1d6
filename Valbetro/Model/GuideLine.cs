/*
 * Represents a guide line drawn across a presentation at a fixed offset along one axis, and builds
 * the database commands that store it in the Guides table. The IsNew, IsChanged and IsRemoved
 * flags track its save state: the constructor marks it new, Move marks it changed, Load clears the
 * new flag for lines read from storage, and Repack clears both. Insert, Update and Delete each
 * build one command keyed by ID through SqlHelper, and Children is null because a guide line has
 * no nested nodes.
 */
using System;
using System.Data;
using Util.Data;

namespace Valbetro.Model
{
	/// <summary>
	/// A horizontal or vertical guide line of a presentation.
	/// </summary>
	public sealed class GuideLine : IPersistentNode
	{
        private int _id;
        private Presentation _presentation = null;
		private int _position;
		private GuideLineAxis _axis;
        private System.Drawing.Color _color;
        public static System.Drawing.Color DefaultColor = System.Drawing.Color.Fuchsia;
        /// <summary>
        /// Rebuilt whenever Color is set, so drawing uses the current color at a width of 1.
        /// </summary>
        private System.Drawing.Pen _pen;
		
		private bool _isNew = false;
		private bool _isChanged = false;
		private bool _isRemoved = false;

        public GuideLine (Presentation presentation_, int position_, GuideLineAxis axis_)
            : this (presentation_, position_, axis_, System.Drawing.Color.Fuchsia)
		{
		}

		// Sets a GuideLine to a specific position (on either axis as specified) and of specific color
		public GuideLine(Presentation presentation_, int position_, GuideLineAxis axis_, System.Drawing.Color color_)
		{
			_presentation = presentation_;
			_position = position_; 
			_axis = axis_; 
			_color = color_; 
            _pen = new System.Drawing.Pen(_color, 1.0f);
            // default is new
            IsNew = true;
            // ID stays 0 until it is assigned, as Load does from the stored row.
            _id = 0;
		}

        public int ID
        {
            get { return _id;  }
            set { _id = value;  }
        }

		public int Position
		{
			get {return _position;}
		}

		public GuideLineAxis Axis
		{
			get {return _axis;}
		}

        public System.Drawing.Color Color
        {
            set { _color = value; _pen = new System.Drawing.Pen(_color, 1.0f);  }
        }

        /// <summary>
        /// Shifts the offset by delta_, so 100 moved by -15 becomes 85, and marks the line changed;
        /// the axis stays the same.
        /// </summary>
        public void Move (int delta_)
        {
            _position += delta_;
            _isChanged = true;
        }

        /// <summary>
        /// Start and End span the full screen: a horizontal line at 85 runs from (0,85) to
        /// (ScreenWidth,85), and a vertical one from (85,0) to (85,ScreenHeight).
        /// </summary>
        public System.Drawing.Point Start
        {
            get
            {
                if (_axis == GuideLineAxis.Horizontal)
                    return new System.Drawing.Point(0, _position);
                else
                    return new System.Drawing.Point(_position, 0);
            }
        }

        public System.Drawing.Point End
        {
            get
            {
                if (_axis == GuideLineAxis.Horizontal)
                    return new System.Drawing.Point(_presentation.ScreenWidth, _position);
                else
                    return new System.Drawing.Point(_position, _presentation.ScreenHeight);
            }
        }

        /// <summary>
        /// Unlike Start and End, drawing spans only the visible clip bounds of the graphics,
        /// rounded to whole pixels, so the line covers just the area being painted. Removed lines
        /// draw nothing.
        /// </summary>
        public void Draw(System.Drawing.Graphics gr)
        {
            if (IsRemoved)
                return;

            System.Drawing.Point p1;
            System.Drawing.Point p2;

            if (_axis == GuideLineAxis.Horizontal)
            {
                p1 = new System.Drawing.Point(Convert.ToInt32(gr.VisibleClipBounds.Left), _position);
                p2 = new System.Drawing.Point(Convert.ToInt32(gr.VisibleClipBounds.Right), _position);
            }
            else
            {
                p1 = new System.Drawing.Point(_position, Convert.ToInt32(gr.VisibleClipBounds.Top));
                p2 = new System.Drawing.Point(_position, Convert.ToInt32(gr.VisibleClipBounds.Bottom));
            }
            gr.DrawLine(_pen, p1, p2);
        }

        public bool IsRemoved
        {
            get { return this._isRemoved;}
            set { this._isRemoved = value; }
        }
 
        public bool IsNew
        {
            get { return this._isNew;}
            set { this._isNew = value; }
        }

        public bool IsChanged
        {
            get { return this._isChanged;}
            set { this._isChanged = value; }
        }

        public void Repack()
        {
            IsNew = false;
            IsChanged = false;
        }
		#region IPersistentNode Members
		public IDbCommand[] Delete()
		{
			SqlHelper sqlHelper = new SqlHelper(DataProviderName.SqlDataProvider);
			return new IDbCommand[1]
				{sqlHelper.CreateDeleteCommand("Guides", "id", _id)};
		}
		
		public IDbCommand[] Insert()
		{
			SqlHelper sqlHelper = new SqlHelper(DataProviderName.SqlDataProvider);
			string[]	columns = {"id", "position", "axis"};
            // The axis is stored as its enum value, and Load turns the stored integer back into a
            // GuideLineAxis with a cast.
            object[] values = { _id, _position, _axis };
    		
			return new IDbCommand[1]
				{sqlHelper.CreateInsertCommand("Guides", columns, values, false)};
		}
		
		public IDbCommand[] Update()
		{
			SqlHelper sqlHelper = new SqlHelper(DataProviderName.SqlDataProvider);
			string[] columns = {"position", "axis"};
            object[] values = { _position, _axis };
    		
			return new IDbCommand[1]
				{sqlHelper.CreateUpdateCommand("Guides", "id", _id, columns, values)};
		}
		
		public IPersistentNode[] Children
        {
			get {return null;}
        }

        /// <summary>
        /// Rebuilds a line from the reader's current row with the default color, takes its ID from
        /// the row and clears IsNew, so the line is not treated as new.
        /// </summary>
        public static GuideLine Load(IDataReader reader, Presentation parent_)
        {
            int position = Convert.ToInt32(reader["position"]);
            GuideLineAxis axis =  (GuideLineAxis)Convert.ToInt32(reader["axis"]);
            GuideLine gl = new GuideLine(parent_, position, axis);
            gl.ID = (int)reader["ID"];
            gl.IsNew = false;
            return gl;
        }
		#endregion
	} // end class
	} // end namespace
