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
	///		Summary description for OutLogin.
	/// </summary>
	public class OutLogin : System.Web.UI.UserControl
	{
		/// <summary>
		/// The control has no code-behind logic. Load stays wired in InitializeComponent, so code
		/// added here runs without further wiring.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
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
