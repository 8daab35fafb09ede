/*
 * Provides configuration flags, the session's signed-in user, an append-only error log, message
 * and culture-name lookups, a per-id table cache, and the Db helper that all the database lookups
 * go through. Db.Table opens a new PostgreSQL connection on each call, binds the values as @p0,
 * @p1 and so on in order, and returns the filled DataTable. The message and culture lookups return
 * the key they were given when no row matches, so callers get text either way.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Web;
using Npgsql;

namespace FT.GenericBL
{
    public enum CategoryDetails
    {
        BROKER = 1,
        MARCHANT_BROKER = 2
    }

    public class GenericResponse
    {
        public bool ResponseStatus;
        public DataSet ResponseDataset;
        public List<string> Messages = new List<string>();
    }

    public static class GenericConfigManager
    {
        public static bool IsAdminUser
        {
            // bool.Parse throws when the setting is missing or is not "true" or "false" in any
            // letter case, so both flags must be configured.
            get { return bool.Parse(ConfigurationManager.AppSettings["IsAdminUser"]); }
        }

        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            get { return bool.Parse(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]); }
        }
    }

    public static class SessionManager
    {
        public const string LOGGEDIN_USER = "LoggedinUser";

        public static UserBL.AdminUser GetLoggedinUser
        {
            // Returns null when the session holds no user, and throws InvalidCastException if the
            // key holds some other type.
            get { return (UserBL.AdminUser)HttpContext.Current.Session[LOGGEDIN_USER]; }
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string page, string method, bool stackTraceStatus, Exception ex)
        {
            // The flag chooses between the full exception text, with stack trace and inner
            // exceptions, and the bare message.
            WriteLog(page, method, stackTraceStatus ? ex.ToString() : ex.Message);
        }

        public static void WriteLog(string page, string method, string text)
        {
            // Each entry is one line holding a sortable local timestamp, the page, the method and
            // the text, appended to error.log in the application root. AppendAllText creates the
            // file on the first write.
            File.AppendAllText(HttpRuntime.AppDomainAppPath + "error.log",
                DateTime.Now.ToString("s") + " " + page + " " + method + ": " + text + Environment.NewLine);
        }
    }

    public static class MsgManager
    {
        public static string GetMsgCodeValue(string code)
        {
            DataTable dt = Db.Table(Db.ConString, "SELECT msgvalue FROM messages WHERE msgcode = @p0", code);
            // An unknown code comes back unchanged: "ER101" with no messages row returns "ER101".
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : code;
        }
    }

    public static class ResourceManager
    {
        public static string GetCultureSpecificNames(string key)
        {
            // Matches on the current UI culture's name, such as en-US, so each key needs a row for
            // each culture or the key itself is returned.
            DataTable dt = Db.Table(Db.ConString, "SELECT name FROM culturenames WHERE key = @p0 AND culture = @p1",
                key, CultureInfo.CurrentUICulture.Name);
            return dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : key;
        }
    }

    public static class CacheManager
    {
        public static DataTable GetMFMasterFromCache(int id, string name)
        {
            // The key depends on id alone, so the first call for an id decides which table is
            // cached under it.
            string cacheKey = "MFMaster" + id;
            DataTable master = (DataTable)HttpRuntime.Cache[cacheKey];
            if (master == null)
            {
                master = Db.Table(Db.ConString, "SELECT * FROM " + name);
                // The cache hands callers this same DataTable instance, not a copy, until the
                // entry is evicted.
                HttpRuntime.Cache[cacheKey] = master;
            }
            return master;
        }
    }

    /// <summary>Runs SQL on PostgreSQL with the values as parameters @p0, @p1, ...</summary>
    public static class Db
    {
        public static string ConString
        {
            get { return ConfigurationManager.ConnectionStrings["MF"].ConnectionString; }
        }

        public static DataTable Table(string conString, string sql, params object[] values)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(conString))
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // Binding is by position: values[0] becomes p0 and values[1] becomes p1, so
                    // the SQL must use @pN in the same order as the arguments.
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                }
                DataTable dt = new DataTable();
                // Fill opens the closed connection itself and closes it again afterwards. The
                // using blocks then dispose the command and the connection.
                new NpgsqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }
    }
}
