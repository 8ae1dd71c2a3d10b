/*
 * Runs a database upgrade from a web page: on first load it asks the VerCheck web service for an
 * upgrade script matching the application and database versions and shows it in a text box, and a
 * button click runs that script through NBAdminUtil.InstallQryExec. After a successful run,
 * DoLevelUpdate turns the per-group and per-board level flag tables into generated level and role
 * rows when the version read at page load was 1.5.000, then drops the old tables. A separate link
 * moves each board's two inline attachment slots into a per-board NB_FileData_ table created from
 * an XML template, then drops the old columns. Page_Load reads the versions on every request
 * before any click handler runs, so the handlers see the database version from before the script
 * ran. Values placed in the generated INSERT and ALTER statements are escaped by SqlStr, and table
 * names are bracket-quoted by SqlTable.
 */
namespace SydeNix.PelmeLorUpgrade {
    using System;
    using System.Data;
    using System.Xml;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using BoardLib;
    using System.IO;
    using System.Data.SqlClient;

    /// <summary>
    /// SysUpgrade에 대한 요약 설명입니다.
    /// </summary>
    public class SysUpgrade : System.Web.UI.Page {
        protected System.Web.UI.WebControls.TextBox txt_proc_qry;
        protected System.Web.UI.WebControls.ImageButton imgbtn_start_proc;
        protected System.Web.UI.WebControls.LinkButton lnk_spl_upgrade;
        protected System.Web.UI.WebControls.Panel pnl_file_up;
        /// <summary>
        /// Both version strings are filled in Page_Load on every request, postbacks included, so
        /// the click handlers read the values fetched on that same request.
        /// </summary>
        string sAppVer = string.Empty;
        string sDBVer = string.Empty;

