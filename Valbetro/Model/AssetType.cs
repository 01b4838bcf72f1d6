/*
 * Turns short asset-type codes and PowerPoint shapes into readable names. The class holds twenty
 * two-letter codes as constants. GetDisplayName looks a code up in a private table that maps it to
 * a private enum value, then switches on that value to pick the name, and falls back to "Unknown".
 * GetDisplayNamePPT does not use the table: it switches directly on the shape's Office type and
 * returns a "pp"-prefixed label, or an empty string when no case matches.
 */
using System;
using System.Collections;

namespace Valbetro.Model
{
	public sealed class AssetType
	{
		/// <summary>
		/// Each of these codes is a key in the lookup table, so GetDisplayName recognizes all
		/// twenty. Lookups are case-sensitive string matches, so "ga" is reported as "Unknown".
		/// </summary>
		public const string AnimatedGif = "GA";
		public const string Background = "BK";
		public const string Bink = "SM";
		public const string ButtonBar = "BB";
		public const string CheckBox = "CH";
		public const string ComboBox = "CO";
		public const string Group = "GR";
		public const string Image = "IM";
		public const string ListBox = "LB";
		public const string NavButton = "NB";
		public const string RichText = "RT";
		public const string Sidebar = "SB";
		public const string Text = "TX";
		public const string WmpVideo = "MV";
		public const string QuicktimeVideo = "QT";
		public const string VScrollBar = "VS";
		public const string OLEObject = "OL";
		public const string FlashAnimation = "FL";
		public const string Timer = "TM";
		public const string Sound = "SN";

		/// <summary>
		/// This enum only links a code to its display name inside this class. Values are stored in
		/// the table as ints and cast back, so the order of the members can change freely as long
		/// as each stays distinct.
		/// </summary>
		private enum Type
		{
			AnimatedGif,
			Background,
			BinkVideo,
			ButtonBar,
			CheckBox,
			ComboBox,
			Group,
			Image,
			ListBox,
			NavButton,
			OLEObject,
			RichText,
			Sidebar,
			Text,
			WmpVideo,
			QuicktimeVideo,
			VScrollBar,
			FlashAnimation,
			Timer,
			Sound
		}

		/// <summary>
		/// Stays null until the first GetDisplayName call fills it, and is then reused by every
		/// later call.
		/// </summary>
		private static Hashtable types;

		/// <summary>
		/// Two different shape kinds can give the same label. A chart shape and a chart placeholder
		/// both return "ppChart", and a table shape and a table placeholder both return "ppTable",
		/// so the result alone does not always identify the Office shape type.
		/// </summary>
		public static string GetDisplayNamePPT(PowerPoint.Shape shape)
		{
			switch(shape.Type)
			{
				case Office.MsoShapeType.msoShapeTypeMixed:
					return "ppShapeTypeMixed";
				case Office.MsoShapeType.msoAutoShape:
					return "ppAutoShape";
				case Office.MsoShapeType.msoCallout:
					return "ppCallout";
				case Office.MsoShapeType.msoChart:
					return "ppChart";
				case Office.MsoShapeType.msoComment:
					return "ppComment";
				case Office.MsoShapeType.msoFreeform:
					return "ppFreeform";
				case Office.MsoShapeType.msoGroup:
					return "ppGroup";
				case Office.MsoShapeType.msoEmbeddedOLEObject:
					return "ppEmbeddedOLE";
				case Office.MsoShapeType.msoFormControl:
					return "ppFormControl";
				case Office.MsoShapeType.msoLine:
					return "ppLine";
				case Office.MsoShapeType.msoLinkedOLEObject:
					return "ppLinkedOLE";
				case Office.MsoShapeType.msoMedia:
					return "ppMedia";
				case Office.MsoShapeType.msoPicture:
					return "ppPicture";
				case Office.MsoShapeType.msoPlaceholder:
					// Placeholders get a label from their placeholder kind rather than the generic
					// shape type, so a title placeholder returns "ppTitle".
					switch(shape.PlaceholderFormat.Type)
					{
						case PowerPoint.PpPlaceholderType.ppPlaceholderMixed:
							return "ppMixed";
						case PowerPoint.PpPlaceholderType.ppPlaceholderTitle:
							return "ppTitle";
						case PowerPoint.PpPlaceholderType.ppPlaceholderBody:
							return "ppBody";
						case PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle:
							return "ppCenterTitle";
						case PowerPoint.PpPlaceholderType.ppPlaceholderSubtitle:
							return "ppSubtitle";
						case PowerPoint.PpPlaceholderType.ppPlaceholderVerticalTitle:
							return "ppVTitle";
						case PowerPoint.PpPlaceholderType.ppPlaceholderVerticalBody:
							return "ppVBody";
						case PowerPoint.PpPlaceholderType.ppPlaceholderObject:
							return "ppObject";
						case PowerPoint.PpPlaceholderType.ppPlaceholderChart:
							return "ppChart";
						case PowerPoint.PpPlaceholderType.ppPlaceholderBitmap:
							return "ppBitmap";
						case PowerPoint.PpPlaceholderType.ppPlaceholderMediaClip:
							return "ppMediaClip";
						case PowerPoint.PpPlaceholderType.ppPlaceholderOrgChart:
							return "ppOrgChart";
						case PowerPoint.PpPlaceholderType.ppPlaceholderTable:
							return "ppTable";
						case PowerPoint.PpPlaceholderType.ppPlaceholderSlideNumber:
							return "ppSlideNumber";
						case PowerPoint.PpPlaceholderType.ppPlaceholderHeader:
							return "ppHeader";
						case PowerPoint.PpPlaceholderType.ppPlaceholderFooter:
							return "ppFooter";
						case PowerPoint.PpPlaceholderType.ppPlaceholderDate:
							return "ppDate";
					}
					// A placeholder kind not listed above leaves the inner switch and falls
					// through to the empty-string result.
					break;
				case Office.MsoShapeType.msoTextEffect:
					return "ppTextEffect";
				case Office.MsoShapeType.msoTextBox:
					return "ppTextBox";
				case Office.MsoShapeType.msoScriptAnchor:
					return "ppScriptAnchor";
				case Office.MsoShapeType.msoTable:
					return "ppTable";
			}
			// Unlisted shape types, and unlisted placeholder kinds, end here with an empty string
			// rather than "Unknown".
			return "";
		}

