<%@ Control Language="C#" Inherits="FT.ClientIdSearch" %>
Client Id <asp:TextBox ID="txtClientId" runat="server" />
Group Id <asp:DropDownList ID="ddlGroupId" runat="server" />
