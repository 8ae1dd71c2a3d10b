/*
 * Password recovery page. On first load, DoPassFindBind fills the question list from the
 * passfind_desc text of NB_JoinItemCfg row join_idx 1, one question per line. If the list stays
 * empty, the window shows a message and closes. On button click, the page looks up the member row
 * that matches the entered id, the selected question and the entered answer. It shows the stored
 * mem_pwd value in ltr_result, or a no-result message.
 */
namespace PelmeLor.Common {
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using EeekSoft.Web;
    using BoardLib;

    /// <summary>
    /// Summary description for passfind.
    /// </summary>
    public class PassFind : System.Web.UI.Page {
        protected System.Web.UI.WebControls.TextBox     txt_mem_id;
        protected System.Web.UI.WebControls.DropDownList ddl_passfind_q;
        protected System.Web.UI.WebControls.TextBox     txt_passfind_a;
        protected System.Web.UI.WebControls.ImageButton btn_start_find;
        protected System.Web.UI.WebControls.Literal     ltr_result;

        private void Page_Load(object sender, System.EventArgs e) {
            if (!Page.IsPostBack) {
                this.DoPassFindBind();

                // The list is empty when the config text is empty or binding failed, and the page
                // then closes.
                if (this.ddl_passfind_q.Items.Count == 0) {
                    NBCmnUtil.ViewMsgAndClose(this, "비밀번호 확인 질문이 없습니다.");
                }
            }
        }

        override protected void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }
		
        private void InitializeComponent() {
            this.btn_start_find.Click += new System.Web.UI.ImageClickEventHandler(this.btn_start_find_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// 비밀번호 확인 질문정보 Bind
        /// </summary>
        private void DoPassFindBind() {
            SqlConnection cn = null;

            try {
                DBUtil.DBConnection(ref cn);

                string sSql = "SELECT passfind_desc FROM NB_JoinItemCfg WHERE join_idx = 1";
                string strColl;
                // ExecuteScalar yields null when no row exists, so ToString throws. The alert is
                // then shown and the list stays empty.
                strColl = SqlHelper.ExecuteScalar(cn, CommandType.Text, sSql).ToString();

                if (!NBUtil.StrEmptyChk(strColl)) {
                    // Splits on CRLF, so "Q1\r\nQ2\r\n" gives "Q1", "Q2" and "". The empty entry
                    // is skipped below.
                    string[] strItem = System.Text.RegularExpressions.Regex.Split(strColl,"\r\n");
                    string strValue;

                    foreach(string sItem in strItem) {
                        if (!NBUtil.StrEmptyChk(sItem)) {
                            //값이 100이상이 되면 100까지만 표기
                            strValue = sItem;
                            if (sItem.Length > 100) {
                                strValue = sItem.Substring(0, 100);
                            }
                            // The shortened text is used as both label and value, so the lookup
                            // compares passfind_q against at most 100 characters.
                            this.ddl_passfind_q.Items.Add(new ListItem(strValue, strValue));
                        }
                    }
                }
            } catch (Exception exp) {
                NBCmnUtil.ViewAlertMsg(this, exp.Message);
            } finally {
                DBUtil.DBConnDispose(ref cn);
            }
        }

        /// <summary>
        /// 비밀번호 확인
        /// </summary>
        private void btn_start_find_Click(object sender, System.Web.UI.ImageClickEventArgs e) {
            SqlConnection cn = null;

            try {
                DBUtil.DBConnection(ref cn);

                // All three conditions must match one member row, and each value goes through
                // QryConvStr.
                string sSQL1 = "SELECT mem_pwd FROM NB_MemberData WHERE mem_id = " + DBUtil.QryConvStr(this.txt_mem_id.Text, false);

                sSQL1 += " AND passfind_q = " + DBUtil.QryConvStr(this.ddl_passfind_q.SelectedValue, false);
                sSQL1 += " AND passfind_a = " + DBUtil.QryConvStr(this.txt_passfind_a.Text, false);

                object strResPass;
                strResPass = SqlHelper.ExecuteScalar(cn, CommandType.Text, sSQL1);

                // Both a missing row (null) and an empty password count as no result.
                if (strResPass != null && !NBUtil.StrEmptyChk(strResPass.ToString())) {
                    this.ltr_result.Text = txt_mem_id.Text + "회원님의 비밀번호는 <b><font class=\"txt_pass_result2\">" + strResPass.ToString() + "</font></b>입니다.";
                } else {
                    this.ltr_result.Text = "해당 조건에 해당하는 결과가 없습니다.";
                }
            } catch (Exception exp) {
                // Lookup errors appear as an alert, and the result literal keeps its previous
                // text.
                NBCmnUtil.ViewAlertMsg(this, exp.Message);
            } finally {
                DBUtil.DBConnDispose(ref cn);
            }
        }
    }
}
