<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.LoginDesignSet" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<table>
<tr><td colspan="2"><b>로그인 화면 디자인</b></td></tr>
<tr><td>스킨</td><td><asp:DropDownList id="ddl_loginskin_path" runat="server" /></td></tr>
<tr><td valign="top">제목</td><td><asp:DropDownList id="ddl_logintitle_view" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_title_view" runat="server" /><br>
	<asp:TextBox id="txt_logintitle_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td>배경색</td><td><asp:TextBox id="txt_loginbg_color" runat="server" Columns="10" /> (예: #FFFFFF)</td></tr>
<tr><td>배경 이미지</td><td><asp:TextBox id="txt_loginbg_img" runat="server" Columns="40" /> (UserImages 폴더 안의 파일 이름)</td></tr>
<tr><td>스크롤바 스타일</td><td><asp:TextBox id="txt_loginsbar_style" runat="server" Columns="60" /></td></tr>
<tr><td valign="top">머리말</td><td><asp:DropDownList id="ddl_loginheader_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_header_type" runat="server" /><br>
	<asp:TextBox id="txt_loginheader_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td valign="top">저작권 표시</td><td><asp:DropDownList id="ddl_logincopyright_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_copyright_type" runat="server" /><br>
	<asp:TextBox id="txt_logincopyright_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td valign="top">꼬리말</td><td><asp:DropDownList id="ddl_logintail_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_tail_type" runat="server" /><br>
	<asp:TextBox id="txt_logintail_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td colspan="2">
	<asp:ImageButton id="imbbtn_design_preview" runat="server" AlternateText="미리 보기" />
	<asp:ImageButton id="imgbtn_design_save" runat="server" AlternateText="저장" />
</td></tr>
</table>
