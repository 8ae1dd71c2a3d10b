<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.NBUtilAdmin.FileArrange" %>
<table>
<tr><td>업로드 폴더</td><td><asp:Literal id="ltr_fileup_root_path" runat="server" /></td></tr>
<tr><td>사용 용량</td><td><asp:Literal id="ltr_total_size" runat="server" /></td></tr>
</table>
<p>DB에만 있고 파일이 없는 기록과, 폴더에만 있고 기록이 없는 파일을 지웁니다.</p>
<asp:ImageButton id="imgbtn_arrange_start" runat="server" AlternateText="정리 시작" OnClientClick="return confirm('첨부 파일을 정리하시겠습니까?');" />
<asp:PlaceHolder id="PlaceHolder1" runat="server" />
<table>
<tr><td>지운 DB 기록</td><td><asp:Literal id="ltr_dbclear_result" runat="server" /></td></tr>
<tr><td>지운 파일</td><td><asp:Literal id="ltr_folderclear_result" runat="server" /></td></tr>
</table>
