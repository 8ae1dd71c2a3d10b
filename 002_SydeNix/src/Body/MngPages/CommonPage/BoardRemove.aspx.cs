/*
 * Deletes one board chosen by the "bno" query-string value. On load it checks the value's format
 * and the caller's delete right for that board, and closes the window if either check fails. The
 * remove button's handler repeats both checks before acting. It then builds one SQL batch that
 * drops every procedure and table listed by AdminQryLib.AllBoardObject and deletes the board's
 * rows from four settings tables inside a transaction. It runs the batch, and on a positive result
 * removes the board's upload folder and reloads the opener window.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;
using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.CommonPage
{
	/// <summary>
	/// 게시판 삭제 페이지
	/// </summary>
	public class BoardRemove : System.Web.UI.Page
	{
		#region 변수선언
		protected System.Web.UI.WebControls.ImageButton imgbtn_remove_start;

		/// <summary>
		/// Set from the query string in Page_Load on every request; Load runs before the button's
		/// click event, so the handler sees this request's value.
		/// </summary>
		private string mBoardNo = string.Empty;
		#endregion

		#region Start Up
		/// <summary>
		/// 페이지 로드
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			mBoardNo = NBCmnUtil.QStrLoad("bno");
			
			// IsValidBoardNo demands at least three characters, which keeps the Substring(0, 3)
			// calls below from throwing.
			if(NBUtil.StrEmptyChk(mBoardNo) || !IsValidBoardNo(mBoardNo))
			{
				NBCmnUtil.ViewMsgAndClose(this.Page, "선택된 게시판이 없습니다.");
				return;
			}

			//일련번호로 게시판의 주 키를 만들어 줍니다.
			if(!(NBAdminUtil.ChkAdminAuth(mBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardDel)))
			{
				// The right is checked for the first three characters of the board number only,
				// e.g. "AB1234" is checked as "AB1".
				NBCmnUtil.ViewMsgAndClose(this.Page, "해당 게시판의 삭제 권한이 없습니다.");
			}
		}

		/// <summary>
		/// 게시판 번호 형식 확인
		/// </summary>
		private static bool IsValidBoardNo(string sBoardNo)
		{
			// True only for a string of three or more ASCII letters or digits; e.g. "AB" and
			// "AB-1" fail, "AB1" passes.
			return !string.IsNullOrEmpty(sBoardNo) && sBoardNo.Length >= 3 && Regex.IsMatch(sBoardNo, "^[0-9A-Za-z]+$");
		}
		#endregion

		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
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

		#region 이벤트
		/// <summary>
		/// 게시판 삭제 - 프로시져, doc, img를 삭제
		/// </summary>
		private void imgbtn_remove_start_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Both checks run again at click time, so the delete never runs for a malformed number
			// or without the delete right.
			if(IsValidBoardNo(mBoardNo) && NBAdminUtil.ChkAdminAuth(mBoardNo.Substring(0, 3), NBLib.MngAuthRole.BoardDel))
			{
				try
				{
					System.IO.StringWriter s_obj_drop = new System.IO.StringWriter();

					// Two result tables are read: the first lists procedure names and the second
					// table names, each in column 0.
					DataSet ds_obj = DBUtil.RunDBToDataSet(CommandType.Text, AdminQryLib.AllBoardObject(mBoardNo));
					
					DataTable dt_porc = ds_obj.Tables[0];
					if(dt_porc != null)
					{
						foreach(DataRow dr in dt_porc.Rows)
						{
							s_obj_drop.WriteLine("DROP PROC " + dr[0].ToString());
						}
					}


					DataTable dt_tbl = ds_obj.Tables[1];
					if(dt_tbl != null)
					{
						foreach(DataRow dr in dt_tbl.Rows)
						{
							s_obj_drop.WriteLine("DROP TABLE " + dr[0].ToString());
						}
					}

					// The DROP statements come before BEGIN TRAN, so they are not part of the
					// transaction that wraps the four deletes.
					s_obj_drop.WriteLine("BEGIN TRAN");
					s_obj_drop.WriteLine("DELETE NB_BoardSet WHERE board_no = '" + mBoardNo + "'");
					s_obj_drop.WriteLine("DELETE NB_BoardCfg WHERE board_no = '" + mBoardNo + "'");
					s_obj_drop.WriteLine("DELETE NB_CategoryData WHERE board_no = '" + mBoardNo + "'");
					s_obj_drop.WriteLine("DELETE NB_DesignCfg WHERE board_no = '" + mBoardNo + "'");
					s_obj_drop.WriteLine("COMMIT TRAN");

					// A count above zero is the success test; zero or less is turned into an
					// exception that the catch below shows as an alert.
					int n_rslt = DBUtil.RunDBToNone(CommandType.Text, s_obj_drop.ToString());
		
					if(n_rslt > 0)
					{
						//올린 파일 삭제
						string s_file_path = NBUtil.GetUploadRootPath() + @"\NB_BoardData_" + mBoardNo;
						
						if(Directory.Exists(s_file_path))
						{
							// Recursive delete removes the folder with all its files and
							// subfolders.
							Directory.Delete(s_file_path, true);
						}

						NBCmnUtil.ViewMsgOpenerReLoad(this.Page, "게시판 삭제가 성공적으로 이루어 졌습니다.", true);
					}
					else
					{
						throw new Exception("DB 삭제가 정상적으로 이루어 지지 않았습니다.");
					}
				}
				catch(Exception ex)
				{
					// Any failure, including a database error or a failed folder delete, is shown
					// as an alert and the window stays open.
					NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
				}
			}
			else
			{
				NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
			}
		}
		#endregion
	}
}
