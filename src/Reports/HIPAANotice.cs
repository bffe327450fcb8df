/*
 * Prints the HIPAA privacy notice fact sheet as two pages per selected client. The odd page
 * carries the plain header and, via Page1, general text that is the same for every client. The
 * even page, via Page2, carries the rest of the notice, a list of rights and a signature block
 * with the client's name. PreloadData copies the filter's selected clients. PrintPage chooses the
 * half from the parity of currentPage_ and keeps currentClient across calls, resetting it on page
 * 1 and advancing it only after an even page while clients remain.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using Report;

namespace Reports
{
  public class HIPAANotice : PrintReport
  {
    /// <summary>
    /// Clients to print, two pages each; replaced by the filter's selection in PreloadData.
    /// </summary>
    Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

    /// <summary>
    /// styleData is body text, styleBold the topic headings, and styleT the larger section headings
    /// on Page2.
    /// </summary>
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

    public HIPAANotice()
      : base( "HIPAA NOTICE" )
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
    /// Adds the first half of the notice to main. It takes no client because nothing here depends
    /// on one.
    /// </summary>
    public void Page1( PrintPageEventArgs e, RepTable.Table main )
    {
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      // The \n splits the title and its subtitle over two lines in the one centred cell.
      main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          "HIPAA NOTICE OF PRIVACY INFORMATION PRACTICES\n(FACT SHEET)", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center",
        }, e.Graphics );
      main.Add( 0, " ", "" );

      main.Add( 0, "This Notice describes how medical information about you may be used and disclosed and how you can get access to this information.", styleData );

      main.Add( 0, " ", "" );
      main.Add( 0, "Who will follow this Notice:", styleBold );
      main.Add( 0, " ", "" );

      // Bulleted items are two-cell rows: an empty first cell set to 0.2 wide acts as the indent,
      // and the second holds the dash, tab and text. The width is set after each AddObjectRow
      // because each call returns its own row table.
      RepTable.Table row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tAny health care professional authorized to enter information into your medical record.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;
      row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tAny member of a volunteer group we allow to help you while you are in the Center.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;
      row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tAll employees, staff and Center personnel.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;

      main.Add( 0, " ", "" );
      // Heading for the legal duties, followed by three more indented bullets built the same way.
      main.Add( 0, "Riverside Adult Day Services is required by law to:", styleBold );
      main.Add( 0, " ", "" );

      row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tMake sure that medical information that identifies you is kept private.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;
      row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tGive you information of our legal duties and privacy practices wit respect to medical information.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;
      row = main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          " ", "",
          "-\tFollow the terms of the Notice.", styleData,
        }, e.Graphics );
      row.Columns[ 0 ].Width = 0.2f;

      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      // The use-and-disclosure section is made of heading and paragraph pairs, each on a
      // full-width row; the section continues at the top of Page2.
      main.Add( 0, "How may we use and disclose medical information about you:", styleBold );
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );

      main.Add( 0, "For treatment:", styleBold );
      main.Add( 0, "We may use medical information about you to provide you with medical treatment or services, disclosing medical information about you to doctors, nurses, technicians, medical students, or the Center personnel who are involved in taking care of you at the Center.", styleData );

      main.Add( 0, "For payment:", styleBold );
      main.Add( 0, "We may use medical information about you so payment may be collected from you, an insurance company or third party.", styleData );

      main.Add( 0, "For health care operations:", styleBold );
      main.Add( 0, "We may use medical information about you for Center operations. For example, we may use medical information to review our treatment and services and to evaluate the performance of our staff in caring you.", styleData );

      main.Add( 0, "Health related benefits and services:", styleBold );
      main.Add( 0, "We may use medical information to tell you about health-related benefits or services that may be of interest to you.", styleData );

      main.Add( 0, "Fundraising activities:", styleBold );
      main.Add( 0, "We may use medical information about you to contact you in effort to raise money for the Center and its operations.", styleData );

      main.Add( 0, "Center newsletter:", styleBold );
      main.Add( 0, "We may include certain limited information about you in the Center newsletter while you are at the Center.", styleData );
    }

    /// <summary>
    /// Adds the rest of the notice to main: the remaining disclosure topics, the rights list, the
    /// complaint and other-use text, the acknowledgement and a signature block holding c's full
    /// name.
    /// </summary>
    public void Page2( PrintPageEventArgs e, RepTable.Table main, Client c )
    {
      main.Add( 0, "Individuals involved in your care or payment for your care:", styleBold );
      main.Add( 0, "We may release medical information about you to friends or family members who involved in your medical care or help pay for your care.", styleData );

      main.Add( 0, "Research:", styleBold );
      main.Add( 0, "Under certain circumstances, we may use and disclose medical information about you for research purposes. We will always ask for your specific permission if the researcher will have access to your name, address, or other information that reveals who you are.", styleData );

      main.Add( 0, "As required by law:", styleBold );
      main.Add( 0, "We will disclose medical information about you when required to do so be federal, state, or local law.", styleData );

      main.Add( 0, "To avert a serious threat to health or safety:", styleBold );
      main.Add( 0, "We may use and disclose medical information about you when necessary to prevent a serious threat to your health and safety or the health and safety of the public or another person.", styleData );
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, "Your rights regarding medical information about you:", styleT );
      main.Add( 0, " ", "" );

      // Rights list of 3 columns by 5 rows, one row per entry in p, with column 0 left empty as an
      // indent.
      RepTable.Table table = main.AddTable( 0, 3, 5 );
      table.Width = main.Width;
      string[] p ={
                  "You have the right to inspect and copy medical information that may be use to make decisions about your care.",
                  "If you feel that medical information we have about you is incorrect or incomplete, you may ask us to amend the information.",
                  "You have the right to request an “accounting of disclosures”. This is a list of the disclosures we made of medical information about you.",
                  "Right to request a restriction or limitation on the medical information we use or disclose about you for treatment, payment or health care operations.",
                  "Right to request confidential communications.",
                  };
      // Only columns 1 and 2 are filled: a dash, then the text of the right.
      for( int i = 0; i < p.Length; i++ )
      {
        table.Add( 1, i, "- ", styleData );
        table.Add( 2, i, p[ i ], styleData );
      }
      // Widths are set once the cells exist. Column 0 gets 0.2 for the indent, column 1 is fitted
      // to the dash in row 0, and column 2 gets what is left, so the three add up to the table
      // width. E.g. a width of 7.5 with a 0.1 dash leaves 7.2 for the text.
      table.Columns[ 0 ].Width = 0.2f;
      table.Columns[ 1 ].AdjustWidthByCell( 0, e.Graphics );
      table.Columns[ 2 ].Width = table.Width - table.Columns[ 0 ].Width - table.Columns[ 1 ].Width;

      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, "Complaints:", styleT );
      main.Add( 0, " ", "" );
      main.Add( 0, "If you believe your privacy rights have violated, you may file a complaint with the Center or with the Secretary of the Department of Health and Human Services.", styleData );
      // The contact line is two cells, a plain lead-in followed by the contact in bold.
      main.AddObjectRow( 0, main.Rows.Count,
        new object[]{
          "To file a complaint with the Center, contact", styleData,
          "Jane Roe at (555)010-0199.", styleBold,
        }, e.Graphics, true );

      main.Add( 0, " ", "" );
      main.Add( 0, " ", "" );
      main.Add( 0, "Other uses of medical information:", styleT );
      main.Add( 0, " ", "" );
      main.Add( 0, "Other uses and disclosures of medical information not covered by this Notice or the laws that apply to us will be made only with your written permission.", styleData );

      main.Add( 0, " ", "" );

      // Acknowledgement line in the larger heading style, placed just above the signatures.
      main.Add( 0, @"This form has been fully explained to me and I certify that I understand its contents. ", styleT );

      main.Add( 0, " ", "" );

      // Signature block of 5 columns by 4 rows: rows 0 and 2 hold underlined fields and rows 1 and
      // 3 their captions. Columns 0, 2 and 4 carry fields, and columns 1 and 3 separate them.
      table = main.AddTable( 0, main.Rows.Count, 5, 4 );
      table.Width = main.Width;

      table.Add( 0, 0, c.FullName, styleData + ";fontStyle:bold" );
      table.GetCell( 0, 0 ).bottomBorderWidth = 0.01f;
      table.Add( 0, 1, "Client’s name:", styleBold );
      table.Add( 2, 0, " ", styleData );
      table.GetCell( 2, 0 ).bottomBorderWidth = 0.01f;
      table.Add( 2, 1, "Client’s signature:", styleBold );
      table.Add( 4, 0, " ", styleData );
      table.GetCell( 4, 0 ).bottomBorderWidth = 0.01f;
      table.Add( 4, 1, "Authorized Representative’s signature:", styleBold );

      string admin = "";

      table.Add( 0, 2, admin, styleData + ";fontStyle:bold" );
      table.GetCell( 0, 2 ).bottomBorderWidth = 0.01f;
      table.Add( 0, 3, "Administrator's name:", styleBold );
      table.Add( 2, 2, " ", styleData );
      table.GetCell( 2, 2 ).bottomBorderWidth = 0.01f;
      table.Add( 2, 3, "Signature:", styleBold );
      table.Add( 4, 2, " ", styleData );
      table.GetCell( 4, 2 ).bottomBorderWidth = 0.01f;
      table.Add( 4, 3, "Date:", styleBold );
      // Column 0 is fitted to both field cells, column 2 to its Signature: caption, and column 4
      // to the representative caption.
      table.Columns[ 0 ].AdjustWidthByCell( 0, e.Graphics );
      table.Columns[ 0 ].AdjustWidthByCell( 2, e.Graphics );
      table.Columns[ 2 ].AdjustWidthByCell( 3, e.Graphics );
      table.Columns[ 4 ].AdjustWidthByCell( 1, e.Graphics );
        
    }

    public override void PrintPage( PrintPageEventArgs e )
    {
      float cury = page.Top;
      // Only a client's first page (odd pages) gets the header; the second page starts at the top
      // margin.
      if( currentPage_ % 2 == 1 )
      {
        PrintPlainHeader( e, ref cury );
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

        // Odd pages print the general first half, and the following even page prints the second
        // half for the same client.
        if( currentPage_ % 2 == 1 )
        {
          Page1( e, table );
        }
        else
        {
          Page2( e, table, client );
        }

        table.Print( e.Graphics, ref area );
      }

      // An odd page always asks for one more page so the second half follows. After an even page,
      // currentClient moves on only while more clients remain. E.g. with 3 clients: pages 1-2 use
      // client 0, 3-4 client 1 and 5-6 client 2. After page 6 the test 3 - 2 > 1 fails and
      // printing ends. With no clients, page 1 shows only the header and page 2 is blank.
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
