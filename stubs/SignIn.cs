// Stand-in for the sign-in service: SignIn.axd?UserId=B001 signs that user of the users table in
// and redirects to the Transfer-In Book; an unknown id is refused and signs nobody in.
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using FT.GenericBL;
using FT.UserBL;

public class SignIn : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        DataTable dt = Db.Table(Db.ConString, "SELECT * FROM users WHERE UserId = @p0", context.Request["UserId"] ?? "");
        if (dt.Rows.Count == 0)
        {
            context.Response.StatusCode = 403;
            context.Response.Write("Unknown user");
            return;
        }
        DataRow row = dt.Rows[0];
        AdminUser user = new AdminUser();
        user.UserId = (string)row["UserId"];
        user.GroupId = (string)row["GroupId"];
        user.Category = (int)row["Category"];
        user.UserUniqueId = (string)row["UserUniqueId"];
        user.IsInactive = (bool)row["IsInactive"];
        user.UserInfo.MFConString = Db.ConString;
        context.Session[SessionManager.LOGGEDIN_USER] = user;
        context.Response.Redirect("MF/frmTransferInBook.aspx", false);
    }
}
