/*
 * Gives pages the configured image folder and the signed-in user's inactive flag, checks ACL
 * rights against the acl table, and provides a date box that can fill itself with today's date.
 * The page property and the ACL check both read the user through SessionManager, so a user must
 * already be in the session.
 */
using System;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;

namespace FT
{
    public class BasePage : Page
    {
        protected string IMAGESFolder
        {
            get { return ConfigurationManager.AppSettings["IMAGESFolder"]; }
        }

        protected bool IsInactiveUser
        {
            get { return SessionManager.GetLoggedinUser.IsInactive; }
        }
    }

    public static class ACLManager
    {
        public static bool IsACLAllowed(int aclId)
        {
            // True when at least one acl row links the session user's unique id to aclId. With no
            // user in session, reading UserUniqueId throws before any query runs.
            return Db.Table(Db.ConString, "SELECT 1 FROM acl WHERE useruniqueid = @p0 AND aclid = @p1",
                SessionManager.GetLoggedinUser.UserUniqueId, aclId).Rows.Count > 0;
        }
    }

    /// <summary>A text box for dd/MM/yyyy dates; TodayDate "Y" puts today's date in it.</summary>
    public class DateTextBox : TextBox
    {
        private string todayDate;

        public string TodayDate
        {
            get { return todayDate; }
            set
            {
                todayDate = value;
                // Only the exact, case-sensitive "Y" fills the box, overwriting any text already
                // there. Any other value is stored but leaves Text alone.
                if (value == "Y")
                {
                    Text = DateTime.Today.ToString("dd/MM/yyyy");
                }
            }
        }
    }
}
