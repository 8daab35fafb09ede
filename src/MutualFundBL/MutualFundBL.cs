/*
 * Holds the Transfer-In book rules: settings, date conversion, filtering of the order-status
 * master, and listing and cancelling rows in the transferin table. GetTransferInList runs one
 * parameterised query whose filters switch off on empty or zero inputs, and wraps the rows in a
 * GenericResponse. UpdateTransferInRequest cancels the given orders one statement at a time. Both
 * methods catch every exception, log it and return a response whose ResponseStatus stays false, so
 * callers must check that flag.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using FT.GenericBL;

namespace FT.MutualFundBL
{
    public enum MFCache
    {
        MFOrderStatusMaster = 1
    }

    public enum TransferInActions
    {
        ORDERCANCEL = 1
    }

    public enum SingaporeMutualFunds
    {
        SGFT_MF_TRANSFERIN_CANCEL = 1201
    }

    public static class MFConfigManager
    {
        public static int MF_TRANSFER_IN_PAGESIZE
        {
            get { return int.Parse(ConfigurationManager.AppSettings["MF_TRANSFER_IN_PAGESIZE"]); }
        }
    }

    public static class MFCommonMethods
    {
        /// <summary>dd/MM/yyyy to yyyy-MM-dd; empty stays empty.</summary>
        public static string ConvertToNormalDate(string text)
        {
            // Whitespace-only input also counts as empty. Other text must match dd/MM/yyyy exactly
            // after trimming, or ParseExact throws FormatException; null input throws
            // NullReferenceException.
            if (text.Trim().Length == 0)
            {
                return string.Empty;
            }
            // The yyyy-MM-dd form is what the list query casts with ::date.
            return DateTime.ParseExact(text.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }
    }

    public static class MFManager
    {
        public const int STATUS_CANCELLED = 5;
        public const string MSG_UPDATE_FAILED = "ER101";

        public static DataTable GetOrderStatusList(DataTable master, string type)
        {
            if (master == null)
            {
                // A null master yields null, not an empty table, so a caller that binds the result
                // must allow for that.
                return null;
            }
            // Clone copies only the schema, so matching rows are imported one by one. type.Equals
            // compares against the boxed cell, so a row matches only when sType holds an equal
            // string, case-sensitively.
            DataTable dt = master.Clone();
            foreach (DataRow row in master.Rows)
            {
                if (type.Equals(row["sType"]))
                {
                    dt.ImportRow(row);
                }
            }
            return dt;
        }

        public static GenericResponse GetTransferInList(string conString, string clientId, string groupId, int status,
            string fromDate, string toDate, string userGroupId, bool isAdmin, bool flag)
        {
            GenericResponse response = new GenericResponse();
            try
            {
                // When isAdmin (@p6) is true, client and group are ignored and an empty
                // userGroupId (@p5) lists every group; otherwise both clientId and groupId must
                // match. Status 0 means any status, and an empty fromDate or toDate falls back to
                // the row's own RequestDate, leaving that end open. So status 3 with only a
                // from-date keeps status-3 rows on or after that day, newest first. The LEFT JOIN
                // keeps rows that have no 'OB' status entry, with a null StatusDesc.
                DataTable dt = Db.Table(conString,
                    "SELECT t.*, m.sErrorDescription AS StatusDesc FROM transferin t" +
                    " LEFT JOIN MFOrderStatusMaster m ON m.sErrorCode = t.Status AND m.sType = 'OB'" +
                    " WHERE (CASE WHEN @p6 THEN @p5 = '' OR t.GroupId = @p5 ELSE t.ClientId = @p0 AND t.GroupId = @p1 END)" +
                    " AND (@p2 = 0 OR t.Status = @p2)" +
                    " AND t.RequestDate BETWEEN COALESCE(NULLIF(@p3, '')::date, t.RequestDate) AND COALESCE(NULLIF(@p4, '')::date, t.RequestDate)" +
                    " ORDER BY t.RequestDate DESC, t.FormNo DESC",
                    clientId, groupId, status, fromDate, toDate, userGroupId, isAdmin);
                response.ResponseDataset = new DataSet();
                response.ResponseDataset.Tables.Add(dt);
                // These are set only after the query succeeds; on failure ResponseDataset stays
                // null and Messages stays empty.
                response.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("MFManager", "GetTransferInList", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return response;
        }

        public static GenericResponse UpdateTransferInRequest(string conString, int action, DataTable request,
            DataTable cancelOrders, bool flag, string uniqueId)
        {
            GenericResponse response = new GenericResponse();
            try
            {
                if (action == (int)TransferInActions.ORDERCANCEL)
                {
                    // Each row runs its own UPDATE with no shared transaction, so an error partway
                    // leaves the earlier rows cancelled while the response reports failure. Each
                    // row must carry FormNo and TransNo.
                    foreach (DataRow row in cancelOrders.Rows)
                    {
                        Db.Table(conString, "UPDATE transferin SET Status = @p0, UpdatedBy = @p1, UpdatedDate = now()" +
                            " WHERE FormNo = @p2 AND TransNo = @p3", STATUS_CANCELLED, uniqueId, row["FormNo"], row["TransNo"]);
                    }
                }
                // An action other than ORDERCANCEL updates nothing but still reports success.
                response.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                ErrorLog.WriteLog("MFManager", "UpdateTransferInRequest", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                // Adds the code, not its text; MsgManager.GetMsgCodeValue turns a code into
                // display text when a messages row exists.
                response.Messages.Add(MSG_UPDATE_FAILED);
            }
            return response;
        }
    }
}
