/*
 * Prints the personnel code of ethics once per client in the report filter's selection, in English
 * or, when the constructor flag is set, in Russian. PreloadData assigns the selected clients and
 * the filter day. Each PrintPage call builds the form for the client at currentClient. In Russian
 * mode OnRussian adds the title and rule list to the same table, and a shared signature block
 * follows in both modes. currentClient resets when currentPage_ is 1 and advances, setting
 * HasMorePages, while clients remain.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using Service;
using UI.App;
using Report;
using DBMapper.Extentions;
using System.Resources;
using System.Data.SqlClient;

using TELBELIA.Persistence;
using TELBELIA.Persistence.EVNENIA;
using TELBELIA.DomainModel;


namespace Reports {
//======================================
// PersonnelCodeOfethics
//======================================
    public class PersonnelCodeOfethics: PrintReport {
//======================================
        private DateTime dt_;
        /// <summary>
        /// Clients printed one per page; the list is empty until PreloadData runs.
        /// </summary>
        private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
        /// <summary>
        /// Chooses the rule text in PrintPage: true takes the OnRussian path, false the English
        /// list.
        /// </summary>
        private bool rus_ = false;
// styles
        private string styleData = "fontSize:12";
        /// <summary>
        /// Body and caption sizes here are one point larger than in the other forms: 12 and 11.
        /// </summary>
        private string styleBold = "fontSize:11;fontStyle:bold";
        private string styleT12	= "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
        private string styleT18	= "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
        private string styleT48	= "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
        private string styleA12	= "fontFamily:Arial;fontSize:12;fontStyle:bold";

// pen
        private Pen	pen = new Pen(Brushes.Black, 0.01f);

        /// <summary>
        /// Index of the client for the next PrintPage call, kept between calls.
        /// </summary>
        private int currentClient = 0;

//======================================
// PersonnelCodeOfethics
//======================================
        public PersonnelCodeOfethics(bool rus) : base(@"PERSONNEL CODE OF ETHICS" + (rus?"(Russian)":"")) {
            rus_ = rus;
        }
//======================================
// PersonnelCodeOfethics
//======================================
// preload data  : step 1

        public override bool PreloadData(System.Data.IDbConnection	conn) {
            clients_ = Filter.SelectedClients;
            // Only the date part of the filter's day is kept.
            dt_ = Filter.Day.Date;
            return true;
        }
//======================================
// PersonnelCodeOfethics
//======================================
        public void OnRussian(PrintPageEventArgs e, Client c, RepTable.Table main) {
            // Adds the Russian title, two spacer rows and the numbered rules to the caller's
            // table. It has to run before PrintPage adds the signature block, since rows are
            // appended in order.
            main.AddObjectRow(0, main.Rows.Count, new object[]{"ЭТИЧЕСКИЙ КОДЕКС СОТРУДНИКА", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
            main.Add(0, main.Rows.Count, @" ", styleData);
            main.Add(0, main.Rows.Count, @" ", styleData);

            string[] values = new string[] {
                "Нельзя пользоваться машиной клиентов в личных целях.",
                "Нельзя употреблять пищу и напитки клиентов.",
                "Нельзя пользоваться телефоном клиентов для личных звонков.",
                "Нельзя дискутировать с клиентами на политические, религиозные и свои персональные проблемы.",
                "Нельзя принимать подарки или деньги от клиентов или их родственников.",
                "Нельзя брать в долг деньги или вещи у клиентов или их родственников.",
                "Нельзя продавать сувениры, продукты питания и другие вещи клиентам.",
                "Нельзя осуществлять покупки для клиентов без их требования.",
                "Нельзя приводить в Центр своих детей, друзей или родственников.",
                "Нельзя курить в помещениях Центра, даже имея на это разрешение клиентов или их родственников.",
                "Нельзя приходить в Центр под алкогольным или медикаментозным воздействием.",
                "Нельзя отдыхать и спать в Центре."
            };
            // Rules are numbered from 1 by position in the array, as in "1. …", and each is
            // followed by a blank row.
            for (int i = 0; i < values.Length; i++ ) {
                main.Add(0, (i+1).ToString() + ". " + values[i], styleData);
                main.Add(0, @" ", styleData);
            }
        }
//======================================
// PersonnelCodeOfethics
//======================================
        public override void PrintPage(PrintPageEventArgs e) {

            float	fromY = page.Top;
            PrintPlainHeader(e, ref fromY);

// table
            RepTable.Table main = new RepTable.Table();
            main.Location = new PointF(page.Left, fromY + 0.1f);
            main.Width = page.Width;
            main.margin = 0;

            RectangleF rf = new RectangleF();

            // A run starts at page 1, so the index goes back to the first client.
            if (currentPage_ == 1)
                currentClient = 0;

            int PER_PAGE = 1;
            // An empty selection leaves only the header on the page.
            if (currentClient < clients_.Count) {
                Client c = clients_[currentClient];

                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Both branches append to main at the same point, so the signature block below
                // lands after whichever rule list was added.
                if (rus_) OnRussian(e, c, main);
                else {
                    main.AddObjectRow(0, main.Rows.Count, new object[]{"PERSONNEL CODE OF ETHICS", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
                    main.Add(0, main.Rows.Count, @" ", styleData);
                    main.Add(0, main.Rows.Count, @" ", styleData);
                    main.Add(0, main.Rows.Count, @" ", styleData);
                    main.Add(0, main.Rows.Count, @" ", styleData);

                    // Lead-in sentence with the company name, read from Company at print time.
                    main.Add(0, main.Rows.Count, "Any employee of " + Company.Name + " should not:", styleBold);
                    main.Add(0, main.Rows.Count, @" ", styleData);

                    string[] values = new string[] {
						"Use the Client’s car for personal reasons.",
						"Consume Client’s food or beverages.",
						"Use the Client’s telephone for personal calls.",
						"Discuss political or religious beliefs or personal problems with the Client.",
						"Accept gifts or financial gratuities (tips) from the Client, their relatives or representative.",
						"Lend money or other items to or from the Client’s, their relatives or representative.",
						"Distribute gifts, groceries or any other items to the Clients.",
						"Purchase any items for the Clients without their request and in accordance to the Client’s care plan.",
						"Bring personal visitors, such as children, friends, relatives to the Adult Day Health Center.",
						"Smoke in the EVNENIA Center with or without permission of the Client."
                    };
                    // Same numbering as OnRussian: position plus one, then a blank row.
                    for (int i = 0; i < values.Length; i++ ) {
                        main.Add(0, (i+1).ToString() + ". " + values[i], styleData);
                        main.Add(0, @" ", styleData);
                    }
                }

                main.Add(0, @" ", styleData);
                main.Add(0, @" ", styleData);

                // Signature block of 5 columns by 4 rows. Columns 0, 2 and 4 hold underlined
                // values in rows 0 and 2 with captions below. Columns 1 and 3 are gaps of one
                // fifteenth of the width.
                RepTable.Table sign = main.AddTable(0, main.Rows.Count, 5, 4);
                sign.Width = main.Width;
                sign.Columns[1].Width = main.Width / 15;
                sign.Columns[3].Width = main.Width / 15;
                // The client's name is the only pre-filled value; the other value cells are single
                // spaces above a line.
                sign.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                sign.GetCell(0,0).bottomBorderWidth = 0.01f;
                sign.Add(0, 1, "Client’s name:", styleBold);
                sign.Add(2, 0, @" ", styleData);
                sign.GetCell(2,0).bottomBorderWidth = 0.01f;
                sign.Add(2, 1, "Client’s signature:", styleBold);
                sign.Add(4, 0, @" ", styleData);
                sign.GetCell(4,0).bottomBorderWidth = 0.01f;
                sign.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is fitted to its longest caption, in row 1.
                sign.Columns[4].AdjustWidthByCell(1, e.Graphics);

                // The administrator line uses rows 2 and 3 beneath the client line.
                string adminName = "";
                sign.Add(0, 2, adminName, styleData + ";fontStyle:bold");
                sign.GetCell(0,2).bottomBorderWidth = 0.01f;
                sign.Add(0, 3, "Administrator's name:", styleBold);
                sign.Add(2, 2, @" ", styleData);
                sign.GetCell(2,2).bottomBorderWidth = 0.01f;
                sign.Add(2, 3, "Signature:", styleBold);
                sign.Add(4, 2, @" ", styleData);
                sign.GetCell(4,2).bottomBorderWidth = 0.01f;
                sign.Add(4, 3, "Date:", styleBold);
                // Column 0 is also fitted to its cells in rows 0 and 2, the client name and the
                // administrator value.
                sign.Columns[0].AdjustWidthByCell(0, e.Graphics);
                sign.Columns[0].AdjustWidthByCell(2, e.Graphics);

                // All rows added above are drawn here on this page's Graphics.
                main.Print(e.Graphics, ref rf);
            }

            // Moves on only while another client follows. With 1 client, 1 − 0 = 1 is not above 1,
            // so a single page is printed.
            if (clients_.Count - currentClient > PER_PAGE) {
                currentClient += PER_PAGE;
                e.HasMorePages = true;
            }
        }
//======================================
    }
}
