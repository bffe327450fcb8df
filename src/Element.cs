/*
 * Holds a styled layout node. Style text of the form name:value;name:value fills a string
 * dictionary, and an XML file or reader builds a tree of nodes whose children come from a
 * name-based factory. Position and font getters walk up to the parent: X and Y add every
 * ancestor's offset, so they are absolute, while font family, size and style come from the nearest
 * ancestor that sets them, then from fixed defaults. Subclasses hook ReadCustomXML to read element
 * content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.IO;

public class Element{

    private string name_ = "";
    private string style_ = "";
    private string member_ = "";
    private string className_ = "";
    /// <summary>
    /// Style values by key; every ApplyStyle call writes into this one dictionary, so a later style
    /// or class overwrites an earlier value for the same key.
    /// </summary>
    private Dictionary<string,string> values_ = new Dictionary<string,string>();
    public RectangleF rect_ = new RectangleF(0, 0, 0, 0);

    public string getString(string name){
        return values_.ContainsKey(name)?values_[name]:null;
    }
    
    public bool Has(string name){
        return values_.ContainsKey(name);
    }

    private Element parent_ = null;
    private List<Element> children_ = new List<Element>();

    public List<Element> Children{
        get {return children_;} 
    }

    /// <summary>
    /// Fallback position used by X and Y only when no explicit x or y value is set.
    /// </summary>
    private float cursorX_ = 0;
    private float cursorY_ = 0;

    public Element(string style){
        ApplyStyle(style);
    }
    public Element(Element parent){
        parent_ = parent;
    }
    public Element(Element parent, string style, string member){
        parent_ = parent;
        style_ = style;
        member_ = member;
    }

    /// <summary>
    /// Splits on ';' and then ':' and trims both halves: "fontSize: 14 ; fontStyle:bold" yields
    /// fontSize=14 and fontStyle=bold. Parts without a colon are skipped, only the text between the
    /// first and second colon becomes the value, and null or empty input changes nothing.
    /// </summary>
    public void ApplyStyle(string style){
        if(style != null && style.Length > 0){
            string[] parts = style.Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach(var part in parts){
                string[] nv = part.Split(new char[] {':'});
                if(nv.Length > 1)
                    values_[nv[0].Trim()] = nv[1].Trim();
            }
        }
    }

    /// <summary>
    /// Returns false when the file is absent or its first content node is not an element, otherwise
    /// ReadXML's result for the root.
    /// </summary>
    public bool LoadXML(string path, ReportData rep){
        if (File.Exists(path)){
            string text = File.ReadAllText(path);
            var reader = new XmlTextReader(new StringReader(text));
            bool result = false;
            if(reader.MoveToContent() == XmlNodeType.Element){
                result = ReadXML(reader, rep);
            }
            reader.Close();
            return result;
        }
        return false;
    }

    /// <summary>
    /// The reader must sit on this element's start tag. The inline style is applied first, then
    /// each class named in the comma- or semicolon-separated class attribute, in order, so class
    /// values win over inline ones for the same key.
    /// </summary>
    public bool ReadXML(XmlTextReader r, ReportData rep){
        name_ = r.Name;
        member_ = r.GetAttribute("member");
        className_ = r.GetAttribute("class");
        style_ = r.GetAttribute("style");
        ApplyStyle(style_);
        if(className_ != null){
            string[] classes = className_.Split(new char[]{',', ';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (string className in classes) {
                ApplyStyle(rep.GetClass(className));
            }
        }

        // Captured before ReadCustomXML, which may move the reader off the start tag.
        bool empty = r.IsEmptyElement;
        ReadCustomXML(r);
        // A subclass that consumed the content, as LineString does with its text, leaves the
        // reader on this element's end tag, so reading stops here.
        if (empty || r.NodeType == XmlNodeType.EndElement && r.Name == name_){
            return true;
        }
        // Each child consumes its own subtree through its end tag, so only this element's matching
        // end tag ends the loop; end of input also returns true.
        while(r.Read()){
            if(r.NodeType == XmlNodeType.Element){
                Element el = Create(this, r.Name);
                if(el != null){
                    if(el.ReadXML(r, rep)){
                        Children.Add(el);
                    }
                }
            }else if (r.NodeType == XmlNodeType.EndElement && r.Name == name_){
                return true;
            }
        }
        return true;
    }

    public virtual bool ReadCustomXML(XmlTextReader r){
        return true;
    }

    /// <summary>
    /// Matching ignores case: "text" or "Text" gives a LineString, any other name a plain Element,
    /// never null.
    /// </summary>
    static public Element Create(Element parent, string name){
        Element el = null;
        switch(name.ToLower()){
            case "text":
                el = new LineString(parent);
                break;
            default:
                el = new Element(parent);
                break;
        }
        return el;
    }

    /// <summary>
    /// A missing key or empty value returns def; other text is parsed with the invariant culture,
    /// so "1.5" reads the same on any locale, and non-numeric text throws FormatException.
    /// </summary>
    public float getFloat(string name, float def){
        String str = values_.ContainsKey(name)?values_[name]:"";
        if(str.Length > 0){
            return Convert.ToSingle(str, CultureInfo.InvariantCulture);
        }
        return def;
    }

    public void setFloat(string name, float v){
        values_[name] = v.ToString(CultureInfo.InvariantCulture);
    }
    public float Width {
        get{
            return getFloat("width", 0);
        }
        set{
            setFloat("width", value);
        }
    }

    public float Height {
        get{
            return getFloat("height", 0);
        }
        set{
            setFloat("height", value);
        }
    }

    /// <summary>
    /// The own x, or the cursor when x is unset, plus the parent's X, which recursively adds all
    /// ancestors: parent x 1 and child x 0.5 give 1.5.
    /// </summary>
    public float X {
        get{
            float val = 0;
            if(Has("x")){
                val = getFloat("x", 0);
            }else{
                val = cursorX_;
            }
            if(parent_ != null){
                val += parent_.X;
            }
            return val;
        }
    }

    public float Y {
        get{
            float val = 0;
            if(Has("y")){
                val = getFloat("y", 0);
            }else{
                val = cursorY_;
            }
            if(parent_ != null){
                val += parent_.Y;
            }
            return val;
        }
    }

    public PointF Coord {
        get{
            PointF coord = new PointF(X, Y);
            return coord;
        }
    }

    public Element Parent {
        get{
            return parent_;
        }
    }
    public float CursorX{
        get {
            return cursorX_;
        }
        set {
            cursorX_ = value;
        }
    }
    public float CursorY{
        get {
            return cursorY_;
        }
        set {
            cursorY_ = value;
        }
    }
    public Font Font {
        get{
            return new Font(FontFamilyName, FontSize, Style);
        }
    }
    public string FontFamilyName {
        get {
            string val = "Tahoma";
            if(values_.ContainsKey("fontFamily")){
                val = values_["fontFamily"];
            }else if(parent_ != null){
                val = parent_.FontFamilyName;
            }
            return val;
        }
    }
    public float FontSize {
        get {
            float val = 10;
            if(values_.ContainsKey("fontSize")){
                val = Convert.ToSingle(values_["fontSize"], CultureInfo.InvariantCulture);
            }else if(parent_ != null){
                val = parent_.FontSize;
            }
            return val;
        }
    }
    /// <summary>
    /// Only bold and italic are recognized; any other fontStyle set here yields Regular without
    /// asking the parent, which is consulted only when the key is absent.
    /// </summary>
    public FontStyle Style{
        get{
            FontStyle val = FontStyle.Regular;
            if(values_.ContainsKey("fontStyle")){
                switch(values_["fontStyle"].ToLower()){
                    case "bold":
                        val = FontStyle.Bold;
                        break;
                    case "italic":
                        val = FontStyle.Italic;
                        break;
                }
            }else if(parent_ != null){
                val = parent_.Style;
            }
            return val;
        }
    }

    public Brush DrawBrush{
        get {
            Brush brush = Brushes.Black;
            return brush;
        }
    }
};
