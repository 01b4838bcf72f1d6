/*
 * An attribute that carries a toolbar item's text, shortcut, group-start flag, image index,
 * tooltip and button style, and can be placed several times on one method. Its read-only
 * properties are set only by the constructors. Each shorter constructor forwards to the
 * six-argument one and supplies defaults for the values it omits.
 */
using System;

namespace Veldetix.Util.Windows.Forms
{
	/// <summary>
	/// AllowMultiple lets one method carry several item descriptions.
	/// </summary>
	[AttributeUsage( AttributeTargets.Method, AllowMultiple = true )]
	public class ToolbarItemAttribute : Attribute
	{
		private string _text;
		private System.Windows.Forms.Shortcut _shortcut;
		private bool _beginGroup;
		private int _imageIndex;
		private string _toolTipText;
		private System.Windows.Forms.ToolBarButtonStyle _style;

		public string Text
		{
			get
			{
				return _text;
			}
		}

		public System.Windows.Forms.Shortcut Shortcut
		{
			get
			{
				return _shortcut;
			}
		}

		public bool BeginGroup
		{
			get
			{
				return _beginGroup;
			}
		}

		public int ImageIndex
		{
			get
			{
				return _imageIndex;
			}
		}

		public string ToolTipText
		{
			get
			{
				return _toolTipText;
			}
		}

		public System.Windows.Forms.ToolBarButtonStyle Style
		{
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Unlike the other short forms, this one keeps an image index and tooltip, with no
		/// shortcut and no group start.
		/// </summary>
		public ToolbarItemAttribute( string text_, int imageIndex_, string toolTipText_ ) : this (text_, System.Windows.Forms.Shortcut.None, false, imageIndex_, toolTipText_)
		{
			
		}

		/// <summary>
		/// Defaults down the chain are no shortcut, no group start, image index -1, an empty
		/// tooltip and the PushButton style.
		/// </summary>
		public ToolbarItemAttribute( string text_ )
		: this ( text_, System.Windows.Forms.Shortcut.None )
		{
		}

		public ToolbarItemAttribute( string text_, System.Windows.Forms.Shortcut shortcut_ )
			: this ( text_, shortcut_, false )
		{
		}

		public ToolbarItemAttribute( string text_, System.Windows.Forms.Shortcut shortcut_, bool beginGroup_ )
			: this ( text_, shortcut_, beginGroup_, -1 )
		{
		}

		public ToolbarItemAttribute( string text_, System.Windows.Forms.Shortcut shortcut_, bool beginGroup_, int imageIndex_ )
			: this ( text_, shortcut_, beginGroup_, imageIndex_, "" )
		{
		}

		public ToolbarItemAttribute( string text_, System.Windows.Forms.Shortcut shortcut_, bool beginGroup_, int imageIndex_, string toolTipText_ )
			: this ( text_, shortcut_, beginGroup_ ,imageIndex_, toolTipText_, System.Windows.Forms.ToolBarButtonStyle.PushButton )
		{
		}

		/// <summary>
		/// This is the only constructor that assigns the fields; every other overload ends up here.
		/// </summary>
		public ToolbarItemAttribute( string text_, System.Windows.Forms.Shortcut shortcut_, bool beginGroup_, int imageIndex_, string toolTipText_, System.Windows.Forms.ToolBarButtonStyle style_ )
		{
			_text = text_;
			_shortcut = shortcut_;
			_beginGroup = beginGroup_;
			_imageIndex = imageIndex_;
			_toolTipText = toolTipText_;
			_style = style_;
		}
	}
}
