<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.Unoslider.Edit" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<fieldset class="dnnForm">
    <div class="dnnFormItem">
        <dnn:Label ID="lblIsEnabled" runat="server" ResourceKey="lblIsEnabled" />
        <asp:CheckBox ID="cbIsEnabled" runat="server" Checked="true" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblfolders" runat="server" ResourceKey="lblfolders" />
        <asp:DropDownList ID="ctlfolders" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ctlfolders_SelectedIndexChanged" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblfiles" runat="server" ResourceKey="lblfiles" />
        <asp:DropDownList ID="ctlfiles" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ctlfiles_SelectedIndexChanged" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblImage" runat="server" ResourceKey="lblImage" />
        <asp:FileUpload ID="ctlImage" runat="server" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblPreview" runat="server" ResourceKey="lblPreview" />
        <asp:Image ID="filepreview" runat="server" Visible="false" Width="320" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblCaption" runat="server" ResourceKey="lblCaption" />
        <asp:TextBox ID="txtCaption" runat="server" TextMode="MultiLine" Rows="3" Columns="60" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblSortOrder" runat="server" ResourceKey="lblSortOrder" />
        <asp:TextBox ID="txtSortOrder" runat="server" Text="0" />
        <asp:RequiredFieldValidator ID="valSortOrder" runat="server" ControlToValidate="txtSortOrder" Display="Dynamic" ErrorMessage="A sort order is required." />
        <asp:RegularExpressionValidator ID="valSortOrderNumber" runat="server" ControlToValidate="txtSortOrder" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="The sort order must be a number." />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblStartDate" runat="server" ResourceKey="lblStartDate" />
        <asp:TextBox ID="diStartDate" runat="server" />
        <asp:HyperLink ID="hyp_StartDate" runat="server"><asp:Image ID="img_StartDate" runat="server" ImageUrl="~/images/calendar.png" AlternateText="Calendar" /></asp:HyperLink>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblEndDate" runat="server" ResourceKey="lblEndDate" />
        <asp:TextBox ID="diEndDate" runat="server" />
        <asp:HyperLink ID="hyp_EndDate" runat="server"><asp:Image ID="img_EndDate" runat="server" ImageUrl="~/images/calendar.png" AlternateText="Calendar" /></asp:HyperLink>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblURL" runat="server" ResourceKey="lblURL" />
        <asp:TextBox ID="ctlURL" runat="server" Columns="60" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblUrlNewWindow" runat="server" ResourceKey="lblUrlNewWindow" />
        <asp:CheckBox ID="UrlNewWindow" runat="server" />
    </div>
</fieldset>
<p>
    <asp:LinkButton ID="btnSubmit" runat="server" Text="Save" CssClass="dnnPrimaryAction" OnClick="btnSubmit_Click" />
    <asp:LinkButton ID="btnCancel" runat="server" Text="Cancel" CssClass="dnnSecondaryAction" CausesValidation="false" OnClick="btnCancel_Click" />
</p>
