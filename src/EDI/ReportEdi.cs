/*
 * Builds X12-style EDI interchanges as a tree of elements and renders them to delimited text. A
 * Document holds one ISA header; the ISA holds GS groups, each GS holds ST transaction sets, and
 * each ST holds Segments. ToText on the document walks down this tree: each envelope level writes
 * its header, then its children's text, then a trailer with a child count and its control number.
 * Every element owns its own Scheme, whose separators and fixed ISA widths shape the output.
 * Form270 fills the tree with one group, one set and the segments of a 270 inquiry for a single
 * client.
 */
using System;
using System.Collections.Generic;
using CMN;

namespace EDI
{
    /// <summary>
    /// Базовый элемент EDI. Содержит общие настройки разметки
    /// </summary>
    public class BaseElement
    {
        /// <summary>
        /// Разметка
        /// </summary>
        public Scheme scheme = new Scheme();
        /// <summary>
        /// Представление элемента в текстовом виде для передачи по SOAP протоколу
        /// </summary>
        /// <returns></returns>
        public virtual string ToText()
        {
            // Base elements have no layout of their own; each subclass overrides this to produce
            // its own segment text.
            return "?";
        }
    }

    /// <summary>
    /// разметка интернет-запроса 270
    /// </summary>
    public class Scheme
    {
        /// <summary>
        /// Разделитель элементов
        /// </summary>
        public string ElementSeparator = "*";
        /// <summary>
        /// Завершитель сегментов
        /// </summary>
        public string SegmentTerminator = "~";
        /// <summary>
        /// Разделитель компонентов
        /// </summary>
        public string SubElementSeparator = ":";
        /// <summary>
        /// Предустановленные значения длинны заголовка ISA
        /// </summary>
        public int [] ISALengths = new int[] { 2, 10, 2, 10, 2, 15, 2, 15, 6, 4, 1, 5, 9, 1, 1 };
        public string[] ISADescription = new string[] {
            "ISA01 - Authorization Information Qualifier ", 
            "ISA02 - Authorization Information ", 
            "•ISA03 - Security Information Qualifier ", 
            "•ISA04 - Security Information - This was originally used as a kind of a password. The receiver ID might be public information such as a DUNS number, but this field might contain a value which is not public information. It is however clear text, so the security provided is not at a very high level. ", 
            "•ISA05 - Interchange ID Qualifier ", 
            "•ISA06 - Interchange Sender ID - Identifies the sender. ", 
            "•ISA07 - Interchange ID Qualifier ", 
            "•ISA08 - Interchange Receiver ID - Identifies the receiver. ", 
            "•ISA09 - Interchange Date - YYMMDD", 
            "•ISA10 - Interchange Time - HHMM ", 
            "•ISA11 - Interchange Control Standards Identifier ", 
            "•ISA12 - Interchange Control Version Number - Indicates the version of the ISA/IEA envelope ", 
            "•ISA13 - Interchange Control Number - Uniquely identifies an interchange for tracking by trading partners and VANS, and can be used to detect duplicate, missing, or out of sequence transmissions. May take any numeric value, but is usually incremented by one for each interchange sent to the same trading partner.", 
            "•ISA14 - Acknowledgment Requested - Indicates a request for a TA3 Interchange Acknowledgment to be sent. ", 
            "•ISA15 - Test Indicator - Test or Production ",
            "•ISA16 - Subelement Separator " };

        /// <summary>
        /// Форматирует значение из заголовка ISA в соответствии предустановленных настроек
        /// </summary>
        /// <param name="text"></param>
        /// <param name="isaNumber"></param>
        /// <returns></returns>
        public string ISAValue(string text, int isaNumber)
        {
            // isaNumber is 1-based, so ISA01 maps to ISALengths[0]; a number outside 1 to 15
            // throws on the array index.
            string rc = text;
            // Over-long values are cut to the field width first, so a 12-character ISA02 value
            // keeps only its first 10 characters.
            if (rc.Length > ISALengths[isaNumber - 1]) rc = rc.Substring(0, ISALengths[isaNumber - 1]);
            switch (isaNumber)
            {
                // These fields get left zero padding: a ControlNumber of 1 in ISA13 becomes
                // 000000001, while version 00401 already fills its 5 places.
                case 1:
                case 3:
                case 9:
                case 10:
                case 12:
                case 13:
                case 14:
                    rc = new string('0', ISALengths[isaNumber - 1] - rc.Length) + rc;
                    break;
                // These fields get right space padding, so an empty ISA02 becomes ten spaces.
                case 2:
                case 4:
                case 6:
                case 8:
                case 11:
                    rc = rc + new string(' ', ISALengths[isaNumber - 1] - rc.Length);
                    break;
            }
            // ISA05, ISA07 and ISA15 come back only truncated; ISAElement.ToText pads them
            // afterwards.
            return rc;
        }
    }

