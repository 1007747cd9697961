<%@ Control Language="C#" Inherits="DotNetNuke.UI.UserControls.LabelControl" %>
<%-- Stand-in for DNN's dnn:Label: the text of its ResourceKey from the module's resource file. --%>
