/*
 * Shows a filterable, paged list of mutual fund transfer-in orders. From it the user can open one
 * order, cancel selected orders, or download the grid as an Excel file. Every listing path goes
 * through GetTIBook, which takes the client and group from either the admin search control or the
 * logged-in user. It then fetches the list with the status and date filters and binds it to
 * grdTIBook. grdTIBook_RowDataBound hides cells and wires the view link and cancel checkboxes,
 * while paging, submit, cancel and export all rebind by calling GetTIBook again.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using FT;
using FT.GenericBL;
using FT.MutualFundBL;


public partial class MF_frmTransferInBook : FT.BasePage
{
    #region Private Constant

    /// <summary>
    /// Positions of grdTIBook columns used to hide, read or toggle cells. Each must equal the
    /// column's position in the grid, otherwise the wrong cell is hidden or read as the form number
    /// or status.
    /// </summary>
    private const int VAL_CANCEL_INDEX = 0;
    private const int VAL_CLIENT_ID_INDEX = 1;
    private const int VAL_GROUP_ID_INDEX = 2;
    private const int VAL_FORM_NO_INDEX = 3;
    private const int VAL_VIEW_INDEX = 4;
    private const int VAL_STATUS_INDEX = 9;
    private const int VAL_REMARKS_INDEX = 13;
    private const int VAL_AMCCODE_INDEX = 15;
    private const int VAL_EXISTINGUNITS_INDEX = 16;
    #endregion

    /// <summary>
    /// Filled with the logged-in user's category by GetTIBook and compared with the broker and
    /// merchant broker category values.
    /// </summary>
    protected string strCategoryId = string.Empty;

    #region Private Member Variables

    private FT.UserBL.AdminUser objUser;

    #endregion

    /// <summary>
    /// Setup runs on the first request only, and the book is loaded once with the default filters;
    /// postbacks leave binding to the event handlers. Exceptions are logged and swallowed, so the
    /// page still renders.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!IsPostBack)
            {
                imgExcel.ImageUrl = IMAGESFolder + "excel.gif";
                divExcel.Visible = false;
                if (GenericConfigManager.IsAdminUser)
                {
                    divClientId.Visible = true;                    
                    // Only admins get the client search control and the ACL check on the cancel
                    // button; other users always see their own orders.
                    ClientIdSearchUC.BindGroupId();
                    ClientIdSearchUC.TextFocus = "Y";
                    SetACLRestrictions();
                }
                else
                {
                    ddlOrderStatus.Focus();
                }
                // The status list must be filled before GetTIBook, which converts
                // ddlOrderStatus.SelectedValue to an integer.
                GetOrderStatusList();                
                // The page size is set before the first bind so the initial page uses it.
                grdTIBook.PageSize = MFConfigManager.MF_TRANSFER_IN_PAGESIZE;
                btnBack.Text = "Advance Search";
                GetTIBook();
                // Inactive users can view the book but cannot cancel.
                if (IsInactiveUser == true)
                {
                    btnCancelOrders.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //--------------------------------------------------------------------

    private void GetOrderStatusList()
    {
        // Builds the status filter from the cached order status master, narrowed by the fixed code
        // passed to MFManager.
        DataTable dtOrderStatus = MFManager.GetOrderStatusList(CacheManager.GetMFMasterFromCache((int)MFCache.MFOrderStatusMaster, "MFOrderStatusMaster"), "OB");
        if (dtOrderStatus != null)
        {
            if (dtOrderStatus.Rows.Count > 0)
            {
                ddlOrderStatus.DataSource = dtOrderStatus;
                ddlOrderStatus.DataTextField = "sErrorDescription";
                ddlOrderStatus.DataValueField = "sErrorCode";
                ddlOrderStatus.DataBind();
            }
        }
        // The "All" entry with value 0 is inserted at the top and selected even when no statuses
        // were returned, so GetTIBook always has a numeric status to convert.
        ListItem li = new ListItem();
        li.Value = (0).ToString();
        li.Text = "All";
        ddlOrderStatus.Items.Insert(0, li);
        ddlOrderStatus.SelectedIndex = 0;
    }

    //--------------------------------------------------------------------
    private void GetTIBook()
    {
        // The grid is hidden first, so any early return or failed response leaves no stale rows on
        // screen.
        lblMessage.Text = "";
        grdTIBook.Visible = false;
        string clientId = string.Empty;
        string groupId = string.Empty;
        string userGroupId = string.Empty;
        bool blnIsAdmin = false;

        // An admin who leaves the client id blank searches as themselves, with blnIsAdmin true.
        // Otherwise the entered client and group are validated, and an invalid pair stops here
        // with message WA287.
        if (GenericConfigManager.IsAdminUser)
        {
            if (ClientIdSearchUC.ClientId.Trim().Length == 0)
            {
                blnIsAdmin = true;
                clientId = SessionManager.GetLoggedinUser.UserId;
                groupId = SessionManager.GetLoggedinUser.GroupId;
            }
            else
            {
                clientId = ClientIdSearchUC.ClientId.Trim();
                groupId = ClientIdSearchUC.GroupId.Trim();
                // Call the client id validation
                if (!(ClientIdSearchUC.ValidateClientId(clientId, groupId)))
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue("WA287");
                    return;
                }
                // Get the group id

                groupId = ClientIdSearchUC.GroupId.Trim();
            }
            // For admins the user group always comes from the search control, even when the client
            // id was left blank.
            userGroupId = ClientIdSearchUC.GroupId.Trim();

        } 
        else
        {
            clientId = SessionManager.GetLoggedinUser.UserId;
            groupId = SessionManager.GetLoggedinUser.GroupId;
            userGroupId = groupId;
        }

        string mfConString = SessionManager.GetLoggedinUser.UserInfo.MFConString;

        // The text box dates are converted to the form the list call expects before filtering.
        string fromDate = MFCommonMethods.ConvertToNormalDate(txtFromDate.Text);
        string toDate = MFCommonMethods.ConvertToNormalDate(txtToDate.Text);

        GenericResponse genericResponse = MFManager.GetTransferInList(mfConString, clientId, groupId, Convert.ToInt32(ddlOrderStatus.SelectedValue), fromDate, toDate, userGroupId, blnIsAdmin, false);
        
        // A failed response leaves the grid hidden, and no message is set here.
        if (genericResponse.ResponseStatus)
        {            
            grdTIBook.Visible = true;
            grdTIBook.DataSource = genericResponse.ResponseDataset.Tables[0];
            grdTIBook.DataBind();

            strCategoryId = Convert.ToString(SessionManager.GetLoggedinUser.Category);
            // Export and cancel are offered only to broker or merchant broker users with at least
            // one row. In that case the filter panel is hidden and Back is shown to return to it;
            // otherwise export and cancel are hidden and the filter is left as it was.
            if ((genericResponse.ResponseDataset.Tables[0].Rows.Count > 0) && ((strCategoryId == ((int)CategoryDetails.BROKER).ToString()) || (strCategoryId == ((int)CategoryDetails.MARCHANT_BROKER).ToString())))
            {
                divExcel.Visible = true;
                btnCancelOrders.Visible = true;
                btnBack.Visible = true;
                btnBack.Focus();
                divFilter.Style.Add("display", "none");
            }
            else
            {
                divExcel.Visible = false;
                btnCancelOrders.Visible = false;
            }
        }
    }

    //--------------------------------------------------------------------

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            GetTIBook();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnSubmit_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //--------------------------------------------------------------------

    protected void grdTIBook_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // PageIndex must be set before rebinding so the freshly bound data is shown at the new
            // page.
            grdTIBook.PageIndex = e.NewPageIndex;
            GetTIBook();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_PageIndexChanging", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //--------------------------------------------------------------------

    protected void grdTIBook_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Cells are hidden with CSS instead of Visible, so they stay in the row and their text
            // (form number, status) can still be read below.
            if ((e.Row.RowType != DataControlRowType.Pager) && (e.Row.RowType != DataControlRowType.EmptyDataRow))
            {
                if (GenericConfigManager.IsAdminUser == false)
                {
                    e.Row.Cells[VAL_CLIENT_ID_INDEX].Style.Add("display", "none");
                    e.Row.Cells[VAL_GROUP_ID_INDEX].Style.Add("display", "none");
                }

                e.Row.Cells[VAL_FORM_NO_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_STATUS_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_AMCCODE_INDEX].Style.Add("display", "none");
                e.Row.Cells[VAL_EXISTINGUNITS_INDEX].Style.Add("display", "none");
            }
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // The header checkbox calls the page script that ticks every row checkbox.
                CheckBox chkHeader = (CheckBox)e.Row.Cells[VAL_CANCEL_INDEX].FindControl("chkSelectAll");
                chkHeader.Attributes.Add("onclick", "javascript:return SelectCancelOrders(this);");
                // Starts at 1 to skip the checkbox column; each remaining header text is replaced
                // by its culture-specific name.
                for (int index = 1; index < e.Row.Cells.Count; index++)
                {
                    e.Row.Cells[index].Text = ResourceManager.GetCultureSpecificNames(e.Row.Cells[index].Text);
                }
            }
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Attach the event handler for the Select Checkbox
                CheckBox chkSelect = (CheckBox)e.Row.Cells[VAL_CANCEL_INDEX].FindControl("chk");
                chkSelect.Attributes.Add("onclick", "javascript:return MarkCancelAll(this);");

                LinkButton lnkView = (LinkButton)e.Row.Cells[VAL_VIEW_INDEX].FindControl("lnkView");
                // The link shows the form number taken from the hidden cell. CommandArgument
                // carries the page-relative row index that grdTIBook_RowCommand uses to find the
                // data key.
                lnkView.Text = e.Row.Cells[VAL_FORM_NO_INDEX].Text;
                lnkView.CommandArgument = Convert.ToString(e.Row.RowIndex);
            
                // Cancelled rows cannot be opened.
                if (e.Row.Cells[VAL_STATUS_INDEX].Text == MFManager.STATUS_CANCELLED.ToString())
                {
                    lnkView.Enabled = false;
                }

                // Only rows whose status cell reads exactly "2" can be ticked for cancellation;
                // rows with any other status, and every row for an inactive user, get a disabled
                // checkbox.
                if (e.Row.Cells[VAL_STATUS_INDEX].Text != (2).ToString())
                {
                    chkSelect.Enabled = false;
                }                
                if (IsInactiveUser == true)
                {
                    chkSelect.Enabled = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //--------------------------------------------------------------------

    protected void grdTIBook_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            // The index is page-relative, which matches the position in DataKeys; the first data
            // key value is the form number.
            int index = Convert.ToInt32(e.CommandArgument);
            DataKey key = grdTIBook.DataKeys[index];
            string formNo = key.Values[0].ToString();

            if (e.CommandName == "View")
            {              
                // Passing false redirects without ending the response inside the try block.
                Response.Redirect("../MF/frmTransferInOrder.aspx?Mode=VTIB&FormNo=" + formNo, false);
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "grdTIBook_RowCommand", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    //--------------------------------------------------------------------
    protected void grdTIBook_RowEditing(object sender, GridViewEditEventArgs e)
    {
        // Cancels every edit request, so rows never enter edit mode.
        e.Cancel = true;
    }

    //--------------------------------------------------------------------

    protected void grdTIBook_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {}

    //--------------------------------------------------------------------

    protected void btnCancelOrders_Click(object sender, EventArgs e)
    {
        try
        {          
            // The unique id is passed only for admins; for other users it stays empty.
            string mfConString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
            string uniqueId = string.Empty;
            if (GenericConfigManager.IsAdminUser)
            {
                uniqueId = SessionManager.GetLoggedinUser.UserUniqueId;
            }
            int numRows = grdTIBook.Rows.Count;
            DataTable cancelOrders = new DataTable();
            cancelOrders.Columns.Add("FormNo", typeof(string));
            cancelOrders.Columns.Add("TransNo", typeof(string));            
            
            DataRow dr = null;
            // Collects the form and transaction numbers (the first two data key values) of each
            // ticked row on the current page only; ticked rows on other pages are not sent.
            for (int index = 0; index < numRows; index++)
            {
                CheckBox chk = (CheckBox)grdTIBook.Rows[index].Cells[VAL_CANCEL_INDEX].FindControl("chk");
                if (chk.Checked == true)
                {
                    DataKey key = grdTIBook.DataKeys[index];
                    dr = cancelOrders.NewRow();
                    dr["FormNo"] = key.Values[0].ToString().Trim();
                    dr["TransNo"] = key.Values[1].ToString().Trim();
                    cancelOrders.Rows.Add(dr);
                }
            }
            if (numRows > 0)
            {
                // Cancel orders
                GenericResponse genericResponse = MFManager.UpdateTransferInRequest(mfConString, (int)TransferInActions.ORDERCANCEL, null, cancelOrders, false, uniqueId);

                if (genericResponse.ResponseStatus == true)
                {
                    GetTIBook();
                }
                else
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue(genericResponse.Messages[0].ToString());
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnCancelOrders_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    protected void btnBack_Click(object sender, EventArgs e)
    {
        try
        {
            // Back returns to the filter view by hiding the results and the cancel button and
            // showing the filter panel again.
            btnBack.Visible = false;
            btnCancelOrders.Visible = false;
            grdTIBook.Visible = false;
            divFilter.Style.Add("display", "block");
            if (GenericConfigManager.IsAdminUser)
            {
                ClientIdSearchUC.TextFocus = "Y";
            }
            else
            {
                ddlOrderStatus.Focus();
            }
        }

        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmTransferInBook.aspx", "btnBack_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }

    }

    //--------------------------------------------------------------------

    protected void btnClear_Click(object sender, EventArgs e)
    {
        // Resets the filters to their defaults: status "All", empty client search, and the date
        // boxes set through their TodayDate flag.
        grdTIBook.Visible = false;
        lblMessage.Text = String.Empty;
        ddlOrderStatus.SelectedIndex = 0;
        ClientIdSearchUC.ClearFields();
        txtFromDate.TodayDate = "Y";
        txtToDate.TodayDate = "Y";
    }

    //--------------------------------------------------------------------

    #region ACL Restrictions
    //---------------------------------
    // Function Name : SetACLRestrictions
    // Description : This function disables the controls based on the ACL settings from Database.
    //---------------------------------   
    private void SetACLRestrictions()
    {
        // Cancel Orders
        btnCancelOrders.Enabled = FT.ACLManager.IsACLAllowed((int)SingaporeMutualFunds.SGFT_MF_TRANSFERIN_CANCEL);
    }
    #endregion


    /// <summary>
    /// Left empty so grdTIBook.RenderControl in imgExcel_Click can render the grid by itself. The
    /// base implementation throws for controls that are not inside a server form.
    /// </summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
        /* Confirms that an HtmlForm control is rendered for the specified ASP.NET
           server control at run time. */
    }

    protected void imgExcel_Click(object sender, ImageClickEventArgs e)
    {
        try
        {
            using (System.IO.StringWriter sw = new System.IO.StringWriter())
            {
                try
                {
                    // Paging is turned off and the list reloaded so the file holds every row, not
                    // just the current page.
                    grdTIBook.AllowPaging = false;
                    GetTIBook();

                    // For the file, the checkbox, view link, status and remarks columns are
                    // dropped, while client id, form number, AMC code and existing units are
                    // shown.
                    grdTIBook.Columns[VAL_CANCEL_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_VIEW_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_CLIENT_ID_INDEX].Visible = true;
                    grdTIBook.Columns[VAL_FORM_NO_INDEX].Visible = true;                    
                    grdTIBook.Columns[VAL_AMCCODE_INDEX].Visible = true;
                    grdTIBook.Columns[VAL_EXISTINGUNITS_INDEX].Visible = true;
                    grdTIBook.Columns[VAL_STATUS_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_REMARKS_INDEX].Visible = false;

                    string fileName = "MFTransferInBook_" + System.DateTime.Now.ToString("ddMMMyyyy") + ".xls";
                    // The mso-number-format style makes Excel treat the cells as text, so values
                    // such as form numbers keep leading zeros.
                    string style = @"<style> .txtLf { mso-number-format:\@; } .txtRt { mso-number-format:\@; } .txtCt { mso-number-format:\@; } </style>";
                    Response.ClearContent();
                    Response.AddHeader("content-disposition", "attachment; filename=" + fileName);
                    Response.ContentType = "application/excel";
                    System.Web.UI.HtmlTextWriter htw = new System.Web.UI.HtmlTextWriter(sw);
                    grdTIBook.RenderControl(htw);
                    Response.Write(style);
                    Response.Write(sw.ToString());
                    grdTIBook.AllowPaging = true;
                    // Response.End stops the request once the file is written. The finally block
                    // still runs, restoring paging and hiding the two columns shown only for the
                    // export.
                    Response.End();
                    htw.Close();
                    htw.Dispose();
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteLog("frmTransferInBook.aspx", "imgExcel_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
                }
                finally
                {
                    grdTIBook.AllowPaging = true;
                    sw.Close();
                    sw.Dispose();
                    grdTIBook.Columns[VAL_AMCCODE_INDEX].Visible = false;
                    grdTIBook.Columns[VAL_EXISTINGUNITS_INDEX].Visible = false;
                }
            }

        }
        catch (Exception ex)
        {
            // The outer handler logs the exception as a string, without the stack trace setting
            // used elsewhere.
            ErrorLog.WriteLog("frmTransferInBook.aspx", "imgExcel_Click", ex.ToString());
        }
    }



}
