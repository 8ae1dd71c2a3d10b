using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using BoardLib;

namespace PelmeLor
{
	/// <summary>
	/// 로그인한 회원 자신의 정보를 보여준다. (MYINFO 모드)
	/// </summary>
	public class MyInfo : System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.Repeater rpt_myinfo;

		public BoardLib.NBLib.PageQryStr	mPageQryInfo;
		public BoardLib.NBLib.CurBoardCfg	mBoardCfg;
		public string		BoardTitleContent;

		public string gBoardNo;
		public string gViewMode;

		public string BoardNo
		{
			set {gBoardNo   = value;}
			get {return gBoardNo;}
		}

		public string ViewMode
		{
			set {gViewMode = value;}
			get {return gViewMode; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			SqlConnection oConn = null;
			try
			{
				if (!nb_utils.GetGlobalValue(ref mPageQryInfo, ref mBoardCfg, gBoardNo, gViewMode))
					return;
				NBUtil.SetDisplayType(ref BoardTitleContent, mBoardCfg.bld_logintitle_view, mBoardCfg.bld_logintitle_cont);

				if (!NBUtil.isLogin())
				{
					throw new Exception("로그인 후 이용해 주세요.");
				}

				DBUtil.DBConnection(ref oConn);
				DataSet ds = SqlHelper.ExecuteDataset(oConn, CommandType.Text,
					"SELECT mem_id, mem_name, nick_name, mem_email, homepage, join_time, point_num FROM NB_MemberData WHERE guest_no = @guest_no",
					new SqlParameter("@guest_no", NBCmnUtil.GetCookieValue("MBNO")));
				rpt_myinfo.DataSource = ds.Tables[0];
				rpt_myinfo.DataBind();
			}
			catch(Exception ex)
			{
				NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
			}
			finally
			{
				DBUtil.DBConnDispose(ref oConn);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
	}
}
