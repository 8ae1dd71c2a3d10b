using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BoardLib;
using SydeNix.Body.BoardMng;


namespace SydeNix.Body.MngPages.MemberPage
{
	/// <summary>
	///		MemEtcForm에 대한 요약 설명입니다.
	/// </summary>
	public class MemEtcForm :   System.Web.UI.UserControl
	{
		protected System.Web.UI.WebControls.TextBox txt_group_code;
		protected System.Web.UI.WebControls.TextBox txt_group_name;
		protected System.Web.UI.WebControls.ImageButton ibtn_group_add;
		protected System.Web.UI.WebControls.DataGrid dGroupList;

		#region Web 폼 디자이너에서 생성한 코드
		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Load handler is attached before
		/// the page reaches its load stage.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET Web 폼 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		디자이너 지원에 필요한 메서드입니다.
		///		이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region  Page Load....
		/// <summary>
		/// Page_Load is attached to Load by InitializeComponent; the group fields above are bound
		/// from the markup by ID.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

	}
}
