<%@ Page Language="C#" AutoEventWireup="false" Inherits="PelmeLor.Common.BoardListMng" %>
<html>
<head>
<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
<title>게시물 관리</title>
</head>
<body>
<form id="BoardListMng" method="post" runat="server">
<h3>선택한 게시물 관리</h3>
<p>
<asp:CheckBox id="ChkAlert" runat="server" Text="글쓴이에게 메일로 알림" />
<asp:CheckBox id="WNChkAlertUse" runat="server" Visible="false" />
</p>
<p>
승인: <asp:Button id="WNBtnAgreeYes" runat="server" Text="승인" />
<asp:Button id="WNBtnAgreeNo" runat="server" Text="미승인" />
</p>
<p>
삭제: <asp:Button id="WNBtnDelete" runat="server" Text="삭제" OnClientClick="return confirm('선택한 게시물을 삭제하시겠습니까?');" />
</p>
<p>
대상 게시판:
<asp:DropDownList id="WNDdlGroupList" runat="server" AutoPostBack="true" />
<asp:DropDownList id="WNDdlBoardList" runat="server" />
<asp:Button id="WNRdoMCStart" runat="server" Text="복사" />
<asp:Button id="WNRdoMMStart" runat="server" Text="이동" OnClientClick="return confirm('선택한 게시물을 이동하시겠습니까?');" />
</p>
<input type="button" value="닫기" onclick="self.close();">
</form>
</body>
</html>
