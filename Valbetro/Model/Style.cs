/*
 * Builds display styles (font, text colour and background colour) from data rows and keeps them in
 * a typed list. Style.Load reads one row and fills in defaults for empty columns. It returns null
 * when the resolved font name is not reported as installed. The private constructor clones the
 * temporary font, so each Style owns a Font that outlives the using block in Load. StyleCollection
 * stores Style items in CollectionBase's list, and its nested enumerator casts each item back to
 * Style.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using Util.Windows;

namespace Valbetro.Model
{
	/// <summary>
	/// Style = Font + ForeColor + BackColor
	/// </summary>
	public sealed class Style
	{
        /// <summary>
        /// Used only for the case-insensitive comparison of the background colour text, so the
        /// match does not depend on the current culture's casing rules.
        /// </summary>
        private static CultureInfo UsaCultureInfo = new CultureInfo("en-US", false);

		/// <summary>
		/// Callers must check for a null result. Null FontName, FontSize and Is* columns fall back
		/// to defaults, but a non-numeric FontSize or a non-boolean flag value throws.
		/// </summary>
		internal static Style Load(Presentation presentation_, DataRow row)
		{
            string name_ = Convert.ToString(row["Name"]);

			string fontName_;
			// A null or whitespace-only FontName counts as absent; a non-string value in this
			// column throws on the cast.
			if (!row.IsNull("FontName") && ((string) row["FontName"]).Trim().Length > 0)
			{
				fontName_ = (string) row["FontName"];
			}
			else
			{
				// Only the family name is kept, and the temporary font is disposed at once, so the
				// size given here has no effect.
				using (Font font_ = new Font(FontFamily.GenericSansSerif, 12))
				{
					fontName_ = font_.Name;
				}
			}

			float fontSize_ = 12;
			if (!row.IsNull("FontSize"))
			{
				// Parsed with the invariant culture, so a stored "12.5" reads as 12.5 whatever the
				// user's locale; a non-numeric value throws.
				fontSize_ = Convert.ToSingle(row["FontSize"], CultureInfo.InvariantCulture);
			}

			// Flags combine bitwise: IsBold and IsItalic both true give Bold | Italic, and a null
			// flag counts as false.
			FontStyle fontStyle_ = FontStyle.Regular;
			if (!row.IsNull("IsBold") && (bool) row["IsBold"]) fontStyle_ |= FontStyle.Bold;
			if (!row.IsNull("IsUnderline") && (bool) row["IsUnderline"]) fontStyle_ |= FontStyle.Underline;
			if (!row.IsNull("IsItalic") && (bool) row["IsItalic"]) fontStyle_ |= FontStyle.Italic;

			Style result_ = null;

			// An uninstalled font name yields no Style at all, not a substitute font.
			if (!Fonts.IsInSystem(fontName_)) return null;

			using (Font font_ = new Font(fontName_, fontSize_, fontStyle_))
			{
				if (font_ == null) return null;

                // foreColor has no default: a null column becomes an empty string that is passed
                // to Asset.StringToColor.
                Color foreColor_ = Asset.StringToColor(Convert.ToString(row["foreColor"]));
                
                Color backColor_;
                // A null, empty or whitespace-only backColor, or the text "ff00ff" in any letter
                // case, gives Color.Fuchsia without calling Asset.StringToColor. Any other value
                // is trimmed and then parsed by it.
                if (row.IsNull("backColor"))
                {
                    backColor_ = Color.Fuchsia;
                }
                else
                {
                    string str = Convert.ToString(row["backColor"]).Trim();
                    if ((str.Length == 0) || (string.Compare(str, "ff00ff", true, UsaCultureInfo) == 0))
                    {
                        backColor_ = Color.Fuchsia;
                    }
                    else
                    {
                        backColor_ = Asset.StringToColor(str);
                    }
                }
				
				// The Style is created inside the using block so that the constructor can clone
				// font_ before it is disposed.
				result_ = new Style(presentation_, name_, font_, foreColor_, backColor_);
			}

			return result_;
		}

		/// <summary>
		/// Cloning makes this Style the owner of its own Font, so the caller's instance may be
		/// disposed afterwards.
		/// </summary>
		private Style(Presentation presentation_, string name_, Font font_, Color foreColor_, Color backColor_)
		{
			_presentation = presentation_;
			_name = name_;
			_font = (Font) font_.Clone();
			_foreColor = foreColor_;
			_backColor = backColor_;
		}

		private Presentation _presentation;
		public Presentation Presentation
		{
			get
			{
				return _presentation;
			}
		}

		private string _name;
		public string Name
		{
			get
			{
				return _name;
			}
		}

		private Font _font;
		public Font Font
		{
			get
			{
				return _font;
			}
		}

		private Color _foreColor;
		public Color ForeColor
		{
			get
			{
				return _foreColor;
			}
		}

		private Color _backColor;
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
		}

		public override string ToString()
		{
			return Name;
		}
	}

    //=============================================================================

    [Serializable]
    public sealed class StyleCollection : System.Collections.CollectionBase
	{
        public StyleCollection()
        {
        }

        /// <summary>
        /// Copies the references only; both collections then share the same Style objects.
        /// </summary>
        public StyleCollection(StyleCollection value)
        {
            AddRange(value);
        }

        public StyleCollection(Style[] value)
        {
            AddRange(value);
        }

        public Style this[int index]
        {
            get 
            { 
                return((Style)List[index]); 
            }
            set 
            { 
                List[index] = value; 
            }
        }
        
        public int Add(Style value)
        {
            return(List.Add(value));
        }

        /// <summary>
        /// Adds items one at a time in array order; a null array throws.
        /// </summary>
        public void AddRange(Style[] value)
        {
            for (int i = 0; i < value.Length; i++) 
            {
                Add(value[i]);
            }
        }

        public void AddRange(StyleCollection value)
        {
            for (int i = 0; i < value.Count; i++) 
            {
                Add(value[i]);
            }
        }

        public bool Contains(Style value)
        {
            return(List.Contains(value));
        }

        public void CopyTo(Style[] array, int index)
        {
            ((System.Collections.ICollection)List).CopyTo(array, index);
        }

        public int IndexOf(Style value)
        {
            return(List.IndexOf(value));
        }

        public void Insert(int index, Style value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Hides CollectionBase.GetEnumerator, so foreach over a StyleCollection gets a Style-typed
        /// Current.
        /// </summary>
        public new StyleEnumerator GetEnumerator()
        {
            return new StyleEnumerator(this);
        }

        public void Remove(Style value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Forwards every call to the base list's enumerator; the public members and the explicit
        /// interface members share that one enumerator.
        /// </summary>
        public sealed class StyleEnumerator : System.Collections.IEnumerator
        {
            private System.Collections.IEnumerator baseEnumerator;
            private System.Collections.IEnumerable temp;
            
            public StyleEnumerator(StyleCollection mappings)
            {
                this.temp = ((System.Collections.IEnumerable)(mappings));
                this.baseEnumerator = temp.GetEnumerator();
            }

            public Style Current
            {
                get 
                { 
                    return((Style)(this.baseEnumerator.Current)); 
                }
            }
            
            object System.Collections.IEnumerator.Current
            {
                get 
                { 
                    return(baseEnumerator.Current); 
                }
            }
            
            public bool MoveNext()
            {
                return baseEnumerator.MoveNext();
            }
            
            bool System.Collections.IEnumerator.MoveNext()
            {
                return baseEnumerator.MoveNext();
            }

            public void Reset()
            {
                baseEnumerator.Reset();
            }
            
            void System.Collections.IEnumerator.Reset()
            {
                baseEnumerator.Reset();
            }
        }
    }
}
