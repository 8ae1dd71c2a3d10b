<%@ Control Language="C#" AutoEventWireup="false" Inherits="SydeNix.Body.MngPages.GroupPage.GroupPage_MC" %>
<div>
<asp:HyperLink id="hyp_board_create" runat="server" Text="게시판 생성" /> |
<asp:HyperLink id="hyp_groupboardcfg_mng" runat="server" Text="게시판 기본 설정" /> |
<asp:HyperLink id="hyp_groupadmin_mng" runat="server" Text="그룹 관리자" /> |
<asp:HyperLink id="hyp_grouppoint_mng" runat="server" Text="포인트 설정" /> |
<asp:HyperLink id="hyp_grouplevel_mng" runat="server" Text="회원 등급" />
<asp:HyperLink id="hyp_group_state" runat="server" Visible="false" />
<asp:HyperLink id="hyp_groupenable_mng" runat="server" Visible="false" />
<asp:HyperLink id="hyp_groupdisplaycfg_mng" runat="server" Visible="false" />
<asp:HyperLink id="hyp_groupdesigncfg_mng" runat="server" Visible="false" />
</div>
<br>
