/*
 * Provides two plain row shapes for tabular reports. ReportColumn is a settable row of twenty-one
 * generic string fields plus a SecurityKey. ReportCol is fixed at construction: thirteen
 * constructor overloads each take one to thirteen strings and store them in order, and read-only
 * col properties expose them. Nothing connects the two types in this code, and neither does
 * anything beyond storing values.
 */
namespace TELRANOR.Core.Model
{
    /// <summary>
    /// The fields carry no meaning of their own; each report decides which FieldN holds which
    /// value, and unused ones stay null.
    /// </summary>
    public class ReportColumn
    {
        /// <summary>
        /// SecurityKey rides along in the same object as the row data, as in the other model types.
        /// </summary>
        public string SecurityKey { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string Field6 { get; set; }
        public string Field7 { get; set; }
        public string Field8 { get; set; }
        public string Field9 { get; set; }
        public string Field10 { get; set; }
        public string Field11 { get; set; }
        public string Field12 { get; set; }
        public string Field13 { get; set; }
        public string Field14 { get; set; }
        public string Field15 { get; set; }
        public string Field16 { get; set; }
        public string Field17 { get; set; }
        public string Field18 { get; set; }
        public string Field19 { get; set; }
        public string Field20 { get; set; }
        public string Field21 { get; set; }
    }

    /// <summary>
    /// Immutable after construction: with no setters, a row's values are set only by which
    /// constructor is called and with what arguments.
    /// </summary>
    public class ReportCol
    {
        /// <summary>
        /// Backing fields for col1 through col13; any field beyond the count passed to the
        /// constructor keeps its default of null.
        /// </summary>
        private string rc_1;
        private string rc_2;
        private string rc_3;
        private string rc_4;
        private string rc_5;
        private string rc_6;
        private string rc_7;
        private string rc_8;
        private string rc_9;
        private string rc_10;
        private string rc_11;
        private string rc_12;
        private string rc_13;

        /// <summary>
        /// Fills only rc_1, so col2 through col13 read back as null.
        /// </summary>
        public ReportCol(string col1)
        {
            rc_1 = col1;
        }
        /// <summary>
        /// Example: new ReportCol("Name", "Total") gives col1 "Name" and col2 "Total", with col3
        /// onward null.
        /// </summary>
        public ReportCol(string col1, string col2)
        {
            rc_1 = col1;
            rc_2 = col2;
        }
        public ReportCol(string col1, string col2, string col3)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
        }
        public ReportCol(string col1, string col2, string col3, string col4)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
        }

        /// <summary>
        /// Each overload assigns its arguments by position, col1 to rc_1 up to colN to rc_N, so
        /// argument order decides which column a value lands in.
        /// </summary>
        public ReportCol(string col1, string col2, string col3, string col4, string col5)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
        }

        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
        }

        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
        }

        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
        }

        /// <summary>
        /// With nine arguments, rc_10 to rc_13 stay null, so readers must allow for null in
        /// trailing columns.
        /// </summary>
        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8, string col9)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
            rc_9 = col9;
        }

        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8, string col9, string col10)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
            rc_9 = col9;
            rc_10 = col10;
        }

        /// <summary>
        /// The eleven-argument overload leaves only rc_12 and rc_13 null.
        /// </summary>
        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8, string col9, string col10, string col11)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
            rc_9 = col9;
            rc_10 = col10;
            rc_11 = col11;

        }

        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8, string col9, string col10, string col11, string col12)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
            rc_9 = col9;
            rc_10 = col10;
            rc_11 = col11;
            rc_12 = col12;
        }

        /// <summary>
        /// The widest overload: a row needing more than thirteen values cannot be built with this
        /// type, while ReportColumn offers twenty-one fields.
        /// </summary>
        public ReportCol(string col1, string col2, string col3, string col4, string col5, string col6, string col7, string col8, string col9, string col10, string col11, string col12, string col13)
        {
            rc_1 = col1;
            rc_2 = col2;
            rc_3 = col3;
            rc_4 = col4;
            rc_5 = col5;
            rc_6 = col6;
            rc_7 = col7;
            rc_8 = col8;
            rc_9 = col9;
            rc_10 = col10;
            rc_11 = col11;
            rc_12 = col12;
            rc_13 = col13;
        }

        /// <summary>
        /// Getter-only properties return the backing fields unchanged, so a null argument passed to
        /// a constructor reads back as null.
        /// </summary>
        public string col1 { get { return rc_1; } }
        public string col2 { get { return rc_2; } }
        public string col3 { get { return rc_3; } }
        public string col4 { get { return rc_4; } }
        public string col5 { get { return rc_5; } }
        public string col6 { get { return rc_6; } }
        public string col7 { get { return rc_7; } }
        public string col8 { get { return rc_8; } }
        public string col9 { get { return rc_9; } }
        public string col10 { get { return rc_10; } }
        public string col11 { get { return rc_11; } }
        public string col12 { get { return rc_12; } }
        public string col13 { get { return rc_13; } }


    }


}
