/*
 * Prints a chart check list as two pages per client. Odd pages carry the plain header and, via
 * Page1, the numbered list of chart documents with empty check cells. Even pages, via Page2, show
 * how often some of those documents must be updated. PreloadData copies the filter's selected
 * clients. PrintPage chooses the half from the parity of currentPage_, builds one RepTable.Table
 * and prints it. currentClient is reset on page 1 and advanced only after an even page, so both
 * pages of a client use the same index.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;

using Sql;
using Report;

namespace Reports
{
  public class ChartCheckList : PrintReport
  {
    /// <summary>
    /// Clients to print, two pages each; replaced by the filter's selection in PreloadData.
    /// </summary>
    Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

    string styleData = "fontSize:11";
    string styleBold = "fontSize:11;fontStyle:bold";
    string styleT = "fontSize:12;fontStyle:bold";

    string styleT12 = "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
    string styleT18 = "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
    string styleT48 = "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
    string styleA12 = "fontFamily:Arial;fontSize:12;fontStyle:bold";

    Pen pen = new Pen( Brushes.Black, 0.01f );

    /// <summary>
    /// Index into clients_ of the client whose pages are being printed; it keeps its value between
    /// PrintPage calls.
    /// </summary>
    int currentClient = 0;

    public ChartCheckList()
      : base( "CHART CHECK LIST" )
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


    /// <summary>
    /// Adds the title, a row with the client's name and a blank year field, and the check-list grid
    /// to main. It draws nothing itself; PrintPage prints main afterwards.
    /// </summary>
    public void Page1( PrintPageEventArgs e, RepTable.Table main, Client c )
    {
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          "CHART CHECK LIST", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center",
        }, e.Graphics );
      main.Add( 0, " ", "" );

      RepTable.Table row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
            "CLIENT'S NAME:", styleT12,
            c.FullName, styleA12,
            " ", "",
            "YEAR:", styleT12,
            "________________", styleData,
          }, e.Graphics );
      // Every column except the blank filler at index 2 is fitted to its own text; the name cell
      // in column 1 is then underlined.
      for( int i = 0; i < row.Columns.Count; i++ )
      {
        if( i == 2 ) continue;
        row.Columns[ i ].AdjustWidthByCell( 0, e.Graphics );
      }
      row.GetCell( 1, 0 ).bottomBorderWidth = 0.01f;

      main.Add( 0, " ", "" );


      // Grid for the check list; row i shows p[i], and p has 39 entries, matching the 39 passed
      // here.
      row = main.AddTable( 0, 14, 39 );
      row.Width = main.Width;
      // Item numbers shown on the list are the indexes into p. Page2's numbers (e.g. 6 for Chart
      // Check List, 24 for Medication Profile) depend on this order, so inserting an entry shifts
      // every later number.
      string[] p = { 
                     "Initial and Subsequent Documentation",
                     "Level of Care & Placement Instrument",
                     "Comprehensive Care Plan",
                     "Client Information ",
                     "Client Emergency Information",
                     "Admission to Services",
                     "Chart Check List",
                     "Schedule",
                     "Consent to Treatment ",
                     "Participant Consent Form",
                     "Authorization for Release of Information",
                     "Client’s Bill of Rights and Responsibilities",
                     "Service Agreement",
                     "Service Agreement (Russian Version)",
                     "Cost Share Collection Policy",
                     "Code of Ethics",
                     "Code of Ethics (Russian Version)",
                     "Consent to Photograph",
                     "Investigation of Complains and Grievance",
                     "Advanced Medical Directives Checklist",
                     "Designating a Representative",
                     "Swimming Pool Participation Policy",
                     "Addendum to Swimming Pool Participation Policy",
                     "HIPPA notice",
                     "Medication Profile",
                     "Client Care Plan",
                     "CCNF / MIF",
                     "Transportation Standing Order",
                     "Activity Participation Record",
                     "Activity Progress Note",
                     "Member Service Record Form",
                     "Clinical Progress Note",
                     "Supervisory Visit",
                     "Care path",
                     "Member version",
                     "Medicaid Eligibility Form",
                     "Initial Documents from CCSP / SOURCE ",
                     "Miscellaneous Documents ",
                     "Client’s Picture",
      };
      for( int i = 0; i < p.Length; i++ )
      {
        // Row 0 is the heading: p[0] in bold, no number, and check columns labelled from column 2
        // on, with column j showing j - 1 (2 shows 1, 3 shows 2). Every other row shows "i." and
        // the document name, followed by blank check cells.
        if( i > 0 )
        {
          row.Add( 0, i, i.ToString() + ".", styleBold + ";align:center" );
          row.Add( 1, i, p[ i ], styleData );
          for( int j = 2; j < row.Columns.Count; j++ )
          {
            row.Add( j, i, " ", "" );
          }
          // Column 0 is fitted to each item number as it is added.
          row.Columns[ 0 ].AdjustWidthByCell( i, e.Graphics );
        }
        else
        {
          row.Add( 0, i, " ", styleBold );
          row.Add( 1, i, p[ i ], styleBold );
          for( int j = 2; j < row.Columns.Count; j++ )
          {
            row.Add( j, i, (j - 1).ToString(), styleBold + ";align:center" );
          }
        }
        // Column 1 is fitted to every row's text, heading included. Every cell gets a border, and
        // each row a fixed 0.2 height.
        row.Columns[ 1 ].AdjustWidthByCell( i, e.Graphics );
        for( int j = 0; j < row.Columns.Count; j++ )
        {
          row.GetCell( j, i ).outerBorderWidth = 0.01f;
        }
        row.Rows[ i ].Height = 0.2f;
      }
    }

    /// <summary>
    /// Adds the update-frequency table for the documents numbered on Page1.
    /// </summary>
    public void Page2( PrintPageEventArgs e, RepTable.Table main, Client c )
    {
      main.Add( 0, "Frequency of Required Updates", styleBold + ";align:center" );
      main.Add( 0, " ", "" );

      // Flat triples of item number, document name and frequency: 54 strings give 18 rows. The
      // length must stay a multiple of 3, because p.Length / 3 rounds down and a partial triple
      // would not be shown.
      string[] p = { 
                     "1",
                     "Level of Care & Placement Instrument",
                     "Yearly",
                     "2",
                     "Comprehensive Care Plan",
                     "Every 120 Days",
                     "3",
                     "Client Information",
                     "Yearly",
                     "4",
                     "Client Emergency Information",
                     "Yearly",
                     "6",
                     "Chart Check List",
                     "Yearly",
                     "7",
                     "Schedule",
                     "As needed",
                     "10",
                     "Authorization for Release of Information",
                     "Yearly",
                     "24",
                     "Medication Profile",
                     "Yearly",
                     "25",
                     "Client Care Plan",
                     "Monthly",
                     "27",
                     "Transportation Standing Order",
                     "Yearly",
                     "28",
                     "Activity Participation Record",
                     "Monthly",
                     "29",
                     "Activity Progress Note",
                     "Monthly",
                     "30",
                     "Member Service Record Form",
                     "Monthly",
                     "31",
                     "Clinical Progress Note",
                     "Monthly",
                     "32",
                     "Supervisory Visit",
                     "Monthly",
                     "33",
                     "Care path",
                     "Yearly",
                     "34",
                     "Member version",
                     "Yearly",
                     "38",
                     "Client’s Picture",
                     "Every 4 Years",
      };
      RepTable.Table row = main.AddTable( 0, 3, p.Length / 3 );
      row.Width = main.Width;
      for( int i = 0; i < p.Length / 3; i++ )
      {
        row.Add( 0, i, p[ i * 3 ], styleBold );
        row.Columns[ 0 ].AdjustWidthByCell( i, e.Graphics );
        row.Add( 1, i, p[ i * 3 + 1 ], styleData );
        row.Add( 2, i, p[ i * 3 + 2 ], styleBold + ";align:right" );
        row.GetCell( 0, i ).outerBorderWidth = 0.01f;
        row.GetCell( 1, i ).outerBorderWidth = 0.01f;
        row.GetCell( 2, i ).outerBorderWidth = 0.01f;
      }
      // Set after the loop so the name column takes half the table width.
      row.Columns[ 1 ].Width = row.Width / 2.0f;
    }

    public override void PrintPage( PrintPageEventArgs e )
    {
      float cury = page.Top;
        // Only a client's first page (odd pages) gets the header; the second page starts at the
        // top margin.
        if ( currentPage_ % 2 == 1)
        {
            PrintPlainHeader(e, ref cury);
        }

      RepTable.Table table = new RepTable.Table();
      table.Location = new PointF( page.Left, cury + 0.1f );
      table.Width = page.Width;
      table.margin = 0.0f;

      RectangleF area = new RectangleF();

      // On page 1 the index goes back to 0, so a value left from an earlier run doesn't carry
      // over.
      if( currentPage_ == 1 )
      {
        currentClient = 0;
      }

      int PER_PAGE = 1;
      if( currentClient < clients_.Count )
      {
        Client client = clients_[ currentClient ];

        // Pages 1, 3, 5 and so on show Page1 for the current client; pages 2, 4, 6 and so on show
        // Page2 for the same client.
        if( currentPage_ % 2 == 1 )
        {
          Page1( e, table, client );
        }
        else
        {
          Page2( e, table, client );
        }

        table.Print( e.Graphics, ref area );
      }
      // An odd page always asks for one more page so the client's second half follows. After an
      // even page, currentClient moves on only while more clients remain. E.g. with 2 clients:
      // pages 1 and 2 use client 0, page 2 advances to 1, and after page 4 the test 2 - 1 > 1
      // fails and printing ends. With no clients, page 1 shows only the header and page 2 is
      // blank.
      if( currentPage_ % 2 == 1 )
      {
        e.HasMorePages = true;
      }
      else
      {
        if( clients_.Count - currentClient > PER_PAGE )
        {
          e.HasMorePages = true;

          if( currentPage_ % 2 == 0 )
          {
            currentClient += PER_PAGE;
          }
        }
      }
    }
  }
}
