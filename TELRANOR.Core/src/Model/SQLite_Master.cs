/*
 * Mirrors one row of SQLite's sqlite_master schema catalog table.
 */
namespace TELRANOR.Core.Model
{
    public class SQLite_Master
    {
        public string type { get; set; }
        public string name { get; set; }
        public string tbl_name { get; set; }
        public string sql { get; set; }
    }
}