    /// <summary>
    /// Документ EDI
    /// </summary>
    public class Document : BaseElement 
    {
        public Document()
        {
        }
        /// <summary>
        /// Преобразует в текстовое сообщение для передачи по SOAP протоколу
        /// </summary>
        /// <returns></returns>
        public override string ToText()
        {
            // The whole interchange text comes from the ISA element, which renders its groups in
            // turn; the Document's own scheme is not passed down to it.
            return ISA.ToText();
        }
        /// <summary>
        /// Заголовок документа
        /// </summary>
        public ISAElement ISA = new ISAElement();

        /// <summary>
        /// Заголовок EDI документа
        /// </summary>
        public class ISAElement : BaseElement 
        {
            public ISAElement()
            {
                // These defaults mark the interchange as a test, with control number 1 and version
                // 00401; the constructor's 1 replaces the field initializer's controlNumber_ of 0.
                this.Test = true;
                this.ControlNumber = 1;
                this.Version = "00401";
            }
            /// <summary>
            /// Raw ISA01 to ISA08 values are public so Form270 can set the login and password
            /// fields directly; ToText pads or truncates them only at render time.
            /// </summary>
            public string isa01_ = "00";
            public string isa02_ = "";
            public string isa03_ = "00";
            public string isa04_ = "";
            public string isa05_ = "ZZ";
            public string sender_ = "SENDER";
            public string isa07_ = "ZZ";
            public string receiver_ = "RECEIVER";
            /// <summary>
            /// Captured once when the element is created; the ISA09 date and the ISA10 time both
            /// read this one value unless Date is reassigned.
            /// </summary>
            private DateTime date_ = DateTime.Now;
            private string standartsId_ = "U";
            private string version_ = "00401";
            private uint controlNumber_ = 0;
            private string isa14_ = "0";
            private bool test_ = true;

            public List<GSElement> GSList = new List<GSElement>();

            public DateTime Date
            {
                get { return date_; }
                set { date_ = value; }
            }
            public string YYMMDD
            {
                get
                {
                    // Two-digit year plus zero-padded month and day: a four-digit year keeps its
                    // last two digits, and a month of 3 becomes 03.
                    string rc = date_.Year.ToString().Substring(2);
                    string month = date_.Month.ToString();
                    if (month.Length < 2)
                        month = "0" + month;
                    rc += month;
                    string day = date_.Day.ToString();
                    if (day.Length < 2)
                        day = "0" + day;
                    rc += day;
                    return rc;
                }
            }
            public string HHMM
            {
                get
                {
                    // Hour and minute are zero-padded to two digits each in 24-hour form, since
                    // DateTime.Hour runs from 0 to 23; 7 hours and 5 minutes give 0705.
                    string h = date_.Hour.ToString();
                    if (h.Length < 2)
                        h = "0" + h;
                    string m = date_.Minute.ToString();
                    if (m.Length < 2)
                        m = "0" + m;
                    return h + m;
                }
            }
            public string StandartsID
            {
                get { return standartsId_; }
                set { standartsId_ = value; }
            }
            public string Version
            {
                get { return version_; }
                set { version_ = value; }
            }
            /// <summary>
            /// Rendered in ISA13 and repeated in the IEA trailer, zero-padded to nine digits in
            /// both; a value above 999999999 is cut to its first nine digits.
            /// </summary>
            public uint ControlNumber
            {
                get { return controlNumber_; }
                set { controlNumber_ = value; }
            }
            public string ISA14
            {
                get { return isa14_; }
                set { isa14_ = value; }
            }
            public bool Test
            {
                // True renders ISA15 as T, false as P.
                get { return test_; }
                set { test_ = value; }
            }

