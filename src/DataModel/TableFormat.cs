/*
 * Describes how each editable lookup table is shown: its fields in display order, and for each
 * field its title, label flags, not-null flag and input mask. The static All list holds these
 * definitions. Each TableFormat copies its fields and builds its name-to-mask map once, in the
 * constructor. Lookups by field name ignore case, and an unknown field gives false or null rather
 * than an error.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataModel
{
    /// <summary>
    /// How a dictionary table is edited: its name and title, and per field its title, labels
    /// ("id": the row key, "hidden": not shown, "SHA256": a password), not-null flag and mask.
    /// </summary>
    public class TableFormat
    {
        public class Field
        {
            public string Name, Title, Mask;
            public string[] Labels;
            public bool NotNull;

            public Field(string name, string title, string labels = "", bool notNull = false, string mask = null)
            {
                Name = name;
                Title = title;
                // Labels are comma-separated, and empty pieces are dropped, so "" gives no labels
                // and "id,,hidden" gives two. Spaces around a piece are kept, so " hidden" stays
                // distinct from "hidden".
                Labels = labels.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                NotNull = notNull;
                Mask = mask;
            }
        }

        /// <summary>
        /// This mask is shared by every phone, fax and cell phone field below.
        /// </summary>
        private const string Phone = "000-000-0000";

        /// <summary>The lookup tables that the program's classes read.</summary>
        public static readonly List<TableFormat> All = new List<TableFormat>
        {
            new TableFormat("doctors", "Doctors",
                new Field("id", null, "id"), new Field("name", "Name", "", true), new Field("phone", "Phone", "", false, Phone),
                new Field("phoneext", "Ext."), new Field("fax", "Fax", "", false, Phone), new Field("faxext", "Fax ext."),
                new Field("upin", "UPIN"), new Field("address", "Address")),
            new TableFormat("casemanagers", "Case Managers",
                new Field("id", null, "id"), new Field("name", "Name", "", true), new Field("phone", "Phone", "", false, Phone),
                new Field("phoneext", "Ext."), new Field("fax", "Fax", "", false, Phone), new Field("faxext", "Fax ext."),
                new Field("cellphone", "Cell phone", "", false, Phone)),
            new TableFormat("pharmacy", "Pharmacies",
                new Field("id", null, "id"), new Field("name", "Name", "", true), new Field("phone", "Phone", "", false, Phone),
                new Field("phoneext", "Ext."), new Field("fax", "Fax", "", false, Phone), new Field("faxext", "Fax ext.")),
            new TableFormat("hospitals", "Hospitals",
                new Field("id", null, "id"), new Field("name", "Name", "", true), new Field("address", "Address"),
                new Field("phone", "Phone", "", false, Phone)),
            new TableFormat("users", "Users",
                new Field("id", null, "id"), new Field("name", "Login", "", true), new Field("password", "Password (--new)", "SHA256")),
            new TableFormat("comments", "Comments",
                new Field("id", null, "id"), new Field("text", "Text", "", true), new Field("gr", "Group"), new Field("type", null, "hidden")),
        };

        private readonly List<Field> fields_;

        public TableFormat(string name, string title, params Field[] fields)
        {
            Name = name;
            Title = title;
            fields_ = fields.ToList();
            // Only fields with a mask get an entry here. The keys use the default case-sensitive
            // comparer, unlike Find, and ToDictionary throws if two masked fields share a name.
            FieldMasks = fields_.Where(f => f.Mask != null).ToDictionary(f => f.Name, f => f.Mask);
        }

        public string Name { get; private set; }
        public string Title { get; private set; }

        /// <summary>The fields in the order they are shown.</summary>
        public IEnumerable<string> Fields { get { return fields_.Select(f => f.Name); } }

        public IDictionary<string, string> FieldMasks { get; private set; }

        private Field Find(string field)
        {
            // The first field whose name matches regardless of case wins, so "Phone" finds
            // "phone".
            return fields_.FirstOrDefault(f => string.Equals(f.Name, field, System.StringComparison.OrdinalIgnoreCase));
        }

        public bool ContainFieldLabel(string field, string label)
        {
            Field f = Find(field);
            // Label matching is exact and case-sensitive; an unknown field has no labels.
            return f != null && f.Labels.Contains(label);
        }

        /// <summary>The header text, or null when there is none.</summary>
        public string FieldTitle(string field)
        {
            Field f = Find(field);
            // The id fields are declared with a null title, so null means either no header or an
            // unknown field.
            return f == null ? null : f.Title;
        }

        public bool IsNotNull(string field)
        {
            Field f = Find(field);
            // Only fields declared with notNull true report true; unknown fields report false.
            return f != null && f.NotNull;
        }
    }
}
