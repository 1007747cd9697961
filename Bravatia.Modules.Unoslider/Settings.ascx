<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.Unoslider.Settings" %>
<%@ Register TagPrefix="dnn" TagName="Label" Src="~/controls/LabelControl.ascx" %>
<fieldset class="dnnForm">
    <div class="dnnFormItem">
        <dnn:Label ID="lblWidth" runat="server" ResourceKey="lblWidth" />
        <asp:TextBox ID="txtWidth" runat="server" Text="1200" />
        <asp:RequiredFieldValidator ID="valWidth" runat="server" ControlToValidate="txtWidth" Display="Dynamic" ErrorMessage="Required." />
        <asp:RegularExpressionValidator ID="valWidthNumber" runat="server" ControlToValidate="txtWidth" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="A number is required." />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblHeight" runat="server" ResourceKey="lblHeight" />
        <asp:TextBox ID="txtHeight" runat="server" Text="450" />
        <asp:RequiredFieldValidator ID="valHeight" runat="server" ControlToValidate="txtHeight" Display="Dynamic" ErrorMessage="Required." />
        <asp:RegularExpressionValidator ID="valHeightNumber" runat="server" ControlToValidate="txtHeight" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="A number is required." />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblSlideShowSpeed" runat="server" ResourceKey="lblSlideShowSpeed" />
        <asp:TextBox ID="txtSlideShowSpeed" runat="server" Text="4" />
        <asp:RequiredFieldValidator ID="valSlideShowSpeed" runat="server" ControlToValidate="txtSlideShowSpeed" Display="Dynamic" ErrorMessage="Required." />
        <asp:RegularExpressionValidator ID="valSlideShowSpeedNumber" runat="server" ControlToValidate="txtSlideShowSpeed" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="A number is required." />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblTheme" runat="server" ResourceKey="lblTheme" />
        <asp:DropDownList ID="ddlTheme" runat="server" />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblScale" runat="server" ResourceKey="lblScale" />
        <asp:DropDownList ID="ddlScale" runat="server">
            <asp:ListItem Value="true" Text="true" />
            <asp:ListItem Value="false" Text="false" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblTooltip" runat="server" ResourceKey="lblTooltip" />
        <asp:DropDownList ID="ddlTooltip" runat="server">
            <asp:ListItem Value="true" Text="true" />
            <asp:ListItem Value="false" Text="false" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblShowNavigation" runat="server" ResourceKey="lblShowNavigation" />
        <asp:DropDownList ID="ddlShowNavigation" runat="server">
            <asp:ListItem Value="true" Text="true" />
            <asp:ListItem Value="false" Text="false" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblNavigationAutoHide" runat="server" ResourceKey="lblNavigationAutoHide" />
        <asp:DropDownList ID="ddlNavigationAutoHide" runat="server">
            <asp:ListItem Value="true" Text="true" />
            <asp:ListItem Value="false" Text="false" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblAutostart" runat="server" ResourceKey="lblAutostart" />
        <asp:DropDownList ID="ddlAutostart" runat="server">
            <asp:ListItem Value="true" Text="true" />
            <asp:ListItem Value="false" Text="false" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblTransition" runat="server" ResourceKey="lblTransition" />
        <asp:DropDownList ID="ddlTransition" runat="server">
            <asp:ListItem Value="fade" Text="fade" />
            <asp:ListItem Value="flash" Text="flash" />
            <asp:ListItem Value="slide-horizontal" Text="slide-horizontal" />
            <asp:ListItem Value="slide-vertical" Text="slide-vertical" />
            <asp:ListItem Value="zoom-in" Text="zoom-in" />
            <asp:ListItem Value="zoom-out" Text="zoom-out" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblPatterns" runat="server" ResourceKey="lblPatterns" />
        <asp:DropDownList ID="ddlPatterns" runat="server">
            <asp:ListItem Value="random" Text="random" />
            <asp:ListItem Value="ichess" Text="ichess" />
            <asp:ListItem Value="horizontal-left" Text="horizontal-left" />
            <asp:ListItem Value="horizontal-right" Text="horizontal-right" />
            <asp:ListItem Value="vertical-top" Text="vertical-top" />
            <asp:ListItem Value="vertical-bottom" Text="vertical-bottom" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblVerticalBlocks" runat="server" ResourceKey="lblVerticalBlocks" />
        <asp:DropDownList ID="ddlVerticalBlocks" runat="server">
            <asp:ListItem Value="1" Text="1" />
            <asp:ListItem Value="2" Text="2" />
            <asp:ListItem Value="3" Text="3" />
            <asp:ListItem Value="4" Text="4" />
            <asp:ListItem Value="5" Text="5" />
            <asp:ListItem Value="6" Text="6" />
            <asp:ListItem Value="7" Text="7" />
            <asp:ListItem Value="8" Text="8" />
            <asp:ListItem Value="9" Text="9" Selected="true" />
            <asp:ListItem Value="10" Text="10" />
            <asp:ListItem Value="11" Text="11" />
            <asp:ListItem Value="12" Text="12" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblHorizontalBlocks" runat="server" ResourceKey="lblHorizontalBlocks" />
        <asp:DropDownList ID="ddlHorizontalBlocks" runat="server">
            <asp:ListItem Value="1" Text="1" />
            <asp:ListItem Value="2" Text="2" />
            <asp:ListItem Value="3" Text="3" Selected="true" />
            <asp:ListItem Value="4" Text="4" />
            <asp:ListItem Value="5" Text="5" />
            <asp:ListItem Value="6" Text="6" />
            <asp:ListItem Value="7" Text="7" />
            <asp:ListItem Value="8" Text="8" />
            <asp:ListItem Value="9" Text="9" />
            <asp:ListItem Value="10" Text="10" />
            <asp:ListItem Value="11" Text="11" />
            <asp:ListItem Value="12" Text="12" />
        </asp:DropDownList>
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblAnimationSpeed" runat="server" ResourceKey="lblAnimationSpeed" />
        <asp:TextBox ID="txtAnimationSpeed" runat="server" Text="500" />
        <asp:RequiredFieldValidator ID="valAnimationSpeed" runat="server" ControlToValidate="txtAnimationSpeed" Display="Dynamic" ErrorMessage="Required." />
        <asp:RegularExpressionValidator ID="valAnimationSpeedNumber" runat="server" ControlToValidate="txtAnimationSpeed" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="A number is required." />
    </div>
    <div class="dnnFormItem">
        <dnn:Label ID="lblAnimationDelay" runat="server" ResourceKey="lblAnimationDelay" />
        <asp:TextBox ID="txtAnimationDelay" runat="server" Text="50" />
        <asp:RequiredFieldValidator ID="valAnimationDelay" runat="server" ControlToValidate="txtAnimationDelay" Display="Dynamic" ErrorMessage="Required." />
        <asp:RegularExpressionValidator ID="valAnimationDelayNumber" runat="server" ControlToValidate="txtAnimationDelay" Display="Dynamic" ValidationExpression="^\d+$" ErrorMessage="A number is required." />
    </div>
</fieldset>
