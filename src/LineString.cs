/*
 * Element that also carries Text, given directly with a style or read from the XML element's
 * content.
 */
using System.Xml;

public class LineString : Element{
    public string Text = "";
    public LineString(string text, string style) : base(style){
        Text = text;
    }
    public LineString(Element parent) : base(parent){
    }
    override public bool ReadCustomXML(XmlTextReader r){
        Text = r.ReadString();
        return true;
    }
}
