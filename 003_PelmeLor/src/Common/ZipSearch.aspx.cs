/*
 * Postcode lookup page. Script added in ButtonScript runs NB_Zip_ValidationChk before a search
 * posts back, whether started by click or by the Enter key. WBImgSearch_Click passes the trimmed
 * text box value to DpPost.GetPostByDong. Each returned string is split on '|' and rendered as a
 * table row. Each row's link calls NB_Zip_SelectAddr with the mode, the first field and the second
 * field.
 */
namespace PelmeLor.Common {
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using PelmeLor.CyviNo_DpPost;

    /// <summary>
    /// 우편번호 검색
    /// </summary>
    public class ZipSearch : System.Web.UI.Page {
        protected System.Web.UI.WebControls.TextBox WNTxtDong;
        protected System.Web.UI.WebControls.ImageButton WBImgSearch;
        protected System.Web.UI.WebControls.Table WTTblZipNoList;
        protected System.Web.UI.WebControls.ImageButton WBImgClose;

        private void Page_Load(object sender, System.EventArgs e) {
            ButtonScript();
        }

        #region 웹폼 디자이너에서 생성한 코드
        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent() {  
            this.WBImgSearch.Click += new System.Web.UI.ImageClickEventHandler(this.WBImgSearch_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// 버튼 Script 설정
        /// </summary>
        private void ButtonScript() {
            // Returning false from the validation function cancels the button's postback.
            this.WBImgSearch.Attributes.Add("onclick", "return NB_Zip_ValidationChk()");
            // On Enter (keyCode 13), the same validation runs and then fires the button's postback
            // script. The handler returns false so the browser does not also submit the form
            // itself.
            this.WNTxtDong.Attributes["onkeypress"] = " if (event.keyCode == 13){ " +
                " if (NB_Zip_ValidationChk()){ " +
                this.Page.GetPostBackEventReference(this.WBImgSearch) +
                ";} return false;}";
        }

        /// <summary>
        /// 우편번호 조회 버튼 이벤트
        /// </summary>
        private void WBImgSearch_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            try {
                // Cleared first so that repeated searches do not stack their results.
                this.WTTblZipNoList.Rows.Clear();
                DpPost dpp = new DpPost();
                String[] sArr = dpp.GetPostByDong(this.WNTxtDong.Text.Trim());
                string sMode = "";
                if (Request["mode"] != null) {
                    // The mode is embedded in a JavaScript string inside the href, so it is
                    // upper-cased and escaped through JsEscape.
                    sMode = JsEscape(Request["mode"].ToUpper());
                }

                for (int i = 0 ; i < sArr.Length; i++) {
                
                    TableRow  trList  = new TableRow();
                    TableCell tcAddr  = new TableCell();
                    TableCell tcZipNo = new TableCell();

                    trList.Height                        = Unit.Pixel(20);
                    trList.Attributes.Add("onmouseover", "javascript:this.style.background='#ECECEC'");
                    trList.Attributes.Add("onmouseout", "javascript:this.style.background='#FFFFFF'");
                    tcAddr.Width                         = Unit.Percentage(80);
                    tcZipNo.Width                        = Unit.Percentage(20);
                    tcAddr.HorizontalAlign               = HorizontalAlign.Left;
                    tcZipNo.HorizontalAlign              = HorizontalAlign.Right;
					
                    string[] sTemp;
                    // Fields are [0] shown as the code and [1] and [2] joined as the address text.
                    // Fewer than three fields throws, which lands in the catch.
                    sTemp = sArr[i].Trim().Split(Char.Parse("|"));

                    tcAddr.Text  = "<a href=\"javascript:NB_Zip_SelectAddr('" + sMode + "','" + sTemp[0].Trim() + "','" + sTemp[1].Trim() + "')\" class='board'>" + 
                        sTemp[1].Trim() + " " + sTemp[2].Trim() + "</a>";
                    tcZipNo.Text = "[" + sTemp[0].Trim() + "]";
					
                    trList.Cells.Add(tcAddr);
                    trList.Cells.Add(tcZipNo);
                    WTTblZipNoList.Rows.Add(trList);

                }
            } catch {
                TableRow  trList  = new TableRow();
                TableCell tcList = new TableCell();

                trList.Height                       = Unit.Pixel(30);
                tcList.HorizontalAlign              = HorizontalAlign.Center;
                tcList.Text                         = "검색된 주소가 없습니다.";
                trList.Cells.Add(tcList);
                WTTblZipNoList.Rows.Add(trList);
            }
            // The table is shown both with results and with the message row.
            WTTblZipNoList.Visible = true;
        }

        private static string JsEscape(string s) {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in s) {
                if (c < 128 && Char.IsLetterOrDigit(c)) sb.Append(c);
                else sb.Append("\\u" + ((int)c).ToString("x4"));
            }
            return sb.ToString();
        }
    }
}
