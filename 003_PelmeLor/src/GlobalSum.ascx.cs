/*
 * A user control that gathers seven string settings from its host, packs them into an array in a
 * fixed order and, during Load, writes whatever SumBoardLib.DoGlobalSearchBind returns directly
 * into the response.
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
	///		Summary description for GlobalSum.
	/// </summary>
	public class GlobalSum : System.Web.UI.UserControl
	{
		/// <summary>
		/// The property names differ slightly from their fields: TCnt wraps gTcnt and SText wraps
		/// gSTxt.
		/// </summary>
		public string TCnt
		{
			get { return gTcnt; }
			set { gTcnt = value; }
		}
		public string Type
		{
			get { return gType; }
			set { gType = value; }
		}
		public string SType
		{
			get { return gSType; }
			set { gSType = value; }
		}
		public string SText
		{
			get { return gSTxt; }
			set { gSTxt = value; }
		}
		public string SkinPath
		{
			get { return gSkinPath; }
			set { gSkinPath = value; }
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

		public string gTcnt, gType, gSType, gSTxt, gSkinPath, gTitleName, gNewIcon;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This turns off view state for the entire page that contains the control.
			Page.EnableViewState = false;
			string[] p;
			// The index order is what DoGlobalSearchBind receives: 0 TCnt, 1 Type, 2 SType, 3
			// SText, 4 skin path, 5 title, 6 new icon; any value left unset is passed as null.
			p = new string[7];
			p[0] = gTcnt;
			p[1] = gType;
			p[2] = gSType;
			p[3] = gSTxt;
			p[4] = gSkinPath;
			p[5] = gTitleName;
			p[6] = gNewIcon;
			
			SumBoardLib TObj01 = new SumBoardLib();
			// Writing during Load puts this output before the page's rendered controls, not where
			// the control sits in the markup.
			Response.Write(TObj01.DoGlobalSearchBind(p)); /*Response.Write 사용처리*/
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
