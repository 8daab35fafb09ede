/*
 * Exposes the typed client id and the chosen group, fills the group list from distinct
 * users.GroupId values with a blank first entry, and checks a client id against the users table. A
 * successful check also selects the client's own group in the list.
 */
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT.GenericBL;

namespace FT
{
    /// <summary>The admin's client search: a client id box and a group list.</summary>
    public class ClientIdSearch : UserControl
    {
        protected TextBox txtClientId;
        protected DropDownList ddlGroupId;

        public string ClientId
        {
            get { return txtClientId.Text; }
        }

        public string GroupId
        {
            get { return ddlGroupId.SelectedValue; }
        }

        public string TextFocus
        {
            set
            {
                if (value == "Y")
                {
                    txtClientId.Focus();
                }
            }
        }

        public void BindGroupId()
        {
            ddlGroupId.DataSource = Db.Table(Db.ConString, "SELECT DISTINCT GroupId FROM users ORDER BY GroupId");
            ddlGroupId.DataTextField = ddlGroupId.DataValueField = "GroupId";
            ddlGroupId.DataBind();
            ddlGroupId.Items.Insert(0, string.Empty);
        }

        public bool ValidateClientId(string clientId, string groupId)
        {
            // An empty groupId skips the group test. When several rows match, the first row
            // returned decides the selected group.
            DataTable dt = Db.Table(Db.ConString, "SELECT GroupId FROM users WHERE UserId = @p0 AND (@p1 = '' OR GroupId = @p1)",
                clientId, groupId);
            if (dt.Rows.Count == 0)
            {
                return false;
            }
            ddlGroupId.SelectedValue = dt.Rows[0][0].ToString();
            return true;
        }

        public void ClearFields()
        {
            txtClientId.Text = string.Empty;
            ddlGroupId.ClearSelection();
        }
    }
}
