<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.Unoslider.Manage" %>
<asp:Repeater ID="grdItems" runat="server" OnItemCommand="grdItems_ItemCommand">
    <HeaderTemplate>
        <table class="dnnGrid">
            <tr><th>Image</th><th>Caption</th><th>Start Date</th><th>End Date</th><th></th></tr>
    </HeaderTemplate>
    <ItemTemplate>
            <tr>
                <td><img src="<%# FormatImageURL((string)Eval("Image")) %>" alt="" width="160" height="120" /></td>
                <td><%# FormatCaption((string)Eval("Caption")) %></td>
                <td><%# FormatDate((DateTime)Eval("StartDate")) %></td>
                <td><%# FormatDate((DateTime)Eval("EndDate")) %></td>
                <td>
                    <asp:LinkButton ID="cmdEdit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ItemId") %>' Text="Edit" />
                    <asp:LinkButton ID="cmdDelete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ItemId") %>' Text="Delete" OnClientClick="return confirm('Delete this slide?');" />
                </td>
            </tr>
    </ItemTemplate>
    <FooterTemplate>
        </table>
    </FooterTemplate>
</asp:Repeater>
<p>
    <asp:HyperLink ID="addItemButton" runat="server" Text="Add" CssClass="dnnPrimaryAction" />
    <asp:HyperLink ID="CancelButton" runat="server" Text="Cancel" CssClass="dnnSecondaryAction" />
</p>
