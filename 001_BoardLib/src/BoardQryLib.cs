using System;
using System.IO;

namespace BoardLib {
	/// <summary>
	/// 게시판 페이지에서 쓰는 SQL문
	/// </summary>
	public class BoardQryLib {
		private string sBoardNo;

		public BoardQryLib(string sBoardNo) {
			this.sBoardNo = sBoardNo;
		}

		// 로그인 페이지 디자인 설정 (미리보기이면 _PV 테이블)
		public string GetLoginDesignCfg(string sPreviewMode) {
			return "SELECT * FROM NB_LoginDesignCfg" + (NBUtil.ConvStrToBool(sPreviewMode) ? "_PV" : "") + " WHERE ld_idx = 1";
		}

		// 회원가입 페이지 디자인 설정 (미리보기이면 _PV 테이블)
		public string GetJoinDesignCfg(string sPreviewMode) {
			return "SELECT * FROM NB_JoinDesignCfg" + (NBUtil.ConvStrToBool(sPreviewMode) ? "_PV" : "") + " WHERE jd_idx = 1";
		}

		// 로그인한 회원(비회원이면 비회원 레벨)의 게시판 레벨 권한 목록
		public string GetLevelCfg(string sBoardNo) {
			string sBoard = DBUtil.QryConvStr(sBoardNo);
			StringWriter strWriter = new StringWriter();
			strWriter.WriteLine("SELECT role_code FROM NB_BoardUserLevel_Detail WHERE board_no = " + sBoard + " AND level_code = ISNULL(");
			strWriter.WriteLine("	(SELECT level_code FROM NB_UserLevelInGroup WHERE group_code = " + DBUtil.QryConvStr(sBoardNo.Substring(0, 3))
				+ " AND guest_no = " + DBUtil.QryConvStr(NBCmnUtil.GetCookieValue("MBNO")) + "),");
			strWriter.WriteLine("	(SELECT TOP 1 level_code FROM NB_BoardUserLevel WHERE board_no = " + sBoard + " AND not_member = '1'))");
			strWriter.WriteLine("ORDER BY role_code");
			return strWriter.ToString();
		}

		// 받은 쪽지 중 확인하지 않은 최근 쪽지
		public string GetMemoDataSimple(string sGuestNo) {
			StringWriter strWriter = new StringWriter();
			strWriter.WriteLine("SELECT TOP 1 b.mem_id, a.memo_subject, a.memo_cont");
			strWriter.WriteLine("FROM NB_MemoData a, NB_MemberData b");
			strWriter.WriteLine("WHERE a.send_guest_no = b.guest_no AND a.rcv_chk = '0' AND a.rcv_guest_no = " + DBUtil.QryConvStr(sGuestNo));
			strWriter.WriteLine("ORDER BY a.send_date DESC");
			return strWriter.ToString();
		}
	}
}
