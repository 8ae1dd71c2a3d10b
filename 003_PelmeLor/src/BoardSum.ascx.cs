/*
 * A user control that takes five string settings from its host, packs them into an array in a
 * fixed order and, during Load, writes whatever SumBoardLib.DoSumBoardBind returns straight into
 * the response.
 */
namespace PelmeLor
{
	using System;
	using System.Data.OleDb;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.Security;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using BoardLib;

	/// <summary>
	///		Summary description for BoardSum.
	/// </summary>
	public class BoardSum : System.Web.UI.UserControl
	{
		/// <summary>
		/// Each property only wraps the public field declared below, so a host may set either one.
		/// </summary>
		public string BoardNo
		{
			get { return gBoardNo; }
			set { gBoardNo = value; }
		}
		public string SkinPath
		{
			get { return gSkinPath; }
			set { gSkinPath = value; }
		}
		public string MoreLink
		{
			get { return gMoreLink; }
			set { gMoreLink = value; }
		}
		public string TitleName
		{
			get { return gTitleName; }
			set { gTitleName = value; }
		}
		public string NewIcon
		{
			get { return gNewIcon; }
			set { gNewIcon = value; }
		}

		public string gBoardNo;
		public string gSkinPath, gMoreLink, gTitleName, gNewIcon;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This switches off view state for the whole containing page, not only for this
			// control.
			Page.EnableViewState = false;
			string[] p;
			// The index order is what DoSumBoardBind receives: 0 board number, 1 skin path, 2 more
			// link, 3 title, 4 new icon; any value the host never set stays null.
			p = new string[5];
			p[0] = gBoardNo;
			p[1] = gSkinPath;
			p[2] = gMoreLink;
			p[3] = gTitleName;
			p[4] = gNewIcon;

			SumBoardLib TObj01 = new SumBoardLib();
			// Because Response.Write runs during Load, this markup goes out ahead of the page's
			// rendered controls rather than at the control's place in the layout.
			Response.Write(TObj01.DoSumBoardBind(p)); /*Response.Write 사용처리*/
		}

		#region Web Form 디자이너에서 생성한 코드입니다.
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
