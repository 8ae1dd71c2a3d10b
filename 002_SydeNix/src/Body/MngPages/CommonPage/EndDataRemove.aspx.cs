/*
 * Bulk-deletes a board's expired posts from an ASP.NET Web Forms page. Page_Load reads the board
 * number from the query string and closes the window with a message if it is missing or not
 * alphanumeric. The image button's click handler checks the number again and checks admin delete
 * rights on its first three characters. It then selects the ids of expired rows from that board's
 * table, deletes each one, and either reports the count and reloads the opener or shows an alert.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using BoardLib;

namespace SydeNix.Body.MngPages.CommonPage
{
	/// <summary>
	/// 게시판 - 만료된 글 일괄 제거 페이지
	/// </summary>
	public class EndDataRemove : Page
	{
		#region 변수
		protected ImageButton imgbtn_remove_start;
        private string mBoardNo = string.Empty;
		#endregion
		#region 초기화
		/// <summary>
		/// Page Class
		/// </summary>
		public EndDataRemove()
		{}
		/// <summary>
		/// 페이지 로드
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			mBoardNo = NBCmnUtil.QStrLoad("bno");
			if (NBUtil.StrEmptyChk(mBoardNo) || !IsValidBoardNo(mBoardNo))
			{
				NBCmnUtil.ViewMsgAndClose(this.Page, "선택된 게시판이 없습니다.");
			}
		}

		/// <summary>
		/// 게시판 번호 형식 확인
		/// </summary>
		private static bool IsValidBoardNo(string sBoardNo)
		{
			// The alphanumeric-only rule matters because the click handler puts the board number
			// straight into the table name of its SELECT.
			return !string.IsNullOrEmpty(sBoardNo) && Regex.IsMatch(sBoardNo, "^[0-9A-Za-z]+$");
		}
		#endregion

		#region 코드 디자인
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{
			this.imgbtn_remove_start.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_remove_start_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion


		#region Event
		/// <summary>
		/// 만료된 글 삭제
		/// </summary>
		private void imgbtn_remove_start_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			try
			{
				if (!IsValidBoardNo(mBoardNo))
				{
					throw new Exception("선택된 게시판이 없습니다.");
				}
				// A board number shorter than three characters makes Substring throw, and the
				// catch below shows that as an alert.
				if (!NBAdminUtil.ChkAdminAuth(mBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardDel))
				{
					throw new Exception("해당 게시판의 삭제 권한이 없습니다.");
				}

            	System.Collections.ArrayList idxNoList =
	                DBUtil.RunDBToArray(CommandType.Text, 
                    "SELECT idx_no FROM NB_BoardData_" + mBoardNo + 
                    " WHERE ISNULL(disp_end_date, getdate()) < getdate() AND RTRIM(disp_end_date) != ''");
				if (idxNoList != null && idxNoList.Count > 0)
				{
                    // Only ids that DeleteOk reports as deleted are counted; "#,0" shows 1234 as
                    // "1,234".
                    int vRstCnt = 0;
					foreach (object idx in idxNoList)
					{
                        if (NBUtil.DeleteOk(mBoardNo, idx.ToString()))
						{
							vRstCnt++;
						}
					}
					if (vRstCnt > 0)
					{
						NBCmnUtil.ViewMsgOpenerReLoad(this.Page, vRstCnt.ToString("#,0") + "건의 글이 삭제 되었습니다.", true);
					}
					else
					{
						throw new Exception("글이 삭제되지 않았습니다.");
					}
				}
				else
				{
					throw new Exception("삭제할 글이 없습니다.");
				}
			}
			catch (Exception oEx)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, oEx.Message);
			}
		}
		#endregion
	}
}