            public override string ToText()
            {
                string rc = "ISA";
                // The fifteen values are listed in ISA order; their array positions must match
                // ISALengths and the case numbers in ISAValue.
                string[] texts = new string[] { 
                    isa01_, 
                    isa02_, 
                    isa03_, 
                    isa04_, 
                    isa05_, 
                    sender_, 
                    isa07_, 
                    receiver_, 
                    YYMMDD, 
                    HHMM, 
                    StandartsID, 
                    Version, 
                    ControlNumber.ToString(), 
                    isa14_, 
                    Test ? "T" : "P" 
                };
                for (int i = 0; i < texts.Length; i++)
                {
                    rc += scheme.ElementSeparator;
                    // i + 1 turns the zero-based index into the ISA field number that ISAValue
                    // expects.
                    string text = scheme.ISAValue(texts[i], i + 1);
                    // This second pass right-fills with spaces any field that ISAValue leaves
                    // short, which covers ISA05, ISA07 and ISA15, so every field ends at exactly
                    // its listed width.
                    if (text.Length < scheme.ISALengths[i]) text += new string(' ', scheme.ISALengths[i] - text.Length);
                    rc += text;

                }
                // The sub-element separator itself becomes the sixteenth ISA field, placed between
                // the last element separator and the segment terminator.
                rc += scheme.ElementSeparator + scheme.SubElementSeparator + scheme.SegmentTerminator + "\r\n";
                // Each group renders with its own scheme, so changing the separators on the ISA
                // alone does not change the group text.
                foreach (GSElement gs in GSList)
                {
                    rc += gs.ToText();
                }
                // IEA closes the interchange with the number of GS groups and the same control
                // number as ISA13, padded the same way; one group with control number 1 gives
                // IEA*1*000000001~ with no line break after it.
                rc += "IEA" + 
                    scheme.ElementSeparator + 
                    GSList.Count.ToString() + 
                    scheme.ElementSeparator + 
                    scheme.ISAValue(ControlNumber.ToString(), 13) + 
                    scheme.SegmentTerminator;
                return rc;
            }
        }

        /// <summary>
        /// Функциональный контейнер
        /// </summary>
        public class GSElement : BaseElement
        {
            /// <summary>
            /// GS01 code, written as it is; Form270 sets it to HS.
            /// </summary>
            private string code_ = "";

            public string Code
            {
                get { return code_; }
                set { code_ = value; }
            }
            /// <summary>
            /// GS02 and GS03 come from these private fields, which start empty, so those elements
            /// render as nothing between two separators.
            /// </summary>
            private string sender_ = "";
            private string receiver_ = "";
            /// <summary>
            /// Captured at construction like the ISA date; GS04 uses the eight-digit CCYYMMDD form
            /// and GS05 the HHMM time.
            /// </summary>
            private DateTime date_ = DateTime.Now;

            public string CCYYMMDD
            {
                get
                {
                    // Full year followed by zero-padded month and day, giving eight digits for a
                    // four-digit year.
                    string rc = date_.Year.ToString();
                    string month = date_.Month.ToString();
                    if (month.Length < 2)
                        month = "0" + month;
                    rc += month;
                    string day = date_.Day.ToString();
                    if (day.Length < 2)
                        day = "0" + day;
                    rc += day;
                    return rc;
                }
            }
            public string YYMMDD
            {
                get
                {
                    string rc = date_.Year.ToString().Substring(2);
                    string month = date_.Month.ToString();
                    if (month.Length < 2)
                        month = "0" + month;
                    rc += month;
                    string day = date_.Day.ToString();
                    if (day.Length < 2)
                        day = "0" + day;
                    rc += day;
                    return rc;
                }
            }
            public string HHMM
            {
                get
                {
                    string h = date_.Hour.ToString();
                    if (h.Length < 2)
                        h = "0" + h;
                    string m = date_.Minute.ToString();
                    if (m.Length < 2)
                        m = "0" + m;
                    return h + m;
                }
            }
            private uint controlNumber_ = 0;
            public uint ControlNumber
            {
                get { return controlNumber_; }
                set { controlNumber_ = value; }
            }
            /// <summary>
            /// GS07 and GS08 are fixed values, written as they are.
            /// </summary>
            private string gs07_ = "X";
            private string gs08_ = "004010X092A1";

            public List<STElement> STList = new List<STElement>();

            public override string ToText()
            {
                // Unlike the ISA fields, GS elements get no padding or truncation; each is written
                // after an element separator.
                string rc = "GS";
                string [] texts = new string[] { 
                    code_, 
                    sender_,
                    receiver_,
                    CCYYMMDD,
                    HHMM,
                    ControlNumber.ToString(),
                    gs07_,
                    gs08_
                };
                for (int i = 0; i < texts.Length; i++)
                {
                    rc += scheme.ElementSeparator;
                    rc += texts[i];

                }
                // The GS header ends with CRLF before the transaction sets follow.
                rc += scheme.SegmentTerminator + "\r\n";
                foreach (STElement st in STList)
                {
                    rc += st.ToText();
                }
                // The GE trailer holds the number of ST sets in this group and the GS control
                // number, unpadded; one set with control number 1 gives GE*1*1~.
                rc += "GE" + scheme.ElementSeparator + STList.Count.ToString() + scheme.ElementSeparator + ControlNumber.ToString() + scheme.SegmentTerminator + "\r\n";
                return rc;
            }
        }

