<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.MemberPage.MemberPage_MC" %>
<div>
<asp:HyperLink id="hyp_mem_mng" runat="server" Text="회원 검색/관리" /> |
<asp:HyperLink id="hyp_join_form" runat="server" Text="가입폼 설정" /> |
<asp:HyperLink id="hyp_join_additem" runat="server" Text="가입 추가항목" /> |
<asp:HyperLink id="hyp_logindesign_set" runat="server" Text="로그인 디자인" /> |
<asp:HyperLink id="hyp_joindesign_set" runat="server" Text="가입 디자인" /> |
<asp:HyperLink id="hyp_outmem_join" runat="server" Text="외부회원 연동 설정" /> |
<asp:HyperLink id="hyp_outmem_input" runat="server" Text="외부회원 가져오기" /> |
<asp:HyperLink id="hyp_mailling_list" runat="server" Text="메일링 리스트" /> |
<asp:HyperLink id="hyp_point_cfg" runat="server" Text="포인트 설정" />
<asp:HyperLink id="hyp_user_level" runat="server" Visible="false" />
</div>
<hr>