        private void Page_Load(object sender, System.EventArgs e) {
            try {
                sAppVer = VersionInfo.GetAppVersion();
                sDBVer = VersionInfo.GetDbVersion();
                // The comparison is between strings, not numbers, so "0.9.500" sorts before
                // "1.0.000" and shows the panel, while "1.5.000" hides it; a null database version
                // also hides it.
                if (sDBVer != null && sDBVer.CompareTo("1.0.000") < 0)
                {
                    pnl_file_up.Visible = true;
                }
                else
                {
                    pnl_file_up.Visible = false;
                }

                // The script is fetched only on the first request; on a postback the text box
                // keeps its posted text, and that text is what the start button later runs.
                if (!this.IsPostBack) {
                    // 업그레이드 쿼리를 가지고 온다.
                    GetProcQry();
                }
            } catch (Exception ex) {
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent attaches the Click and Load handlers before base.OnInit, so they are
        /// in place when the page raises Load and the postback events.
        /// </summary>
        override protected void OnInit(EventArgs e) {
            //
            // CODEGEN: 이 호출은 ASP.NET Web Form 디자이너에 필요합니다.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent() {
            this.imgbtn_start_proc.Click += new ImageClickEventHandler(imgbtn_start_proc_Click);
            this.lnk_spl_upgrade.Click += new EventHandler(lnk_spl_upgrade_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// Makes a value usable inside a single-quoted SQL literal by doubling each quote, so
        /// O'Neil becomes O''Neil; null gives an empty string, and so does DBNull through its
        /// ToString.
        /// </summary>
        private static string SqlStr(object value) {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Builds a bracket-quoted table name from a prefix and a board number and doubles any
        /// closing bracket, so ("NB_FileData_", 7) gives [NB_FileData_7].
        /// </summary>
        private static string SqlTable(string prefix, object boardNo) {
            return "[" + (prefix + (boardNo == null ? string.Empty : boardNo.ToString())).Replace("]", "]]") + "]";
        }

        /// <summary>
        /// DB 업그레이드 쿼리를 가지고 온다.
        /// </summary>
        private void GetProcQry() {
            try {
                VerCheck.VerCheck ws = null;

                // A failure while building the proxy is swallowed and leaves ws null, which leads
                // to the exception below that the outer catch shows as an alert.
                try {
                    ws = new VerCheck.VerCheck();
                } catch { }

                if (ws != null) {
                    string qry = ws.GetUpgradeQry(sAppVer, sDBVer);

                    if (!(qry == null)) {
                        // A reply counts as a script only when it is longer than three characters
                        // and does not start with "Err"; anything else shows the retry message and
                        // hides the start button, so no reply that fails this test can be run.
                        if (qry.Length > 3 && !qry.StartsWith("Err")) {
                            // 업그레이드 쿼리가 정상적으로 성공했을때...
                            txt_proc_qry.Text = qry;
                            imgbtn_start_proc.Visible = true;
                        } else {
                            // 업그레이드 쿼리가 실패 했을때...
                            txt_proc_qry.Text = "DB 업그레이드 쿼리를 가지고 오는데 오류가 있었습니다." + "\n\n" + "다시한번 시도해 주세요.";
                            imgbtn_start_proc.Visible = false;
                        }
                    } else {
                        txt_proc_qry.Text = "DB 업그레이드 쿼리를 가지고 오는데 오류가 있었습니다." + "\n\n" + "다시한번 시도해 주세요.";
                        imgbtn_start_proc.Visible = false;
                    }
                } else {
                    // Thrown here so the outer catch shows the "web service unreachable" text
                    // through the same alert path as other errors.
                    throw new Exception(
                                    "웹서비스에 접근할 수 없습니다."
                        );
                }
            } catch (Exception ex) {
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// Runs the text currently in the box, then updates level data, then redirects to
        /// ../Default.aspx; every failure ends in an alert on this page instead of the redirect.
        /// </summary>
        private void imgbtn_start_proc_Click(object sender, ImageClickEventArgs e) {
            try {
                if (!NBUtil.StrEmptyChk(txt_proc_qry.Text)) {
                    // DoLevelUpdate runs only after InstallQryExec returns true, so the level
                    // migration never runs on top of a failed script.
                    if (NBAdminUtil.InstallQryExec(txt_proc_qry.Text)) {
                        // 버전 정보를 업데이트 한다.
                        this.DoLevelUpdate();

                        NBCmnUtil.ViewMsgGoUrl(this.Page, "../Default.aspx", "DB 업그레이드에 성공 하였습니다.");
                    } else {
                        NBCmnUtil.ViewAlertMsg(this.Page, @"DB 업그레이드 작업이 실패 하였습니다.\n\n" +
                                "DB 연결 정보와 실행 쿼리를 다시한번 확인해 주세요."
                        );
                    }
                } else {
                    NBCmnUtil.ViewAlertMsg(this.Page, "실행할 DB 업그레이드 쿼리가 없습니다.");
                }

            } catch (Exception ex) {
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
        }

        /// <summary>
        /// Works only when the database version read before the script ran was exactly "1.5.000";
        /// for any other version it does nothing.
        /// </summary>
        private void DoLevelUpdate() {
            if (sDBVer.Equals("1.5.000"))
            {
                StringWriter sWrite = new StringWriter();

                // For each group, writes ten NB_GroupUserLevel rows with codes "01" to "10" and
                // names "Level 1" to "Level 10"; all the INSERTs go into one batch that is sent at
                // the end.
                DataTable dt0 = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT group_code FROM NB_GroupInfo ORDER BY group_code ASC");
                string strtmp = string.Empty;
                int nCnt = 9;
                // LEVEL 10 개는 기본으로 만들어줘야 한다.
                foreach (DataRow dr0 in dt0.Rows)
                {
                    strtmp = string.Empty;
                    nCnt = 9;
                    // The priority counts down as i counts up: at i = 1, nCnt is 9 and the
                    // priority is 10; at i = 10, nCnt is 0, the priority is 1, and not_member is
                    // '1', the only row in each group with that value.
                    for (int i = 1; i < 11; i++)
                    {
                        if (i.Equals(10))
                        {
                            strtmp = "1";
                        }
                        else
                        {
                            strtmp = "0";
                        }
                        sWrite.Write("INSERT INTO NB_GroupUserLevel (group_code, level_code, level_name, priority, not_member) VALUES");
                        sWrite.WriteLine("('" + SqlStr(dr0["group_code"]) + "', '" + i.ToString().PadLeft(2, '0') + "', 'Level " + i.ToString() + "', " + (nCnt + 1) + ", '" + strtmp + "')");
                        nCnt--;
                    }
                }

                // The first two columns of each NB_GroupLevelCfg row are written as group_code and
                // level_code, and columns 2 to 16 are read as on/off flags.
                DataTable dt1 = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT * FROM NB_GroupLevelCfg ORDER BY group_code ASC, level_code ASC");
                string strLevel = string.Empty;

                foreach (DataRow dr1 in dt1.Rows)
                {
                    object[] oItem = dr1.ItemArray;
                    for (int i = 2; i < 17; i++)
                    {
                        strLevel = string.Empty;
                        // Only a cell whose text is exactly "1" counts; DBNull turns into an empty
                        // string and is skipped.
                        if (oItem[i] != null && oItem[i].ToString().Equals("1")) {
                            // The fifteen flag columns map in order to role codes 001 to 003, 005,
                            // and 007 to 017, which skips 004 and 006; those two, together with
                            // 018 and 019, are added for every row below, so each of the codes 001
                            // to 019 has exactly one source.
                            switch(i){
                                case 2:
                                    strLevel = "001";
                                    break;
                                case 3:
                                    strLevel = "002";
                                    break;
                                case 4:
                                    strLevel = "003";
                                    break;
                                case 5:
                                    strLevel = "005";
                                    break;
                                case 6:
                                    strLevel = "007";
                                    break;
                                case 7:
                                    strLevel = "008";
                                    break;
                                case 8:
                                    strLevel = "009";
                                    break;
                                case 9:
                                    strLevel = "010";
                                    break;
                                case 10:
                                    strLevel = "011";
                                    break;
                                case 11:
                                    strLevel = "012";
                                    break;
                                case 12:
                                    strLevel = "013";
                                    break;
                                case 13:
                                    strLevel = "014";
                                    break;
                                case 14:
                                    strLevel = "015";
                                    break;
                                case 15:
                                    strLevel = "016";
                                    break;
                                case 16:
                                    strLevel = "017";
                                    break;
                            }
                        }

                        if (!NBUtil.StrEmptyChk(strLevel)) {
                            sWrite.Write("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES");
                            sWrite.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '" + strLevel + "')");
                        }
                    }

                    // These four INSERTs are written for every level row whatever its flags, so
                    // each row produces between 4 and 19 detail rows.
                    sWrite.Write("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES");
                    sWrite.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '004')");

                    sWrite.Write("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES");
                    sWrite.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '006')");

                    sWrite.Write("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES");
                    sWrite.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '018')");

                    sWrite.Write("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES");
                    sWrite.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '019')");
                }

                // The group level rows and their detail rows go to the database in one call,
                // before the board section reads its own tables.
                DBUtil.RunDBToNone(CommandType.Text, sWrite.ToString());

                {

                    // 게시판도 일단 최소 레벨 10개는 만들어줘야 한다.
                    StringWriter sWrite2 = new StringWriter();
                    // Does the same for boards, taken from NB_BoardSet, and writes to
                    // NB_BoardUserLevel with the same code, name, priority and not_member pattern
                    // as the group section.
                    DataTable dt2_1 = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT board_no FROM NB_BoardSet ORDER BY board_no ASC");
                    string strtmp2 = string.Empty;
                    int nCnt2 = 9;

                    foreach (DataRow dr2_1 in dt2_1.Rows) {
                        strtmp2 = string.Empty;
                        nCnt2 = 9;

                        for (int i = 1; i < 11; i++)
                        {
                            if (i.Equals(10))
                            {
                                strtmp2 = "1";
                            }
                            else
                            {
                                strtmp2 = "0";
                            }
                            sWrite2.Write("INSERT INTO NB_BoardUserLevel (board_no, level_code, level_name, priority, not_member) VALUES");
                            sWrite2.WriteLine("('" + SqlStr(dr2_1["board_no"]) + "', '" + i.ToString().PadLeft(2, '0') + "', 'Level " + i.ToString() + "', " + (nCnt2 + 1) + ", '" + strtmp2 + "')");
                            nCnt2--;
                        }
                    }

                    DataTable dt2 = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT * FROM NB_LevelCfg ORDER BY board_no ASC, level_code ASC");
                    string strLevel2 = string.Empty;

                    // Uses the same column-to-role mapping and the same four fixed role codes as
                    // the group section, here read from NB_LevelCfg rows keyed by board_no and
                    // level_code.
                    foreach (DataRow dr2 in dt2.Rows) {
                        object[] oItem = dr2.ItemArray;
                        for (int i = 2; i < 17; i++) {
                            strLevel2 = string.Empty;
                            if (oItem[i] != null && oItem[i].ToString().Equals("1")) {
                                switch (i) {
                                    case 2:
                                        strLevel2 = "001";
                                        break;
                                    case 3:
                                        strLevel2 = "002";
                                        break;
                                    case 4:
                                        strLevel2 = "003";
                                        break;
                                    case 5:
                                        strLevel2 = "005";
                                        break;
                                    case 6:
                                        strLevel2 = "007";
                                        break;
                                    case 7:
                                        strLevel2 = "008";
                                        break;
                                    case 8:
                                        strLevel2 = "009";
                                        break;
                                    case 9:
                                        strLevel2 = "010";
                                        break;
                                    case 10:
                                        strLevel2 = "011";
                                        break;
                                    case 11:
                                        strLevel2 = "012";
                                        break;
                                    case 12:
                                        strLevel2 = "013";
                                        break;
                                    case 13:
                                        strLevel2 = "014";
                                        break;
                                    case 14:
                                        strLevel2 = "015";
                                        break;
                                    case 15:
                                        strLevel2 = "016";
                                        break;
                                    case 16:
                                        strLevel2 = "017";
                                        break;
                                }
                            }

                            if (!NBUtil.StrEmptyChk(strLevel2)) {
                                sWrite2.Write("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES");
                                sWrite2.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '" + strLevel2 + "')");
                            }
                        }

                        sWrite2.Write("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES");
                        sWrite2.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '004')");

                        sWrite2.Write("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES");
                        sWrite2.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '006')");

                        sWrite2.Write("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES");
                        sWrite2.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '018')");

                        sWrite2.Write("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES");
                        sWrite2.WriteLine("('" + SqlStr(oItem[0]) + "', '" + SqlStr(oItem[1]) + "', '019')");
                    }

                    DBUtil.RunDBToNone(CommandType.Text, sWrite2.ToString());

                    // Rebuilds group membership: the DELETE empties NB_UserLevelInGroup, then for
                    // each group every NB_MemberData row is copied with its guest_no and
                    // level_code, so each member appears once in every group.
                    DataTable dt3 = DBUtil.RunDBToDataTable(CommandType.Text, "SELECT group_code FROM NB_GroupInfo ORDER BY group_code ASC");

                        StringWriter sWrite3 = new StringWriter();

                    sWrite3.WriteLine("DELETE NB_UserLevelInGroup");
                    foreach (DataRow dr3 in dt3.Rows)
                    {
                        sWrite3.WriteLine("INSERT INTO NB_UserLevelInGroup (group_code, guest_no, level_code) SELECT '" + SqlStr(dr3["group_code"]) + "', guest_no, level_code FROM NB_MemberData");
                    }

                    DBUtil.RunDBToNone(CommandType.Text, sWrite3.ToString());


                    // The two old flag tables are dropped only after both batches above have read
                    // them and run; moving these drops earlier would make the SELECT * queries
                    // fail.
                    string strDrop = "DROP TABLE NB_LevelCfg";
                    DBUtil.RunDBToNone(CommandType.Text, strDrop);

                    strDrop = "DROP TABLE NB_GroupLevelCfg";
                    DBUtil.RunDBToNone(CommandType.Text, strDrop);
                }
            }
        }

