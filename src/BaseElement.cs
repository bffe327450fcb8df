/*
 * Lays out a tree of boxes whose leaves are styled text lines, and measures and draws them through
 * GraphicsText. HintSize adds up the child sizes along the box's direction and takes the largest
 * one across it. Print walks the children in the same order. It gives each child a rectangle that
 * starts where the previous child ended and spans the whole area across the direction. RowElement
 * and ColumnElement differ only in that direction.
 */
using System.Drawing;

/// <summary>
/// A box of text lines and other boxes: a RowElement lays its children side by side,
/// a ColumnElement one under another.
/// </summary>
public abstract class BaseElement : Element
{
    protected BaseElement() : base((string)null) { }

    protected abstract bool Horizontal { get; }

    public void Add(BaseElement child) { Children.Add(child); }

    public void Add(string text, string style) { Children.Add(new LineString(text, style)); }

    public void Add(string text) { Add(text, ""); }

    private static StringFormat Format(Element el)
    {
        var sf = new StringFormat();
        // "center" centres the text, and "far" or "right" pushes it to the far edge; any other
        // value, or none, keeps the default near alignment.
        switch (el.getString("align"))
        {
            case "center": sf.Alignment = StringAlignment.Center; break;
            case "far": case "right": sf.Alignment = StringAlignment.Far; break;
        }
        return sf;
    }

    private static SizeF ChildSize(Element el, Graphics g, SizeF available)
    {
        // A child that is not a LineString is cast and measured as a nested box.
        var line = el as LineString;
        if (line != null)
            return GraphicsText.MeasureString(g, line.Text, line.Font, available, Format(line));
        return ((BaseElement)el).HintSize(g, available);
    }

    public SizeF HintSize(Graphics g, SizeF available)
    {
        float w = 0, h = 0;
        foreach (var child in Children)
        {
            SizeF s = ChildSize(child, g, available);
            // In a row, each child is measured against only the width the earlier children left.
            // For example, an available width of 6 and children 2 and 3 wide give w = 5, and a
            // third child is measured within 1.
            if (Horizontal) { w += s.Width; h = System.Math.Max(h, s.Height); available.Width -= s.Width; }
            else { h += s.Height; w = System.Math.Max(w, s.Width); }
        }
        return new SizeF(w, h);
    }

    public void Print(Graphics g, RectangleF area, ref RectangleF used)
    {
        float x = area.Left, y = area.Top;
        foreach (var child in Children)
        {
            // Each child is offered the space from its start point to the area's right and bottom
            // edges.
            SizeF s = ChildSize(child, g, new SizeF(area.Right - x, area.Bottom - y));
            // A row child gets its measured width and the full area height; a column child gets
            // the full width and its measured height.
            var rect = Horizontal ? new RectangleF(x, y, s.Width, area.Height) : new RectangleF(x, y, area.Width, s.Height);
            var line = child as LineString;
            if (line != null)
                GraphicsText.DrawString(g, line.Text, line.Font, line.DrawBrush, rect, Format(line));
            else
            {
                RectangleF r = new RectangleF();
                ((BaseElement)child).Print(g, rect, ref r);
            }
            if (Horizontal) x += s.Width; else y += s.Height;
        }
        // The reported size is measured again over the whole area, not summed from the rectangles
        // drawn above.
        SizeF size = HintSize(g, area.Size);
        used = new RectangleF(area.Location, size);
    }
}

public class RowElement : BaseElement
{
    protected override bool Horizontal { get { return true; } }
}

public class ColumnElement : BaseElement
{
    protected override bool Horizontal { get { return false; } }
}
