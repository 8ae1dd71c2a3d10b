/*
 * Serves a vote bar as a PNG image: Page_Load reads the count from the query string through
 * GetQStrLoad, then DrawChart builds a bitmap 16 pixels high whose width comes from that count,
 * fills it with one fixed blue and writes the PNG bytes to the response.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BoardLib;

namespace PelmeLor.Common
{
	/// <summary>
	/// DrawVoteChart 의 요약 설명입니다.
	/// </summary>
	public class DrawVoteChart : System.Web.UI.Page
	{
        private int nVoteCnt = 0;
        private string sChartColor = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
            // GetQStrLoad must run first, because DrawChart uses nVoteCnt as the bitmap width and
            // a width of 0 would make the Bitmap constructor throw.
            GetQStrLoad(); //--> QueryString 을 얻는다.
            DrawChart(); //--> 차트를 그린다.
		}

        private void GetQStrLoad()
        {
            //----- 00. 게시판 투표 집계수
            nVoteCnt = NBUtil.ConvStrToInt(NBCmnUtil.QStrLoad("vcnt"));
            // Counts below 1 become width 1 and other counts gain one pixel, e.g. vcnt 0 gives 1
            // px and vcnt 5 gives 6 px, so a zero or negative count still yields a valid width.
            if (nVoteCnt < 1)
            {
                nVoteCnt = 1;
            }
            else
            {
                nVoteCnt = nVoteCnt + 1;
            }
            //----- 01. 게시판 투표 차트색
            sChartColor = NBCmnUtil.QStrLoad("vclr");
        }

        private void DrawChart()
        {
            //----- 차트 그리기
            MemoryStream oStrm = new MemoryStream();
            try
            {
                Bitmap mybitmap = new Bitmap(nVoteCnt, 16);
                Graphics myGraphics = Graphics.FromImage(mybitmap);
                myGraphics.Clear(Color.FromArgb(88, 160, 220));
                mybitmap.Save(oStrm, System.Drawing.Imaging.ImageFormat.Png);
                Response.ContentType = "Image/png";
                Response.BinaryWrite(oStrm.ToArray());
            }
            catch
            {}
            finally
            {
                oStrm.Close();
                oStrm = null;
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