        /// <summary>
        /// Reads the board list from NB_BoardCfg, then for each board creates its file table,
        /// copies the two attachment slots into it, and drops the old slot columns, in that order,
        /// because the copy reads those columns.
        /// </summary>
        private void lnk_spl_upgrade_Click(object sender, EventArgs e) {
            SqlConnection sqlCon = null;

            try
            {
                // One connection object is used for every command here; it is closed after each
                // call and disposed in the finally block.
                DBUtil.DBConnection(ref sqlCon);

                DataSet dsBoard = SqlHelper.ExecuteDataset(sqlCon, CommandType.Text, "SELECT board_no FROM NB_BoardCfg ORDER BY board_no ASC");
                DataTable dtBoard = dsBoard.Tables[0];
                sqlCon.Close();

                if (dtBoard.Rows.Count > 0)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    // The file-table script comes from the XML template, and its #BoardNo#
                    // placeholder is replaced with each board number before it runs.
                    xmlDoc.Load(Server.MapPath(@"../CfgXml/TableCreate.xml"));

                    XmlNode oNode_0 = xmlDoc.SelectSingleNode("BoardCreate/TableCreate/Table[@Name='NB_FileData_']");

                    foreach (DataRow dr in dtBoard.Rows)
                    {
                        // 첨부파일 테이블을 생성 한다.
                        string strQry = oNode_0.InnerText.Replace("#BoardNo#", dr["board_no"].ToString());
                        // The per-board NB_FileData_ table has to exist before the two INSERT ...
                        // SELECT statements below write into it.
                        SqlHelper.ExecuteNonQuery(sqlCon, CommandType.Text, strQry);
                        sqlCon.Close();

                        // 첨부파일 데이터를 첨부파일 테이블로 옮긴다.
                        string strFileInsert_1 = "INSERT INTO " + SqlTable("NB_FileData_", dr["board_no"]);
                        strFileInsert_1 += " (idx_no, fidx_no, file_name, file_ext, file_down, file_size) ";
                        // Slot 1 is copied with fidx_no 1 and slot 2 below with fidx_no 2, and a
                        // dot is put before the stored extension, so f1_ext 'jpg' becomes '.jpg';
                        // every post produces two rows, one per slot.
                        strFileInsert_1 += " SELECT idx_no, 1, f1_name, '.' + f1_ext, f1_downs, f1_size FROM " + SqlTable("NB_BoardData_", dr["board_no"]);

                        SqlHelper.ExecuteNonQuery(sqlCon, CommandType.Text, strFileInsert_1);
                        sqlCon.Close();

                        string strFileInsert_2 = "INSERT INTO " + SqlTable("NB_FileData_", dr["board_no"]);
                        strFileInsert_2 += " (idx_no, fidx_no, file_name, file_ext, file_down, file_size) ";
                        strFileInsert_2 += " SELECT idx_no, 2, f2_name, '.' + f2_ext, f2_downs, f2_size FROM " + SqlTable("NB_BoardData_", dr["board_no"]);

                        SqlHelper.ExecuteNonQuery(sqlCon, CommandType.Text, strFileInsert_2);
                        sqlCon.Close();

                        // 기존 첨부파일 관련 컬럼을 삭제한다.
                        string strDropColumn = "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        // All nine column drops go into one batch of ALTER TABLE statements
                        // separated by line breaks, sent after both copies have read the f1_ and
                        // f2_ columns.
                        strDropColumn += " DROP COLUMN seq_no \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f1_name \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f1_ext \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f1_downs \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f1_size \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f2_name \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f2_ext \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f2_downs \r\n";
                        strDropColumn += "ALTER TABLE " + SqlTable("NB_BoardData_", dr["board_no"]);
                        strDropColumn += " DROP COLUMN f2_size \r\n";

                       SqlHelper.ExecuteNonQuery(sqlCon, CommandType.Text, strDropColumn);
                        sqlCon.Close();
                    }
                }

                // The completion alert appears even when NB_BoardCfg has no rows and nothing was
                // changed.
                NBCmnUtil.ViewAlertMsg(this.Page, "작업 완료");
            }
            catch (Exception ex)
            {
                NBCmnUtil.ViewAlertMsg(this.Page, ex.Message);
            }
            finally
            {
                // Runs whether or not an error happened, so the connection opened above is
                // released on every path.
                DBUtil.DBConnDispose(ref sqlCon);
            }
        }
    }
}