		public static string GetDisplayName(string abbreviation)
		{
			if(types == null)
			{
				// The table starts with capacity 40 and load factor 0.5, which holds the twenty
				// entries added below.
				types = new Hashtable(40, .5f);
				types.Add(AnimatedGif, (int)Type.AnimatedGif);
				types.Add(Background, (int)Type.Background);
				types.Add(Bink, (int)Type.BinkVideo);
				types.Add(ButtonBar, (int)Type.ButtonBar);
				types.Add(CheckBox, (int)Type.CheckBox);
				types.Add(ComboBox, (int)Type.ComboBox);
				types.Add(Group, (int)Type.Group);
				types.Add(Image, (int)Type.Image);
				types.Add(ListBox, (int)Type.ListBox);
				types.Add(NavButton, (int)Type.NavButton);
				types.Add(OLEObject, (int)Type.OLEObject);
				types.Add(RichText, (int)Type.RichText);
				types.Add(Sidebar, (int)Type.Sidebar);
				types.Add(Text, (int)Type.Text);
				types.Add(WmpVideo, (int)Type.WmpVideo);
				types.Add(QuicktimeVideo, (int)Type.QuicktimeVideo);
				types.Add(VScrollBar, (int)Type.VScrollBar);
				types.Add(FlashAnimation, (int)Type.FlashAnimation);
				types.Add(Timer, (int)Type.Timer);
				types.Add(Sound, (int)Type.Sound);
			}

			// A null code skips the lookup and gives "Unknown", because the table is never indexed
			// with a null key.
			object id = abbreviation;

			if(id != null)
			{
				// The Hashtable indexer returns null for a code that is not a key, so an
				// unrecognized code such as "ZZ" also ends at "Unknown".
				id = types[id];
				if(id != null)
				{
					switch((Type)id)
					{
						case Type.AnimatedGif:
							return "AnimatedGif";
						case Type.Background:
							return "Background";
						case Type.BinkVideo:
							return "Bink";
						case Type.ButtonBar:
							return "ButtonBar";
						case Type.CheckBox:
							return "CheckBox";
						case Type.ComboBox:
							return "ComboBox";
						case Type.Group:
							return "Group";
						case Type.Image:
							return "Image";
						case Type.ListBox:
							return "ListBox";
						case Type.NavButton:
							return "NavButton";
						case Type.OLEObject:
							// This is the one name that contains a space, so it does not match its
							// enum member name exactly.
							return "OLE Object";
						case Type.RichText:
							return "RichText";
						case Type.Sidebar:
							return "Sidebar";
						case Type.Text:
							return "Text";
						case Type.WmpVideo:
							return "WmpVideo";
						case Type.QuicktimeVideo:
							return "QuicktimeVideo";
						case Type.VScrollBar:
							return "VScrollBar";
						case Type.FlashAnimation:
							return "FlashAnimation";
						case Type.Timer:
							return "Timer";
						case Type.Sound:
							return "Sound";
					}
				}
			}
			// Reached when the code is null or is not in the table.
			return "Unknown";
		}
	}
}
