/*
 * Prints the swimming pool addendum form, one page per client in the filter's selection.
 * PreloadData copies the selected clients into clients_. Each PrintPage call builds a fresh
 * RepTable.Table for one client and prints it below the plain header. The table holds the client's
 * name and Medicaid number, the policy wording and a signature block. currentClient is the only
 * state carried between calls: it is reset on page 1 and moved on by one after each page while
 * clients remain, and that drives HasMorePages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using Report;

namespace Reports
{
  public class AddendumToSwimmingPoolPolicy : PrintReport
  {
    /// <summary>
    /// Clients to print, one per page; replaced by the filter's selection in PreloadData.
    /// </summary>
    Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

    /// <summary>
    /// Style strings are semicolon-separated key:value pairs given to each cell; body text uses
    /// styleData and the emphasised words use styleBold.
    /// </summary>
    string styleData = "fontSize:12";
    string styleBold = "fontSize:11;fontStyle:bold";

    string styleT12 = "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
    string styleT18 = "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
    string styleT48 = "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
    string styleA12 = "fontFamily:Arial;fontSize:12;fontStyle:bold";

    Pen pen = new Pen( Brushes.Black, 0.01f );

    /// <summary>
    /// Index into clients_ of the client printed on the current page; it keeps its value between
    /// PrintPage calls.
    /// </summary>
    int currentClient = 0;

    public AddendumToSwimmingPoolPolicy()
      : base( "ADDENDUM TO SWIMMING POOL PARTICIPATION POLICY" )
    {
    }

    /// <summary>
    /// No query is run on conn; the report only takes the current selection and always returns
    /// true.
    /// </summary>
    public override bool PreloadData( IDbConnection conn )
    {
      clients_ = Filter.SelectedClients;

      return true;
    }

    public override void PrintPage( PrintPageEventArgs e )
    {
        // PrintPlainHeader advances cury by reference, so the table below starts under the header
        // with a 0.1 gap.
        float cury = page.Top;
        PrintPlainHeader( e, ref cury );

      RepTable.Table table = new RepTable.Table();
      table.Location = new PointF( page.Left, cury + 0.1f );
      table.Width = page.Width;
      table.margin = 0.0f;

      RectangleF area = new RectangleF();

      // On page 1 the index goes back to 0, so a value left from an earlier run of the same report
      // object doesn't carry over.
      if( currentPage_ == 1 )
      {
        currentClient = 0;
      }

      // One client per page; also the step used to advance currentClient below.
      int PER_PAGE = 1;
      // With an empty selection only the header is drawn, and since 0 - 0 > 1 is false, printing
      // ends after that page.
      if( currentClient < clients_.Count )
      {
        Client client = clients_[ currentClient ];

        // Blank rows are spacers that push the title down the page.
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.AddObjectRow( 0, table.Rows.Count,
          new object[]{
            "ADDENDUM TO SWIMMING POOL PARTICIPATION POLICY", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center",
          }, e.Graphics );
        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );

        // Three cells: label, name and a blank filler. The name and filler get bottom borders so
        // they read as one underlined field, and column 0 is fitted to the label so the name
        // follows it.
        RepTable.Table row = table.AddObjectRow( 0, table.Rows.Count,
          new object[]{
            "CLIENT'S NAME:", styleT12,
            client.FullName, styleA12,
            " ", "",
          }, e.Graphics );

        row.GetCell( 1, 0 ).bottomBorderWidth = 0.01f;
        row.GetCell( 2, 0 ).bottomBorderWidth = 0.01f;
        row.Columns[ 0 ].AdjustWidthByCell( 0, e.Graphics );
        
        row = table.AddObjectRow( 0, table.Rows.Count,
          new object[]{
            "MEDICAID #:", styleT12,
            client.Medicaid, styleA12,
            " ", "",
          }, e.Graphics );
        row.GetCell( 1, 0 ).bottomBorderWidth = 0.01f;
        row.GetCell( 2, 0 ).bottomBorderWidth = 0.01f;
        row.Columns[ 0 ].AdjustWidthByCell( 0, e.Graphics );

        table.Add( 0, table.Rows.Count, " ", styleData );
        table.Add( 0, table.Rows.Count, " ", styleData );

        table.Add( 0, @"I understand that the written permission that has been obtained from my PCP for exercise program in the swimming pool only relates for swimming pool participation.", styleData );
        // The sentence is split into five cells so HOT TUB and GYM can be bold. Fitting each
        // column to its text places the pieces side by side. The row height is set to one line of
        // styleData text, measured on "I", so it matches the plain rows.
        row = table.AddObjectRow( 0, table.Rows.Count,
          new object[]{
            "I am informed that taking", styleData,
            "HOT TUB", styleBold,
            " or using ", styleData,
            "GYM", styleBold,
            " equipment for exercise are strictly prohibited", styleData,
          }, e.Graphics );
        row.Columns[ 0 ].AdjustWidthByCell( 0, e.Graphics );
        row.Columns[ 1 ].AdjustWidthByCell( 0, e.Graphics );
        row.Columns[ 2 ].AdjustWidthByCell( 0, e.Graphics );
        row.Columns[ 3 ].AdjustWidthByCell( 0, e.Graphics );
        row.Columns[ 4 ].AdjustWidthByCell( 0, e.Graphics );
        row.Rows[ 0 ].Height = GetSize(e, "I", styleData).Height; 
        // Continuation of the split sentence above, on its own full-width row.
        table.Add( 0, "during Adult Day Care hours unless recommended by Client’s PCP.", styleData );
        table.Add( 0, "Any violation of this rule will be subject for 1 month suspension from the pool activity program without prior notice.", styleData );
        
        table.Add( 0, table.Rows.Count, " ", styleData );
        
        table.Add( 0, "By signing this form, I agree that I have read this entire form and understand my responsibilities for implementing this policy in the swimming pool activity program.", styleData );

        table.Add( 0, " ", "" );
        table.Add( 0, " ", "" );
        
        // Signature block of 5 columns by 4 rows: rows 0 and 2 hold underlined fields and rows 1
        // and 3 their captions. Columns 0, 2 and 4 carry fields, while columns 1 and 3 are gaps of
        // a fifteenth of the width each; e.g. a width of 7.5 gives gaps of 0.5.
        row = table.AddTable( 0, table.Rows.Count, 5, 4 );
        row.Width = table.Width;
        row.Columns[ 1 ].Width = table.Width / 15.0f;
        row.Columns[ 3 ].Width = table.Width / 15.0f;

        row.Add( 0, 0, client.FullName, styleData + ";fontStyle:bold");
        row.GetCell( 0, 0 ).bottomBorderWidth = 0.01f;
        row.Add( 0, 1, "Client’s name:", styleBold );
        row.Add( 2, 0, " ", styleData );
        row.GetCell( 2, 0 ).bottomBorderWidth = 0.01f;
        row.Add( 2, 1, "Client’s signature:", styleBold );
        row.Add( 4, 0, " ", styleData );
        row.GetCell( 4, 0 ).bottomBorderWidth = 0.01f;
        row.Add( 4, 1, "Authorized Representative’s signature:", styleBold );

        // Column 4 is widened to fit its caption.
        row.Columns[ 4 ].AdjustWidthByCell( 1, e.Graphics );

        string admin = "";

        row.Add( 0, 2, admin, styleData + ";fontStyle:bold");
        row.GetCell( 0, 2 ).bottomBorderWidth = 0.01f;
        row.Add( 0, 3, "Administrator's name:", styleBold );
        row.Add( 2, 2, " ", styleData );
        row.GetCell( 2, 2 ).bottomBorderWidth = 0.01f;
        row.Add( 2, 3, "Signature:", styleBold );
        row.Add( 4, 2, " ", styleData );
        row.GetCell( 4, 2 ).bottomBorderWidth = 0.01f;
        row.Add( 4, 3, "Date:", styleBold );
        // Column 0 is fitted first to the client name and then to the administrator cell.
        row.Columns[ 0 ].AdjustWidthByCell( 0, e.Graphics );
        row.Columns[ 0 ].AdjustWidthByCell( 2, e.Graphics );
        
        // Nothing is drawn until this call; everything above only builds the table.
        table.Print( e.Graphics, ref area );
      }

      // Advance only while another client remains. E.g. with 3 clients: page 1 prints client 0 (3
      // - 0 > 1, move to 1), page 2 prints client 1 (3 - 1 > 1, move to 2), page 3 prints client 2
      // (3 - 2 = 1, stop).
      if( clients_.Count - currentClient > PER_PAGE)
      {
        currentClient += PER_PAGE;
        e.HasMorePages = true;
      }
    }
  }
}
