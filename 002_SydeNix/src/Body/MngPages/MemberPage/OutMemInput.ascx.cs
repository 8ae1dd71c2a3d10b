/*
 * Copies member rows from an external table into NB_MemberData, following the field mappings
 * stored in NB_JoinMatchTable, and lists those mappings on the page. On each load the control
 * renders the mapping rows. Unless the cookie member number equals NBLib.SuperAdmin, it also
 * disables the run button and shows the parent's deny panel. The button handler reads the key
 * mapping (src_field 'mem_id'), builds a matched column list and a REPLACE-based select over the
 * source table, then inserts each selected row with a guest number and the base join level. After
 * each insert it copies the mappings flagged as additional items into NB_AddMemberData and
 * rewrites the member's level in every group, counting successes and failures in the literals.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BoardLib;
using SydeNix.Body.BoardMng;

namespace SydeNix.Body.MngPages.MemberPage
{
    public class OutMemInput : UserControl
    {
        protected Button btn_run_trans;
        protected Literal ltr_success_cnt;
        protected Literal ltr_fail_cnt;
        protected Literal ltr_fail_info;
        protected HtmlTable tbl_match_item;
        /// <summary>
        /// Hosting page cast to BoardMng on every load; it is only used to find the pnl_auth_deny
        /// panel, so the cast throws if the control sits on any other page type.
        /// </summary>
        private BoardMng.BoardMng objParentPage;

        private void Page_Load(object sender, EventArgs e)
        {
            objParentPage = (BoardMng.BoardMng)Parent.Page;

            // Runs on every request, postbacks included, so the mapping list also shows after a
            // transfer click.
            LoadMatchTable();

            // The mapping table is still built for other users; they only lose the ability to run
            // the transfer.
            if (!NBCmnUtil.GetCookieValue("SYDENIX_MBNO").Equals(NBLib.SuperAdmin))
            {
                Panel pnl_auth_deny = (Panel)objParentPage.FindControl("pnl_auth_deny");
                pnl_auth_deny.Visible = true;
                btn_run_trans.Enabled = false;
            }
        }

        private void LoadMatchTable()
        {
            // Becomes true only if some mapping row has src_field exactly "mem_id" (case-sensitive
            // and untrimmed). The transfer finds its key column through that same row.
            bool is_key = false;

            System.IO.StringWriter sw_qry = new System.IO.StringWriter();
            sw_qry.WriteLine("SELECT src_field, tar_table, tar_field, src_sep, tar_sep, add_item ");
            sw_qry.WriteLine("FROM NB_JoinMatchTable ");
            sw_qry.WriteLine("WHERE");
            // Rows whose source or target field is blank after trimming are left out of the
            // display.
            sw_qry.WriteLine("	LTRIM(RTRIM(src_field)) <> '' AND");
            sw_qry.WriteLine("	LTRIM(RTRIM(tar_field)) <> ''");
            sw_qry.WriteLine("ORDER BY tar_table DESC");

            DataSet ds = DBUtil.RunDBToDataSet(CommandType.Text, sw_qry.ToString());

            if (ds != null)
            {
                DataTable dt = ds.Tables[0];

                if (dt != null)
                {
                    HtmlTableRow tr = null;
                    HtmlTableCell td = null;

                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr["src_field"].Equals("mem_id"))
                        {
                            is_key = true;
                        }

                        tr = new HtmlTableRow();

                        td = new HtmlTableCell();
                        td.Attributes["class"] = "tb_data3";
                        td.InnerText = dr["src_field"].ToString();
                        // add_item "1" marks a field that goes to NB_AddMemberData instead of
                        // NB_MemberData, so its label gets a suffix.
                        if (dr["add_item"].ToString().Equals("1"))
                        {
                            td.InnerText += "(추가항목)";
                        }
                        tr.Cells.Add(td);

                        td = new HtmlTableCell();
                        td.Attributes["class"] = "tb_data3";
                        td.InnerText = dr["tar_table"].ToString();
                        tr.Cells.Add(td);

                        td = new HtmlTableCell();
                        td.Attributes["class"] = "tb_data3";
                        td.InnerText = dr["tar_field"].ToString();
                        tr.Cells.Add(td);

                        td = new HtmlTableCell();
                        td.Attributes["class"] = "tb_data3";
                        td.InnerText = dr["src_sep"].ToString();
                        tr.Cells.Add(td);

                        td = new HtmlTableCell();
                        td.Attributes["class"] = "tb_data3";
                        td.InnerText = dr["tar_sep"].ToString();
                        tr.Cells.Add(td);

                        tbl_match_item.Rows.Add(tr);
                    }
                }
            }
            // Fires when no key mapping exists, and also when the query returned no table at all.
            if (!is_key)
            {
                NBCmnUtil.ViewMsgGoBack(this.Page, "메핑 키 정보가 없습니다.");
            }
        }

        /// <summary>
        /// Handlers are attached before base.OnInit, so Page_Load is subscribed before the Load
        /// event is raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btn_run_trans.Click += new System.EventHandler(this.btn_run_trans_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }

        //트랜스퍼 및 새로운 가입번호 부여
        private void btn_run_trans_Click(object sender, System.EventArgs e)
        {
            // The counters are parsed back as ints in the finally block below, so they must start
            // as numeric text on every click.
            ltr_success_cnt.Text = "0";
            ltr_fail_cnt.Text = "0";
            ltr_fail_info.Text = "";

            string sQry = string.Empty;
            string sLvlUp = string.Empty;
            string sTBL = string.Empty;
            string sKeyField = string.Empty;
            string sLevelCode = string.Empty;

            // Level code taken from join config row 1; every inserted member receives it as
            // level_code.
            sQry = "SELECT join_baselvl FROM NB_JoinItemCfg WHERE join_idx = 1";
            sLevelCode = DBUtil.RunDBToScalar(CommandType.Text, sQry);

            //회원 그룹 승급을 위한 쿼리 생성
            sLvlUp = GetLvlUpdateQry();
            
            sQry = "SELECT tar_field, tar_table FROM NB_JoinMatchTable ";
            sQry += "WHERE src_field = 'mem_id'";
            // Index 0 is read as the key field and index 1 as the table, matching the column order
            // of this select.
            ArrayList arr = DBUtil.RunDBToArray(CommandType.Text, sQry);

            if (arr != null)
            {
                sKeyField = arr[0].ToString();
                sTBL = arr[1].ToString();
            }

            // If either value is empty, the click does nothing and shows no message.
            if (!NBUtil.StrEmptyChk(sKeyField) && !NBUtil.StrEmptyChk(sTBL))
            {
                System.IO.StringWriter sw_qry1 = new System.IO.StringWriter();
                System.IO.StringWriter sw_qry2 = new System.IO.StringWriter();

                //1. 맵핑 테이블에서 정보 가져옴
                sQry = "SELECT src_field, tar_field, src_sep, tar_sep FROM NB_JoinMatchTable WHERE add_item <> '1'";

                // In SQL, add_item <> '1' also drops rows whose add_item is NULL, so those
                // mappings are copied by neither this query nor DoInputAddItem.
                DataSet ds = DBUtil.RunDBToDataSet(CommandType.Text, sQry);

                if (ds != null)
                {
                    DataTable dt = ds.Tables[0];

                    if (dt != null)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Both writers take the rows in the same order, so select column i
                            // lines up with insert column i. For example, tar_field phone with
                            // tar_sep '.' and src_sep '-' gives REPLACE(phone, '.', '-') AS phone.
                            sw_qry1.Write(dr["src_field"].ToString() + ",");
                            sw_qry2.Write("REPLACE("
                                + dr["tar_field"].ToString() + ", '"
                                + dr["tar_sep"].ToString() + "', '"
                                + dr["src_sep"].ToString() + "') AS "
                                + dr["tar_field"].ToString() + ",");
                        }
                    }

                    // guest_no closes the column list without a trailing comma and pairs with the
                    // value written last in each insert.
                    sw_qry1.Write("guest_no");

                    #region 3. 신규 회원 저장

                    // Substring strips the trailing comma. With no mapping rows the builder is
                    // empty and Substring(0, -1) throws.
                    string sExec = "SELECT " + sw_qry2.ToString().Substring(0, sw_qry2.ToString().Length - 1)
                        + " FROM " + sTBL;

                    DataSet chk_ds = DBUtil.RunDBToDataSet(CommandType.Text, sExec);
                    if (chk_ds != null)
                    {
                        DataTable chk_dt = chk_ds.Tables[0];
                        foreach (DataRow dr in chk_dt.Rows)
                        {
                            // ItemArray follows the select's column order, which is the order of
                            // the names in sw_qry1.
                            object[] arr_from_tar = dr.ItemArray;

                            //신규 가입번호 추출
                            string sNewGNo = NBUtil.GetJoinNewGuestNo();

                            //가입테이블에 넣을 쿼리 생성
                            System.IO.StringWriter sw_q = new System.IO.StringWriter();
                            sw_q.WriteLine("INSERT INTO NB_MemberData (join_time, level_code, " + sw_qry1 + ") VALUES ");
                            sw_q.Write("(GETDATE(), '" + sLevelCode + "', ");
                            // Values are single-quoted with embedded quotes doubled, e.g. O'Neil
                            // becomes 'O''Neil'; DBNull is written as the SQL keyword null.
                            foreach (object o in arr_from_tar)
                            {
                                if (o.Equals(DBNull.Value))
                                {
                                    sw_q.Write("null,");
                                }
                                else
                                {
                                    sw_q.Write("'" + o.ToString().Replace("'", "''") + "', ");
                                }
                            }
                            sw_q.WriteLine("'" + NBUtil.GetJoinNewGuestNo() + "'");
                            sw_q.WriteLine(")");

                            int iExecCnt = 0;
                            string sErrMsg = string.Empty;

                            try
                            {
                                // The stored procedure returning "0" means the id is not yet a
                                // member. Any other result throws, and the catch records the row
                                // as a failure.
                                if (DBUtil.RunDBToScalar(CommandType.StoredProcedure, "nbsp_dup_chk_mem_id",
                                    new SqlParameter("@mem_id", dr[sKeyField].ToString())).Equals("0"))
                                {
                                    // Only this affected-row count decides success in finally. If
                                    // DoInputAddItem or DoInputLvlUp throws after the insert, the
                                    // row still counts as a success and the caught message is not
                                    // shown.
                                    iExecCnt = DBUtil.RunDBToNone(CommandType.Text, sw_q.ToString());

                                    //독자적으로 사용할 정보 등록
                                    DoInputAddItem(sNewGNo, sTBL, sKeyField, dr[sKeyField].ToString());
                                    if (!NBUtil.StrEmptyChk(sLvlUp))
                                    {
                                        DoInputLvlUp(sLvlUp, sNewGNo);
                                    }
                                }
                                else
                                {
                                    throw new Exception(dr[sKeyField].ToString() + "는 중복된 아이디 입니다.");
                                }
                            }
                            catch (Exception ex)
                            {
                                sErrMsg = ex.Message;
                            }
                            finally
                            {
                                // Failure messages are HTML-encoded, then joined with <br> into
                                // the literal.
                                if (iExecCnt > 0)
                                {
                                    ltr_success_cnt.Text = (int.Parse(ltr_success_cnt.Text) + 1).ToString();
                                }
                                else
                                {
                                    ltr_fail_cnt.Text = (int.Parse(ltr_fail_cnt.Text) + 1).ToString();
                                    ltr_fail_info.Text += HttpUtility.HtmlEncode(sErrMsg) + "<br>";
                                }
                            }
                        }
                    }
                    #endregion

                }
            }
        }

        /// <summary>
        /// Builds one script for all groups with a {GNO} placeholder, once per click, and reuses it
        /// for every member. Each group adds a delete followed by an insert, so two groups give
        /// four statements. With no groups it returns an empty string, and the level step is
        /// skipped.
        /// </summary>
        private string GetLvlUpdateQry()
        {
            string sRet = string.Empty;

            #region 승급 쿼리 생성

            string sGrpSql = "SELECT group_code, join_level FROM NB_GroupInfo ORDER BY group_code ASC";
            DataTable dt_grp = DBUtil.RunDBToDataTable(CommandType.Text, sGrpSql);
            if (dt_grp != null)
            {
                foreach (DataRow dr in dt_grp.Rows)
                {
                    sRet += "DELETE NB_UserLevelInGroup WHERE group_code = '" + dr["group_code"].ToString()
                        + "' AND guest_no = '{GNO}' \r\n";
                    sRet += "INSERT INTO NB_UserLevelInGroup (group_code, guest_no, level_code) VALUES ";
                    sRet += "('" + dr["group_code"].ToString() + "', '{GNO}', '" + dr["join_level"].ToString()
                        + "') \r\n";
                }
            }

            #endregion
            
            return sRet;
        }

        private void DoInputLvlUp(string sLvlQry, string sGuestNo)
        {
            // Every {GNO} placeholder is filled with the same guest number, and the whole script
            // runs as one batch.
            string sQry = sLvlQry.Replace("{GNO}", sGuestNo);
            
            DBUtil.RunDBToNone(CommandType.Text, sQry);
        }

        /// <summary>
        /// For each additional-item mapping, reads that mapping's tar_field from the source row
        /// whose key column equals sMatchIDValue. It stores the value under the mapping's src_field
        /// as add_item_code. The mappings are queried again for every member.
        /// </summary>
        private void DoInputAddItem(string sGNo, string sTarTable, string sMatchID, string sMatchIDValue)
        {
            #region 1. 독자적인 항목 쿼리 생성
            string sAIQry = "SELECT src_field, tar_field FROM NB_JoinMatchTable WHERE add_item = '1'";
            DataSet aids = DBUtil.RunDBToDataSet(CommandType.Text, sAIQry);

            //일반 회원가입 테이블 쿼리용
            System.IO.StringWriter sw_ai = new System.IO.StringWriter();

            if (aids != null)
            {
                DataTable aidt = aids.Tables[0];

                if (aidt != null)
                {
                    foreach (DataRow dr in aidt.Rows)
                    {
                        //1. 타겟테이블에서 통합회원 추가 항목을 가져오는 쿼리 생성
                        string srctmpsql = "SELECT " + dr["tar_field"].ToString() + " FROM " + sTarTable + " WHERE " + sMatchID + " = '" + sMatchIDValue.Replace("'", "''") + "'";
                        // A null scalar, when no row or no value is found, is stored as an empty
                        // string by the null-coalescing below.
                        string srctmpResult = DBUtil.RunDBToScalar(CommandType.Text, srctmpsql);

                        //3. INSERT INTO 쿼리 생성
                        sw_ai = new System.IO.StringWriter();
                        sw_ai.WriteLine("INSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES ");
                        sw_ai.Write("(");
                        sw_ai.Write("'" + sGNo + "', '" + dr["src_field"].ToString() + "', '" + (srctmpResult ?? string.Empty).Replace("'", "''") + "'");
                        sw_ai.WriteLine(")");

                        //4. 쿼리 실행
                        try
                        {
                            // Errors are swallowed per item, so one failed item neither stops the
                            // remaining items nor marks the member as failed.
                            DBUtil.RunDBToNone(CommandType.Text, sw_ai.ToString());
                        }
                        catch
                        {
                        }
                    }
                    #endregion
                }
            }
        }
    }
}
