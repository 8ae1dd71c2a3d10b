using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PelmeLor;
using BoardLib;


namespace PelmeLor.Common
{
	/// <summary>
	/// NB_LogoutProc에 대한 요약 설명입니다.
	/// </summary>
	public class NB_LogoutProc : System.Web.UI.Page
	{
		/// <summary>
		/// Clears the member session first, then reloads the opener so it reflects the logout. No
		/// message is shown.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Clear Login Session
			BoardLib.NBUtil.MemberSessionClear();
				
			// 부모창 리로드
			BoardLib.NBCmnUtil.ViewMsgOpenerReLoad(this, "", true);
		}

		#region 웹 디자이너에서 생성한 코드
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에		필요합니다.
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
