/*
 * Keeps the member's settings in a local SQLite file under the app data folder, using sqlite-net.
 * Every method opens its own connection on dbPath and disposes it before returning, so no
 * connection is shared between calls. CreateDatabase makes the LDBSetting table that inserts and
 * updates depend on. When Setting.IsDebug is true, inserts are skipped, updates report success
 * without writing, and SelectSetting returns one fixed in-memory row. GetSecurityKey then builds
 * its string from that row.
 */
using SQLite;
using TELRANOR.Core.Model;
using TELRANOR.Core.Helper;

namespace TELRANOR.App.LocalDatabase
{
    public class LocalDB
    {
        /// <summary>
        /// sqlite-net creates the file when a connection is opened on a missing path. SelectSetting
        /// and CheckTableExist therefore test File.Exists first, so they return null or false
        /// without creating the file.
        /// </summary>
        string dbPath = Path.Combine(FileSystem.AppDataDirectory, "BelnelixGenius.db");
        public bool CreateDatabase()
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                {
                    // CreateTable leaves an existing table and its rows in place, so running this
                    // again does not clear stored settings.
                    conn.CreateTable<LDBSetting>();
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                // Only an SQLiteException is logged and turned into false; any other exception
                // reaches the caller.
                ExceptionLog.SaveErrorLog("LocalDB not create.");
                return false;
            }
        }

        public bool InsertSetting(LDBSetting setting)
        {
            try
            {
                if (!Setting.IsDebug)
                {
                    using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                    {
                        conn.Insert(setting);
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public List<LDBSetting>? SelectSetting()
        {
            try
            {
                if (Setting.IsDebug)
                {
                    LDBSetting lDBSetting = new LDBSetting();
                    lDBSetting.FirstName = "Test";
                    lDBSetting.LastName = "User";
                    lDBSetting.Id = 1;
                    lDBSetting.MemberId = 112;
                    lDBSetting.PrimaryMobileNo = "5550100000";
                    lDBSetting.securityKey = "YOUR_SECURITY_KEY";
                    lDBSetting.OTP = "YOUR_OTP";
                    return new List<LDBSetting> { lDBSetting };
                }
                else
                {
                    if (File.Exists(dbPath))
                    {
                        using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                        {
                            // A file with no tables gives null rather than an empty list, so
                            // callers have to handle both null and an empty result.
                            if (CheckTableExist())
                                return conn.Table<LDBSetting>().ToList();
                            else
                                return null;
                        }
                    }
                    else
                        return null;
                }
            }
            catch (SQLiteException ex)
            {
                return null;
            }
        }

        public bool CheckTableExist()
        {
            try
            {
                if (File.Exists(dbPath))
                {
                    using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                    {
                        // Any row in the table mapped by SQLite_Master counts as "exists".
                        List<Core.Model.SQLite_Master> lstTables = conn.Table<Core.Model.SQLite_Master>().ToList();
                        if (lstTables.Count > 0)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool UpdateSetting(LDBSetting setting)
        {
            try
            {
                if (Setting.IsDebug)
                {
                    return true;
                }
                else
                {
                    using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                    {
                        // The parameters bind in order to the ? placeholders: MemberId, FirstName,
                        // LastName, PrimaryMobileNo and securityKey, then Id for the WHERE. OTP is
                        // not written, and true is returned even when no row has that id.
                        conn.Query<LDBSetting>("Update LDBSetting set MemberId=?, FirstName=?,LastName=?,PrimaryMobileNo=?,securityKey=? where id=?",
                            setting.MemberId, setting.FirstName, setting.LastName, setting.PrimaryMobileNo, setting.securityKey,
                            setting.Id);
                        return true;
                    }
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool DeleteSetting(LDBSetting setting)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                {
                    // sqlite-net deletes by the primary key of LDBSetting, so only that key on the
                    // passed object decides which row goes.
                    conn.Delete(setting);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public bool SelectSettingById(int Id)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(dbPath))
                {
                    conn.Query<LDBSetting>("Select * from LDBSetting where id=?", Id);
                    return true;
                }
            }
            catch (SQLiteException ex)
            {
                return false;
            }
        }

        public string? GetSecurityKey()
        {
            try
            {
                List<LDBSetting> lstLDBSetting = new List<LDBSetting>();

                lstLDBSetting = SelectSetting();

                // Joins the first row's fields with "!" and a fixed "Mobile" suffix; for example,
                // MemberId 7, mobile "M" and key "K" give "7!M!K!Mobile". A null or empty list
                // throws inside the try, and the method returns null.
                return lstLDBSetting[0].MemberId.ToString() + "!" + lstLDBSetting[0].PrimaryMobileNo + "!" + lstLDBSetting[0].securityKey + "!Mobile";
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
