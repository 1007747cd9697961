<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.LastModified.View" %>
<asp:ImageButton ID="cmdUpdate" runat="server" Visible="false" ImageUrl="~/images/refresh.png" AlternateText="Update" ToolTip="Update" OnClick="CmdUpdate_Click" />
