/*
 * Deletes one board post. Page_Load loads the query and board settings, wires the confirm button
 * and cancel link, and builds the title. On the first request it deletes at once, with no
 * password, when the logged-in user is an admin or the post's author. Otherwise the page stays up
 * and btn_del_ok_Click deletes only when the typed password matches the one stored for the post.
 * Errors are shown as a message and the browser goes back.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PelmeLor
{
	/// <summary>
	///		Board post delete control.
	/// </summary>
	public abstract class Delete : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.ImageButton btn_del_ok;
		protected System.Web.UI.WebControls.HyperLink lnk_delete_cancel;
		protected System.Web.UI.WebControls.TextBox txt_pwd;
		/// <summary>
		/// Filled by GetGlobalValue in Page_Load and read by every later step; its board number and
		/// index choose the post.
		/// </summary>
		public BoardLib.NBLib.PageQryStr	mPageQryInfo;
		public BoardLib.NBLib.CurBoardCfg   mBoardCfg;
		public string		BoardTitleContent;

		/// <summary>
		/// The host page sets these through BoardNo and ViewMode before Load, and Page_Load passes
		/// them to GetGlobalValue.
		/// </summary>
		public string gBoardNo;
		public string gViewMode;

		public string BoardNo
		{
			set {gBoardNo   = value;}
			get {return gBoardNo;}
		}

		public string ViewMode
		{
			set {gViewMode   = value;}
			get {return gViewMode;}
		}




		private void Page_Load(object sender, System.EventArgs e)
		{ 
			try 
			{
				// When this returns false, the load stops before any button wiring, title or
				// delete attempt.
				if (!nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode)) 
					return; 

				do_button_set();

				// The "[BRD_NAME]" token in the configured title is replaced with the board name
				// before SetDisplayType fills BoardTitleContent.
				BoardLib.NBUtil.SetDisplayType(ref BoardTitleContent, mBoardCfg.bnd_boardtitle_view, mBoardCfg.bnd_boardtitle_cont.Replace("[BRD_NAME]", mBoardCfg.bnc_board_name));

				// The password-free delete runs only on the first request; postbacks come from the
				// password form and go through btn_del_ok_Click.
				if(!this.Page.IsPostBack)				
					do_admin_del();
			}
			catch(Exception ex)
			{
				BoardLib.NBCmnUtil.ViewMsgGoBack(this.Page, ex.Message);
			}
		}
		
		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{    
			this.btn_del_ok.Click += new System.Web.UI.ImageClickEventHandler(this.btn_del_ok_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion


		# region Private Functions
		private void do_button_set()
		{
			this.btn_del_ok.Attributes.Add("onclick", "return NB_DeleteOk()");
			this.lnk_delete_cancel.NavigateUrl = BoardLib.NBUtil.GetBoardTransLink_WithCat(mPageQryInfo.sBoardNo, mPageQryInfo.sCatName, mPageQryInfo);
		}

		/// <summary>
		/// bps_level_info로 관리자 여부 또는 작성자 여부를 판단 한 후 비밀번호 없이 글 삭제 처리
		/// </summary>
		private void do_admin_del()
		{
			//로그인한 관리자 또는 글 작성자인 경우 비밀번호 없이 글 삭제 가능
			if(BoardLib.NBUtil.isLogin())
			{
				// Admin rights are judged from the board's level info.
				if(BoardLib.NBUtil.isAdminLogin(mBoardCfg.bps_level_info))
				{
                    //관리자 권한으로 글 삭제
					if(BoardLib.NBUtil.DeleteOk(mPageQryInfo.sBoardNo,mPageQryInfo.sIdxNo))
					{
						// Passing false keeps the response going, so the page lifecycle continues
						// after the redirect is set.
						Response.Redirect(BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "1", mPageQryInfo), false);
					}	
				}
				else
				{
					//로그인되어 있지만 관리자 권한이 없다면 로그인한 사용자와 쓴 글의 작성자가 동일한지 점검						
					SqlConnection oConn = null;

					try
					{						
						BoardLib.DBUtil.DBConnection(ref oConn);
						// The procedure name gets the board number appended, so each board has its
						// own procedure that returns the writer's number for the post.
						string sConID = BoardLib.SqlHelper.ExecuteScalar(oConn, CommandType.StoredProcedure, "nbsp_writer_guest_no_"+mPageQryInfo.sBoardNo,
							new SqlParameter("@idx_no", mPageQryInfo.sIdxNo)).ToString();
		
						//로그인한 사용자와 글을 쓴 사용자가 같다면 글 삭제
						if(sConID.Equals(Server.UrlDecode(Request.Cookies["MBNO"].Value)))
						{
							if(BoardLib.NBUtil.DeleteOk(mPageQryInfo.sBoardNo,mPageQryInfo.sIdxNo))
							{
								Response.Redirect(BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "1", mPageQryInfo), false);
							}
						}
					}
					catch(Exception ex)
					{
						// Rethrown to Page_Load's catch, which shows the message and goes back.
						throw ex;	
					}
					finally
					{
						// The connection is released whether the author check succeeds or throws.
						BoardLib.DBUtil.DBConnDispose(ref oConn);
					}
				}
			}
		}

		
		# endregion

		# region Events

		private void btn_del_ok_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			SqlConnection oConn = null;
		
			try
			{
				BoardLib.DBUtil.DBConnection(ref oConn);
				// Convert.ToString turns a null or DBNull result into an empty string, so a
				// missing post reaches the check below instead of throwing.
				string sPwd = Convert.ToString(BoardLib.SqlHelper.ExecuteScalar(oConn, CommandType.StoredProcedure, "nbsp_get_board_pwd_"+mPageQryInfo.sBoardNo,
					new SqlParameter("@idx_no", mPageQryInfo.sIdxNo)));

				// When StrEmptyChk returns true, the post is reported as missing.
				if(!BoardLib.NBUtil.StrEmptyChk(sPwd))
				{
					// Exact, case-sensitive comparison of the stored value with the typed text.
					if(sPwd.Equals(this.txt_pwd.Text))
					{
						if(BoardLib.NBUtil.DeleteOk(mPageQryInfo.sBoardNo,mPageQryInfo.sIdxNo))
						{
							Response.Redirect(BoardLib.NBUtil.GetBoardTransLink(mPageQryInfo.sBoardNo, "1", mPageQryInfo), false);	 
						}
					}
					else
						throw new Exception("비밀번호가 틀렸습니다.");
				}
				else
				{
					throw new Exception ("삭제하려는 게시물이 존제하지 않습니다.");
				}
				
			}
			catch(Exception ex)
			{
				// Both a wrong password and a missing post arrive here as exception messages.
				BoardLib.NBCmnUtil.ViewMsgGoBack(this.Page, ex.Message);
			}
			finally
			{
				BoardLib.DBUtil.DBConnDispose(ref oConn);
			}
		}


		# endregion
	}
}
