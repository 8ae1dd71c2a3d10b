<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.AppCfg.BoardSetEdit" %>
<table>
<tr><td>SMTP 서버</td><td><asp:TextBox id="txt_smtp_server" runat="server" Columns="40" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_design_save" runat="server" AlternateText="저장" /></td></tr>
</table>
