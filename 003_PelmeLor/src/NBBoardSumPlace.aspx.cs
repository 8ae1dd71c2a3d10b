using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PelmeLor
{
	/// <summary>
	/// BoardSumPlace에 대한 요약 설명입니다.
	/// </summary>
	public class BoardSumPlace : System.Web.UI.Page
	{
		protected PelmeLor.BoardSum BoardSum1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set in Page_Load, which runs before BoardSum1's own Load. The more link is relative
			// to the current folder, while the skin and icon paths are rooted at /PelmeLor.
			BoardSum1.gBoardNo = "001001";
			BoardSum1.gMoreLink = "NBBoardPlace.aspx";
			BoardSum1.gSkinPath = "/PelmeLor/SkinTemplates/BoardSumSkin/Skin1/SumSkin.htm";
			BoardSum1.gTitleName = "요약 게시판";
			BoardSum1.gNewIcon = "/PelmeLor/SkinTemplates/BoardSumSkin/Skin1/Images/ico_new.gif";
		}

		#region Web Form 디자이너에서 생성한 코드
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 웹 폼 디자이너에 필요합니다.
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
