using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// ASyncTimer에 대한 요약 설명입니다.
	/// </summary>
	public class ASyncTimer : System.Web.UI.Page
	{
		/// <summary>
		/// These stay empty until Page_Load assigns them from the query keys inid, delid and chkid.
		/// </summary>
		public string objSrcInID= string.Empty;
		public string objSrcDelID = string.Empty;
		public string objSrcChkID = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The values are stored as read, and nothing here checks that they name real elements.
			objSrcChkID  = NBCmnUtil.QStrLoad("chkid");
			objSrcInID   = NBCmnUtil.QStrLoad("inid");
			objSrcDelID  = NBCmnUtil.QStrLoad("delid");
		}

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
