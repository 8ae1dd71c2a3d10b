<%@ Control Language="C#" AutoEventWireup="false" Inherits="PelmeLor.MyInfo" %>
<div><%= BoardTitleContent %></div>
<asp:Repeater id="rpt_myinfo" runat="server">
<ItemTemplate>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>아이디</td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "mem_id").ToString()) %></td></tr>
<tr><td>이름</td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "mem_name").ToString()) %></td></tr>
<tr><td>닉네임</td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "nick_name").ToString()) %></td></tr>
<tr><td>이메일</td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "mem_email").ToString()) %></td></tr>
<tr><td>홈페이지</td><td><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "homepage").ToString()) %></td></tr>
<tr><td>가입일</td><td><%# DataBinder.Eval(Container.DataItem, "join_time") %></td></tr>
<tr><td>포인트</td><td><%# DataBinder.Eval(Container.DataItem, "point_num") %></td></tr>
</table>
</ItemTemplate>
</asp:Repeater>
<div><a href="javascript:history.back();">돌아가기</a></div>
