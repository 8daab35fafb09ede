public partial class MF_frmTransferInBook
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divFilter, divClientId, divExcel;
    protected global::FT.ClientIdSearch ClientIdSearchUC;
    protected global::System.Web.UI.WebControls.DropDownList ddlOrderStatus;
    protected global::FT.DateTextBox txtFromDate, txtToDate;
    protected global::System.Web.UI.WebControls.Button btnCancelOrders, btnBack;
    protected global::System.Web.UI.WebControls.ImageButton imgExcel;
    protected global::System.Web.UI.WebControls.Label lblMessage;
    protected global::System.Web.UI.WebControls.GridView grdTIBook;
}
