<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.BoardPage.BoardSet" %>
<%@ Register TagPrefix="uc" TagName="BoardPage_MC" Src="BoardPage_MC.ascx" %>
<uc:BoardPage_MC id="BoardPage_MC1" runat="server" />
<script type="text/javascript">
function OkMove() { return confirm("게시판을 선택한 그룹으로 이동하시겠습니까?"); }
function BoardRemoveWinOpen(sBoardNo) { window.open("../MngPages/CommonPage/BoardRemove.aspx?bno=" + sBoardNo, "BoardRemove", "width=400,height=200"); }
function EndDataRemoveWinOpen(sBoardNo) { window.open("../MngPages/CommonPage/EndDataRemove.aspx?bno=" + sBoardNo, "EndDataRemove", "width=400,height=200"); }
</script>
<table>
<tr><td>게시판 번호</td><td><%= Server.HtmlEncode(gBoardNo) %></td></tr>
<tr><td>게시판 이름</td><td><asp:TextBox id="otxt_board_name" runat="server" MaxLength="50" /></td></tr>
<tr><td>그룹 설정</td><td><asp:CheckBox id="xchk_grouplevel_use" runat="server" Text="그룹의 게시판 기본 설정 사용" /></td></tr>
<tr><td colspan="2"><asp:ImageButton id="imgbtn_basicset_save" runat="server" AlternateText="저장" /></td></tr>
</table>
<br>
<table>
<tr><td>다른 그룹으로 이동</td><td><asp:DropDownList id="ddlGroupList" runat="server" /> <asp:ImageButton id="imgBtnBoardTrans" runat="server" AlternateText="그룹 이동" /></td></tr>
</table>
<br>
<a href="javascript:EndDataRemoveWinOpen('<%= Server.UrlEncode(gBoardNo) %>');">만료된 글 삭제</a> |
<a href="javascript:BoardRemoveWinOpen('<%= Server.UrlEncode(gBoardNo) %>');">게시판 삭제</a>
