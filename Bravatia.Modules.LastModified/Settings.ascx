<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.LastModified.Settings" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<fieldset class="dnnForm">
    <div class="dnnFormItem">
        <dnn:Label ID="lblScope" runat="server" ResourceKey="lblScope" />
        <asp:DropDownList ID="ddlScope" runat="server">
            <asp:ListItem Value="Portal" Text="Portal" />
            <asp:ListItem Value="Page" Text="Page" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblText" runat="server" ResourceKey="lblText" />
        <asp:TextBox ID="txtText" runat="server" Text="Last Modified On: {0}" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblDateTimeFormat" runat="server" ResourceKey="lblDateTimeFormat" />
        <asp:TextBox ID="txtDateTimeFormat" runat="server" Text="dddd dd MMMM hh:mm" />
    </div>
</fieldset>
