<%@ Page Language="C#" Inherits="DotNetNuke.Framework.DefaultPage" ValidateRequest="false" %>
<%-- Stand-in for DNN's Default.aspx: the page that shows a page's modules (see DotNetNuke.Framework.DefaultPage). --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
    <script src="/node_modules/jquery/dist/jquery.min.js"></script>
</head>
<body>
    <form id="Form" runat="server" enctype="multipart/form-data">
        <asp:PlaceHolder ID="ContentPane" runat="server" />
    </form>
</body>
</html>