        /// <summary>
        /// Транзакционный контейнер
        /// </summary>
        public class STElement : BaseElement
        {
            /// <summary>
            /// ST01 renders literally as ??? until a caller sets Code, as Form270 does with 270.
            /// </summary>
            private string code_ = "???";

            public string Code
            {
                get { return code_; }
                set { code_ = value; }
            }
            private uint controlNumber_ = 0;
            public uint ControlNumber
            {
                get { return controlNumber_; }
                set { controlNumber_ = value; }
            }
            public List<Segment> Segments = new List<Segment>();

            public override string ToText()
            {
                string rc = "ST";
                string[] texts = new string[] { 
                    code_,
                    ControlNumber.ToString()
                };
                for (int i = 0; i < texts.Length; i++)
                {
                    rc += scheme.ElementSeparator;
                    rc += texts[i];
                }
                rc += scheme.SegmentTerminator + "\r\n";
                foreach (Segment se in Segments)
                {
                    rc += se.ToText();
                }
                // SE01 counts the segments in the set including ST and SE themselves, hence the +
                // 2; the five segments built by Form270 give SE*7*1~.
                rc += "SE" + scheme.ElementSeparator + (Segments.Count + 2).ToString() + scheme.ElementSeparator + ControlNumber.ToString() + scheme.SegmentTerminator + "\r\n";
                return rc;
            }
        }

        /// <summary>
        /// Контейнер - строка
        /// </summary>
        public class Segment : BaseElement 
        {
            private string name_ = "";

            public Segment(string name)
            {
                // The name becomes the segment identifier written before the values.
                name_ = name;
            }
            public List<string> Values = new List<string>();
            /// <summary>
            /// Each value, empty ones included, adds a separator, so positions stay fixed: values
            /// "" and "13" under BHT give BHT**13~. A segment with no values renders as just its
            /// name and terminator.
            /// </summary>
            public override string ToText()
            {
                string rc = name_;
                foreach (string v in Values)
                {
                    rc += scheme.ElementSeparator;
                    rc += v;
                }
                rc += scheme.SegmentTerminator + "\r\n";
                return rc;
            }
        }
        public class Element : BaseElement 
        {
        }
    }


    // 270 inquiry
    public class Form270 : Document
    {
        /// <summary>
        /// Setting Login stores the value as ISA02 and switches ISA01 from 00 to 03; the getter
        /// returns the raw, unpadded value.
        /// </summary>
        public string Login
        {
            get { return ISA.isa02_; }
            set
            {
                ISA.isa02_ = value;
                ISA.isa01_ = "03";
            }
        }
        /// <summary>
        /// Setting Password stores ISA04 as clear text and switches ISA03 from 00 to 01; on output
        /// it is padded or cut to ten characters.
        /// </summary>
        public string Password
        {
            get { return ISA.isa04_; }
            set
            {
                ISA.isa04_ = value;
                ISA.isa03_ = "01";
            }
        }
        /// <summary>
        /// Builds a fixed one-group, one-set interchange whose control numbers are all 1, then
        /// appends five segments in order: BHT, a payer NM1, a subscriber NM1 for the client, DTP
        /// and EQ.
        /// </summary>
        public Form270(Client c, DateTime date)
        {
            ISA.ControlNumber = 1;
            GSElement gs = new GSElement();
            gs.Code = "HS"; // eligibility request
            gs.ControlNumber = 1;
            ISA.GSList.Add(gs);
            STElement st = new STElement();
            st.ControlNumber = 1;
            st.Code = "270";
            gs.STList.Add(st);
			Segment se = new Segment("BHT");            
			se.Values.Add("");
            se.Values.Add("13");
            st.Segments.Add(se);
            se = new Segment("NM1");
            //														code								name
            se.Values = new List<string>(new string [] { "PR", "2", "MAPLE GROVE ADULT DAY SERVICES, LLC", "", "", "", "", "PI", "77034" });
            st.Segments.Add(se);
            se = new Segment("NM1");
            //													last				first	  id		 code Medicaid
            se.Values = new List<string>(new string[] { "", "", c.LastName, c.FirstName, "", "", "", "MI", c.Medicaid });
            st.Segments.Add(se);
            se = new Segment("DTP");
            // The inquiry date is written as yyyyMMdd with the invariant culture, so the current
            // culture's calendar cannot change the digits.
            se.Values = new List<string>(new string[] { "307", "D8", date.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) });
            st.Segments.Add(se);
			se = new Segment("EQ");
			// EQ is the last content segment; STElement.ToText adds the SE trailer after it.
			se.Values = new List<string>(new string[] { "30" });
            st.Segments.Add(se);

        }
        public void AddClient()
        {


        }
    }
}
