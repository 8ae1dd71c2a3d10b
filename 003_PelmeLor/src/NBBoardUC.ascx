<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.NBBoardUC" %>
<%@ Register TagPrefix="ew" Namespace="EeekSoft.Web" Assembly="EeekSoft.Web.PopupWin" %>
<% if (ScrollBarStyle != null) { %><style type="text/css"><%= ScrollBarStyle %></style><% } %>
<div style="background-color:<%= PageBackColor %>">
<ew:PopupWin id="popupWin" runat="server" />
<div><%= PageHeaderContent %></div>
<asp:PlaceHolder id="ControlHolder" runat="server" />
<div><%= PageCopyRightContent %></div>
<table id="HTTblRightStamp" runat="server"><tr><td><asp:Literal id="LtrRightStamp" runat="server" /></td></tr></table>
<div><%= PageTailContent %></div>
</div>
