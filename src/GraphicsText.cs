using System;
using System.Drawing;

/// <summary>
/// Text measured and drawn in the Graphics' page unit (the reports work in inches).
/// libgdiplus, Mono's System.Drawing, places and measures text in pixels of an image, or points on a
/// printer, with fonts sized at 96 dpi, whatever the page unit; on Mono, text on a page in inches is
/// laid out in those units and converted back.
/// </summary>
public static class GraphicsText
{
    private static readonly bool pixelText_ = Type.GetType("Mono.Runtime") != null;

    // a printer's page has no visible clip bounds in libgdiplus
    private static bool Printer(Graphics g) { return g.VisibleClipBounds.IsEmpty; }

    // text units an inch, 0 where no conversion is needed
    private static float Scale(Graphics g)
    {
        if (!pixelText_ || g.PageUnit != GraphicsUnit.Inch) return 0;
        return Printer(g) ? 72f : g.DpiX;
    }

    // the font that libgdiplus renders at its size on this page
    private static Font PixelFont(Font font, float k)
    {
        return new Font(font.FontFamily, font.SizeInPoints * k / 96f, font.Style, GraphicsUnit.Point);
    }

    private static SizeF Measure(Graphics g, Func<Graphics, Font, float, SizeF> measure, Font font)
    {
        float k = Scale(g);
        if (k == 0) return measure(g, font, 1);
        GraphicsUnit unit = g.PageUnit;
        g.PageUnit = GraphicsUnit.Display;
        try
        {
            using (Font f = PixelFont(font, k))
            {
                SizeF size = measure(g, f, k);
                return new SizeF(size.Width / k, size.Height / k);
            }
        }
        finally { g.PageUnit = unit; }
    }

    public static SizeF MeasureString(Graphics g, string text, Font font, PointF origin, StringFormat format)
    {
        return Measure(g, (gr, f, k) => gr.MeasureString(text, f, new PointF(origin.X * k, origin.Y * k), format), font);
    }

    public static SizeF MeasureString(Graphics g, string text, Font font, SizeF layout, StringFormat format)
    {
        return Measure(g, (gr, f, k) => gr.MeasureString(text, f, new SizeF(layout.Width * k, layout.Height * k), format), font);
    }

    public static SizeF MeasureString(Graphics g, string text, Font font)
    {
        return Measure(g, (gr, f, k) => gr.MeasureString(text, f), font);
    }

    public static void DrawString(Graphics g, string text, Font font, Brush brush, RectangleF rect, StringFormat format)
    {
        float k = Scale(g);
        if (k == 0)
        {
            g.DrawString(text, font, brush, rect, format);
            return;
        }
        if (Printer(g))
        {
            // there the layout rectangle clips all text once the page unit has changed
            format = format == null ? new StringFormat() : (StringFormat)format.Clone();
            format.FormatFlags |= StringFormatFlags.NoClip;
        }
        GraphicsUnit unit = g.PageUnit;
        g.PageUnit = GraphicsUnit.Display;
        try
        {
            using (Font f = PixelFont(font, k))
                g.DrawString(text, f, brush, new RectangleF(rect.X * k, rect.Y * k, rect.Width * k, rect.Height * k), format);
        }
        finally { g.PageUnit = unit; }
    }
}
