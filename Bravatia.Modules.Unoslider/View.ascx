<%@ Control Language="C#" AutoEventWireup="true" Inherits="Bravatia.Modules.Unoslider.View" %>
