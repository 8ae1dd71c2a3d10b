<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.OutMemInput" %>
<%@ Register TagPrefix="uc" TagName="MemberPage_MC" Src="MemberPage_MC.ascx" %>
<uc:MemberPage_MC id="MemberPage_MC1" runat="server" />
<p>연동 설정 (외부회원 연동 설정에서 바꿀 수 있습니다)</p>
<table id="tbl_match_item" runat="server" border="1">
<tr><th>회원 항목</th><th>대상 테이블</th><th>대상 필드</th><th>구분자(회원)</th><th>구분자(대상)</th></tr>
</table>
<p><asp:Button id="btn_run_trans" runat="server" Text="외부 회원 가져오기" OnClientClick="return confirm('외부 테이블의 회원을 가져오시겠습니까?');" /></p>
<table>
<tr><td>성공</td><td><asp:Literal id="ltr_success_cnt" runat="server" Text="0" /> 건</td></tr>
<tr><td>실패</td><td><asp:Literal id="ltr_fail_cnt" runat="server" Text="0" /> 건</td></tr>
<tr><td>실패 내용</td><td><asp:Literal id="ltr_fail_info" runat="server" /></td></tr>
</table>
