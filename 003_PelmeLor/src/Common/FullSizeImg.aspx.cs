using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PelmeLor.Common
{
	/// <summary>
	/// FullSizeImg에 대한 요약 설명입니다.
	/// </summary>
	public class FullSizeImg : System.Web.UI.Page
	{
        protected System.Web.UI.WebControls.Image imgFullSize;
        protected string mBoardNo;
        protected string mImgName;
        public string WinTitleName;

		private void Page_Load(object sender, System.EventArgs e)
		{
            GetQryStr();
            WinTitleName = mImgName;
            // Only the image name is URL-encoded, so names with spaces, '&' or '#' stay one query
            // value. Thumbnails elsewhere use tf=1 with sizes; this page passes tf=0 and zero
            // sizes.
            imgFullSize.ImageUrl = "DrawImage.aspx?bno=" + mBoardNo + "&img=" + Server.UrlEncode(mImgName) + "&tf=0&iw=0&ih=0";
		}

        /// <summary>
        /// If a key is absent, its field stays null.
        /// </summary>
        private void GetQryStr()
        {
            //----- 게시판번호, 이미지명 QueryString 구하기
            if(Request.QueryString["bno"] != null)
            {
                mBoardNo = Request.QueryString["bno"];
            }
            if(Request.QueryString["img"] != null)
            {
                mImgName = Request.QueryString["img"];
            }
        }

		#region 웹 폼 디자이너에서 생성한 코드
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
