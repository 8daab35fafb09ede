<%@ Page Language="C#" AutoEventWireup="true" Inherits="MF_frmTransferInBook" EnableEventValidation="false" %>
<%@ Register TagPrefix="uc" TagName="ClientIdSearch" Src="~/UserControls/ClientIdSearch.ascx" %>
<%@ Register TagPrefix="ft" Namespace="FT" Assembly="Program" %>
<html>
<head runat="server">
    <title>Transfer-In Book</title>
    <script type="text/javascript">
        function RowBoxes() {
            var boxes = [], inputs = document.getElementById("grdTIBook").getElementsByTagName("input");
            for (var i = 0; i < inputs.length; i++)
                if (inputs[i].type == "checkbox" && inputs[i].id.indexOf("chkSelectAll") < 0 && !inputs[i].disabled) boxes.push(inputs[i]);
            return boxes;
        }
        function SelectCancelOrders(headerBox) {
            var boxes = RowBoxes();
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = headerBox.checked;
            return true;
        }
        function MarkCancelAll(rowBox) {
            var boxes = RowBoxes(), all = true;
            for (var i = 0; i < boxes.length; i++) all = all && boxes[i].checked;
            var header = document.getElementById("grdTIBook").getElementsByTagName("input")[0];
            if (header.id.indexOf("chkSelectAll") >= 0) header.checked = all;
            return true;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <div id="divFilter" runat="server">
        <div id="divClientId" runat="server" visible="false">
            <uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" />
        </div>
        Status <asp:DropDownList ID="ddlOrderStatus" runat="server" />
        From <ft:DateTextBox ID="txtFromDate" runat="server" TodayDate="Y" />
        To <ft:DateTextBox ID="txtToDate" runat="server" TodayDate="Y" />
        <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
    </div>
    <asp:Label ID="lblMessage" runat="server" />
    <div id="divExcel" runat="server">
        <asp:ImageButton ID="imgExcel" runat="server" AlternateText="Excel" OnClick="imgExcel_Click" />
    </div>
    <asp:GridView ID="grdTIBook" runat="server" AutoGenerateColumns="false" AllowPaging="true" DataKeyNames="FormNo,TransNo"
        OnPageIndexChanging="grdTIBook_PageIndexChanging" OnRowDataBound="grdTIBook_RowDataBound" OnRowCommand="grdTIBook_RowCommand"
        OnRowEditing="grdTIBook_RowEditing" OnRowCancelingEdit="grdTIBook_RowCancelingEdit">
        <Columns>
            <asp:TemplateField>
                <HeaderTemplate><asp:CheckBox ID="chkSelectAll" runat="server" /></HeaderTemplate>
                <ItemTemplate><asp:CheckBox ID="chk" runat="server" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="ClientId" DataField="ClientId" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="GroupId" DataField="GroupId" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="FormNo" DataField="FormNo" ItemStyle-CssClass="txtLf" />
            <asp:TemplateField HeaderText="View">
                <ItemTemplate><asp:LinkButton ID="lnkView" runat="server" CommandName="View" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField HeaderText="TransNo" DataField="TransNo" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="FundName" DataField="FundName" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="Units" DataField="Units" ItemStyle-CssClass="txtRt" />
            <asp:BoundField HeaderText="RequestDate" DataField="RequestDate" DataFormatString="{0:dd/MM/yyyy}" ItemStyle-CssClass="txtCt" />
            <asp:BoundField HeaderText="Status" DataField="Status" ItemStyle-CssClass="txtCt" />
            <asp:BoundField HeaderText="StatusDesc" DataField="StatusDesc" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="TransferFrom" DataField="TransferFrom" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="AccountNo" DataField="AccountNo" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="Remarks" DataField="Remarks" ItemStyle-CssClass="txtLf" />
            <asp:BoundField HeaderText="UpdatedDate" DataField="UpdatedDate" DataFormatString="{0:dd/MM/yyyy}" ItemStyle-CssClass="txtCt" />
            <asp:BoundField HeaderText="AMCCode" DataField="AMCCode" ItemStyle-CssClass="txtCt" Visible="false" />
            <asp:BoundField HeaderText="ExistingUnits" DataField="ExistingUnits" ItemStyle-CssClass="txtRt" Visible="false" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="btnCancelOrders" runat="server" Text="Cancel Orders" Visible="false" OnClick="btnCancelOrders_Click" />
    <asp:Button ID="btnBack" runat="server" Visible="false" OnClick="btnBack_Click" />
</form>
</body>
</html>
