/*
 * Describes how report elements are styled and placed. A Style parses a semicolon-separated list
 * of key:value pairs into a dictionary, or marks itself as a separator when given exactly "-". Its
 * properties turn those strings into drawing objects, with defaults where a key is absent. Merging
 * is first-wins: a key already present is never overwritten, so the style applied earliest takes
 * precedence. Element is the abstract base of printable items; it owns a Style and takes its
 * position from its parent cell's rectangle when one is set, or from its own location otherwise.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Globalization;

namespace RepTable
{
	public class Style
	{
        /// <summary>
        /// Built fresh on each read. The align values far or right give Far, near or left give
        /// Near, and center gives Center. Any other or missing value keeps the StringFormat
        /// default, and matching is case-sensitive.
        /// </summary>
        public StringFormat Format
        {
			get
			{
				StringFormat format = new StringFormat();
				if ( values_.ContainsKey("align") )
				{
					switch ( values_["align"] )
					{
						case "far":
                        case "right":
							format.Alignment = StringAlignment.Far;
							break;
						case "near":
                        case "left":
							format.Alignment = StringAlignment.Near;
							break;
						case "center":
							format.Alignment = StringAlignment.Center;
							break;
					}
				}
				return format;
			}
		}

        Dictionary<string, string> values_ = new Dictionary<string, string>();
        /// <summary>
        /// Set only by ApplyStyle when the whole input is exactly "-".
        /// </summary>
        bool sep_ = false;

        public Style()
        {
        }

        public Style(string style)
        {
            ApplyStyle(style);
        }

        public Style(Style style)
        {
            ApplyStyle(style);
        }

        public bool Separator
        {
            get
            {
                return sep_;
            }
        }

        public void ApplyStyle(string style)
        {
            // A lone dash marks a separator and adds no keys.
            if (style == "-")
            {
                sep_ = true;
            }
            else
            {
                style = style == null ? "" : style.Trim();
                
                if (style != null && style.Length > 0)
                {
                    // Example: "fontSize: 12 ; align:right" yields the keys fontSize and align
                    // with the trimmed values 12 and right. Empty segments from doubled or
                    // trailing semicolons are dropped.
                    string[] pStyle = style.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string s in pStyle)
                    {
                        string[] vals = s.Split(new char[] { ':' });
                        // First value wins: a key already set by an earlier call or a copied style
                        // is kept, and the new value is ignored.
                        if (!values_.ContainsKey(vals[0].Trim()))
                        {
                            values_[vals[0].Trim()] = vals[1].Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges another style's pairs without overriding existing keys, so calling this with
        /// several styles in order gives priority to the earliest.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            foreach (string k in style.values_.Keys)
            {
                if (!values_.ContainsKey(k))
                {
                    values_[k] = style.values_[k];
                }
            }
        }

		public FontStyle FontStyle
		{
			get
			{
				FontStyle fontStyle = FontStyle.Regular;
				if ( values_.ContainsKey("fontStyle") )
				{
                    // The value is lowercased and comma-separated, so "Bold,Italic" combines both
                    // flags; unrecognised words are ignored.
                    string[] vals = values_["fontStyle"].ToLower().Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string v in vals)
                    {
                        switch (v)
                        {
                            case "bold":
                                fontStyle |= FontStyle.Bold;
                                break;
                            case "italic":
                                fontStyle |= FontStyle.Italic;
                                break;
                        }
                    }
				}
				return fontStyle;
			}
		}
		
		public string FontFamilyName
		{
			get
			{
				string fontFamily = "Tahoma";
				if ( values_.ContainsKey("fontFamily") )
				{
					fontFamily = values_["fontFamily"];
				}
				return fontFamily;
			}
		}
		
		public float FontSize
		{
			get
			{
				// Defaults to 10 when unset. The value is parsed with the invariant culture, so
				// "10.5" reads the same in any locale.
				float fontSize = 10;
				if ( values_.ContainsKey("fontSize") )
				{
					fontSize = Convert.ToSingle(values_["fontSize"], CultureInfo.InvariantCulture);
				}
				return fontSize;
			}
		}

        public Color CellBackColor
        {
            get
            {
                // Names go through Color.FromName, for example "LightGray". The defaults are a
                // white background and black text.
                Color backColor = Color.White;
                if (values_.ContainsKey("cellBackColor"))
                {
                    backColor = Color.FromName(values_["cellBackColor"]);
                }
                return backColor;
            }
        }

	    public Color CellForeColor
        {
            get
            {
                Color foreColor = Color.Black;
                if (values_.ContainsKey("fontColor"))
                {
                    foreColor = Color.FromName(values_["fontColor"]);
                }
                return foreColor;
            }
        }
		
		/// <summary>
		/// Returns a new Font on every read, built from family, size and style. Font is disposable,
		/// so callers own each instance.
		/// </summary>
		public Font Font
        {
			get
			{
				return new Font(FontFamilyName, FontSize, FontStyle);
			}
        }
	}

    public abstract class Element{
        /// <summary>
        /// When set, Top and Left follow this cell's rectangle instead of Location.
        /// </summary>
        protected Table.Cell parent_ = null;
        protected Style style_ = new Style();
        private PointF location_ = new PointF(0, 0);

        public Element(string style)
        {
            style_.ApplyStyle(style);
        }

        public Element()
        {
        }

        public Table.Cell Parent
        {
            get
            {
                return parent_;
            }
            set
            {
                parent_ = value;
            }
        }

        public PointF Location
        {
            get
            {
                return location_;
            }
            set
            {
                location_ = value;
            }
        }

        public Style Style
        {
            get
            {
                return style_;
            }
        }

        /// <summary>
        /// The top edge is the parent cell's rectangle top when the element sits in a cell,
        /// otherwise the Y of Location; Left follows the same rule.
        /// </summary>
        public float Top
        {
            get
            {
                float t = 0;
                if (parent_ != null)
                {
                    t = parent_.Rectangle.Top;
                }
                else
                {
                    t = location_.Y;
                }
                return t;
            }
        }

        public float Left
        {
            get
            {
                float l = 0;
                if (parent_ != null)
                {
                    l = parent_.Rectangle.Left;
                }
                else
                {
                    l = location_.X;
                }
                return l;
            }
        }
        public abstract bool Print(Graphics g, ref RectangleF rf);
    }
}
