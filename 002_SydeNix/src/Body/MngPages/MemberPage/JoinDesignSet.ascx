<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.JoinDesignSet" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<asp:LinkButton id="lnk_basic_set" runat="server" Text="기본 설정" Visible="false" />
<asp:LinkButton id="lnk_display_set" runat="server" Text="표시 설정" Visible="false" />
<asp:LinkButton id="lnk_design_set" runat="server" Text="디자인 설정" Visible="false" />
<asp:LinkButton id="lnk_level_set" runat="server" Text="레벨 설정" Visible="false" />
<asp:LinkButton id="lnk_category_mng" runat="server" Text="분류 관리" Visible="false" />
<table>
<tr><td colspan="2"><b>회원 가입 화면 디자인</b></td></tr>
<tr><td>스킨</td><td><asp:DropDownList id="ddl_joinskin_path" runat="server" /></td></tr>
<tr><td valign="top">제목</td><td><asp:DropDownList id="ddl_jointitle_view" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_title_view" runat="server" /><br>
	<asp:TextBox id="txt_jointitle_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td>배경색</td><td><asp:TextBox id="txt_joinbg_color" runat="server" Columns="10" /> (예: #FFFFFF)</td></tr>
<tr><td>배경 이미지</td><td><asp:TextBox id="txt_joinbg_img" runat="server" Columns="40" /> (UserImages 폴더 안의 파일 이름)</td></tr>
<tr><td>스크롤바 스타일</td><td><asp:TextBox id="txt_joinsbar_style" runat="server" Columns="60" /></td></tr>
<tr><td valign="top">머리말</td><td><asp:DropDownList id="ddl_joinheader_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_header_type" runat="server" /><br>
	<asp:TextBox id="txt_joinheader_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td valign="top">저작권 표시</td><td><asp:DropDownList id="ddl_joincopyright_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_copyright_type" runat="server" /><br>
	<asp:TextBox id="txt_joincopyright_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td valign="top">꼬리말</td><td><asp:DropDownList id="ddl_jointail_type" runat="server" AutoPostBack="true"><asp:ListItem Value="0">사용 안함</asp:ListItem><asp:ListItem Value="1">텍스트</asp:ListItem><asp:ListItem Value="2">HTML</asp:ListItem><asp:ListItem Value="3">파일</asp:ListItem></asp:DropDownList>
	<asp:Literal id="xltr_tail_type" runat="server" /><br>
	<asp:TextBox id="txt_jointail_cont" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></td></tr>
<tr><td colspan="2">
	<asp:ImageButton id="imbbtn_design_preview" runat="server" AlternateText="미리 보기" />
	<asp:ImageButton id="imgbtn_design_save" runat="server" AlternateText="저장" />
</td></tr>
</table>
