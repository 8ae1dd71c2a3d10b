/*
 * Static helpers behind a web bulletin board: they load a board's settings from SQL Server into a
 * CurBoardCfg, build list and paging HTML by replacing design tags in skin template files, build
 * Board.aspx links, and handle login cookies, file upload and download, post checks and extra
 * member fields. A page typically fills a PageQryStr with RequestQryLoad and a CurBoardCfg with
 * GetData_BoardCfg, then passes both to BoardListBind, GetPagingStr, GetBtnViewSet and the link
 * builders. Permission checks go through chkLvlRole and isAdminLogin, which read the MBNO cookie
 * and the role-code list stored in bps_level_info. Database and upload-path settings live in a
 * config file that MKBoardCfgFile writes and GetFileToXmlDoc and GetConfigStr read back. The class
 * keeps no fields, so all state travels in cookies, the config file, the database and the structs
 * passed by ref.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Mail;
using System.Xml;
using System.Data.SqlClient;
using BoardLib;
namespace BoardLib {
	/// <summary>
	/// NBUtil에 대한 요약 설명입니다.
	/// </summary>
	public class NBUtil {
		/// <summary>
		/// Creates an instance with no state; every member shown is static and is called through
		/// the class name.
		/// </summary>
		public NBUtil() {
		}

		//###################################################
		// 초기 데이터 데이터 베이스에서 가져오기

        /// <summary>
        /// 삭제 가능 유무를 확인한다.
        /// </summary>
        public static bool DeleteOk(string sBoardNo, string sIdxNo) {
            // Either returns true or throws: replies blocking the delete, a post that affects no
            // rows, and database errors all surface as exceptions, so callers must catch to show
            // the reason.
            bool bRtnVal = false;
            SqlConnection oConn = null;

            try {
                // DBConnection fills oConn, and the finally block always hands it to
                // DBConnDispose, even when a check below throws.
                DBUtil.DBConnection(ref oConn);
                StringWriter sbQryText = null;

                sbQryText = new StringWriter();
                // The first batch copies the post's thread number and both level values into T-SQL
                // variables so the second SELECT can look one level below it without a second
                // round trip.
                sbQryText.WriteLine("DECLARE @nLevelNo1 int,");
                sbQryText.WriteLine("\t@nLevelNo2 int,");
                sbQryText.WriteLine("\t@nRefNo int ");
                sbQryText.WriteLine("SELECT @nLevelNo1 = level_no1, @nLevelNo2 = level_no2, @nRefNo = ref_no");
                // Each board has its own tables, named by appending the board number, e.g. board
                // "3" reads NB_BoardData_3.
                sbQryText.WriteLine("\tFROM NB_BoardData_{0}", sBoardNo);
                sbQryText.WriteLine("\tWHERE idx_no = @idx_no");

                // Counts direct replies: rows in the same thread whose two level values are each
                // one higher. A post at levels 0 and 0 in thread 7 is blocked by a row with ref_no
                // 7 and levels 1 and 1.
                sbQryText.WriteLine("SELECT COUNT(idx_no)");
                sbQryText.WriteLine("\tFROM NB_BoardData_{0}", sBoardNo);
                sbQryText.WriteLine("\tWHERE ref_no = @nRefNo AND level_no1 = @nLevelNo1 + 1 AND level_no2 = @nLevelNo2 + 1");

                // ExecuteScalar returns the first column of the first result set; the
                // variable-assigning SELECT returns no result set, so the value read is the reply
                // count.
                string sChk = SqlHelper.ExecuteScalar(oConn, CommandType.Text, sbQryText.ToString(), new SqlParameter("@idx_no", sIdxNo)).ToString();
                // Any reply stops the delete here, before any row or file is touched.
                if (int.Parse(sChk) > 0) {
                    throw new Exception("답변글이 있는 경우에는 게시물을 삭제 할 수 없습니다.");
                }
                sbQryText.Close();

                // Attachment names are read before the rows are deleted, because afterwards
                // nothing would record which files on disk belonged to this post.
                sbQryText = new StringWriter();
                sbQryText.WriteLine("SELECT file_name, file_ext FROM NB_FileData_{0} WHERE idx_no = @idx_no", sBoardNo);
                sbQryText.Close();

                DataSet oDS = SqlHelper.ExecuteDataset(oConn, CommandType.Text, sbQryText.ToString(), new SqlParameter("@idx_no", sIdxNo));
                DataTable oTable = oDS.Tables[0];

                string[] arrFileNames = new string[oTable.Rows.Count];
                for (int i = 0; i < oTable.Rows.Count; i++) {
                    // Name and extension are stored separately; concatenating them gives the file
                    // name on disk, e.g. "photo" and ".jpg" give "photo.jpg".
                    arrFileNames[i] = oTable.Rows[i]["file_name"].ToString() + oTable.Rows[i]["file_ext"].ToString();
                }

                oConn.Close();

                sbQryText = new StringWriter();
                // The three deletes run in one batch between BEGIN TRAN and COMMIT TRAN, so the
                // post, its attachment rows and its comments go together.
                sbQryText.WriteLine("BEGIN TRAN");
                sbQryText.WriteLine(" DELETE NB_BoardData_" + sBoardNo + " WHERE idx_no = @idx_no");
                sbQryText.WriteLine(" DELETE NB_FileData_" + sBoardNo + " WHERE idx_no = @idx_no");
                sbQryText.WriteLine(" DELETE NB_CommentData_" + sBoardNo + " WHERE idx_no = @idx_no");
                sbQryText.WriteLine("COMMIT TRAN");
                // ExecuteNonQuery returns the rows affected across the batch; files are removed
                // from disk only after the rows are gone, and zero rows is treated as a failure.
                if (SqlHelper.ExecuteNonQuery(oConn, CommandType.Text, sbQryText.ToString(), new SqlParameter("@idx_no", sIdxNo)) > 0) {
                    FileDelete(sBoardNo, arrFileNames);
                    bRtnVal = true;
                } else {
                    throw new Exception("게시물을 삭제하는 도중 오류가 발생하였습니다.");
                }
            } catch (Exception Err) {
                throw Err;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return bRtnVal;
        }

        /// <summary>
        /// 첨부 파일의 삭제를 처리한다.
        /// </summary>
        public static void FileDelete(string sBoardNo, string[] arr_del_files) {
            // Deletes each named file from the board's upload folder, built as the configured root
            // plus "\NB_BoardData_" and the board number; e.g. board "3" and "a.jpg" give
            // "<root>\NB_BoardData_3\a.jpg". Blank names and files not on disk are skipped.
            try {
                string sDelFilePath = string.Empty;
                // GetUploadRootPath reads the config file again on every call.
                string sUploadRootPath = GetUploadRootPath() + @"\NB_BoardData_" + sBoardNo;

                foreach (string delFile in arr_del_files) {
                    // Empty entries are common because callers pass arrays where some slots never
                    // held a file.
                    if (!StrEmptyChk(delFile)) {
                        sDelFilePath = sUploadRootPath.Trim() + @"\" + delFile;
                        // Any exception is swallowed by the empty catch, so a failed file delete
                        // never aborts the caller after the database rows are gone.
                        if (File.Exists(sDelFilePath)) {
                            File.Delete(sDelFilePath);
                        }
                    }
                }
            } catch {
            }
        }


		//###################################################
		// 게시판 초기 데이터 세팅

        /// <summary>
        /// 체크 박스 세팅
        /// </summary>
        public static void SetSearchStatus(NBLib.PageQryStr objQryStr, ref string sbChkName, ref string sbChkSubject, ref string sbChkContent, ref string sbSearchText) {
            // The three outputs are HTML attribute text, either "CHECKED" or empty, for the
            // writer, subject and content search check boxes. They are cleared first so values
            // left from an earlier call cannot leak through.
            sbChkName = string.Empty;
            sbChkSubject = string.Empty;
            sbChkContent = string.Empty;

            if (objQryStr.bSearchYN == true) {
                // The option value is checked through ChkBitFlag against 1, 2 and 4, the same
                // three values BoardListBind and GetPagingStr use to choose the writer, subject
                // and content search patterns.
                if (NBCmnUtil.ChkBitFlag(objQryStr.nSearchOpt.ToString(), 1) == true) {
                    sbChkName = "CHECKED";
                }
                if (NBCmnUtil.ChkBitFlag(objQryStr.nSearchOpt.ToString(), 2) == true) {
                    sbChkSubject = "CHECKED";
                }
                if (NBCmnUtil.ChkBitFlag(objQryStr.nSearchOpt.ToString(), 4) == true) {
                    sbChkContent = "CHECKED";
                }
                // When a search is flagged but none of the three options is set, subject is
                // checked so the form always shows one active option.
                if (!sbChkName.Equals("CHECKED") && !sbChkSubject.Equals("CHECKED") && !sbChkContent.Equals("CHECKED")) {
                    sbChkSubject = "CHECKED";
                }
                // The search text is copied only while searching; otherwise the caller's variable
                // keeps whatever it already held.
                sbSearchText = objQryStr.sSearchTxt;
            } else {
                // With no search active the form defaults to searching by subject.
                sbChkSubject = "CHECKED";
            }
        }

        /// <summary>
        /// 게시판 컬럼 설정에 따른 화면 표시 설정
        /// </summary>
        public static void SetListColumnDisplaySetting(int nRowsCnt, HtmlTable BoardListTbl, NBLib.CurBoardCfg objBoardCfg) {
            // The value 1 is passed to ChkBitFlag for every column setting, so each bnc_* field is
            // read against the same list-view flag value.
            int nListFlagVal = 1;

            // 관리자 유무 체크
            bool SelectFlag = false;
            // The select column is shown to board admins; chkLvlRole also returns true for any
            // login that isAdminLogin accepts.
            if (chkLvlRole(objBoardCfg.bps_level_info, NBLib.UserLvlRole.BoardAdmin)) {
                SelectFlag = true;
            }

            // 게시물번호 사용 여부
            bool NumFlag = false;
            // Each column flag is computed once and then applied both to its header cell and to
            // that column's cell in every row below.
            if (NBCmnUtil.ChkBitFlag(objBoardCfg.bnc_listrownum_use, nListFlagVal)) {
                NumFlag = true;
            }

            // 파일 업/다운 사용 여부
            bool FileFlag = false;
            // The file column uses the plain "1" test in isUseChk rather than the flag test used
            // for the other columns.
            if (isUseChk(objBoardCfg.bnc_fileupdown_use)) {
                FileFlag = true;
            }

            // 작성자 표시 여부
            bool WriterFlag = false;
            if (NBCmnUtil.ChkBitFlag(objBoardCfg.bnc_write_viewtype, nListFlagVal)) {
                WriterFlag = true;
            }

            // 작성일 표시 여부
            bool WriteDayFlag = false;
            if (NBCmnUtil.ChkBitFlag(objBoardCfg.bnc_wdate_use, nListFlagVal)) {
                WriteDayFlag = true;
            }

            // 읽은수 표시 여부
            bool ReadCntFlag = false;
            if (NBCmnUtil.ChkBitFlag(objBoardCfg.bnc_hit_use, nListFlagVal)) {
                ReadCntFlag = true;
            }

            // 추천수 표시 여부
            bool GoodCntFlag = false;
            if (NBCmnUtil.ChkBitFlag(objBoardCfg.bnc_good_use, nListFlagVal)) {
                GoodCntFlag = true;
            }

            // 조회 설정
            HtmlTableCell oHTMLCell;
            
            // 헤더 텍스트 설정
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Select");
            // A cell missing from the template makes FindControl return null and is skipped, so a
            // skin may leave out any column.
            if (oHTMLCell != null) {
                oHTMLCell.Visible = SelectFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Number");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = NumFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_File");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = FileFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Writer");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = WriterFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Writeday");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = WriteDayFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Hit");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = ReadCntFlag;
            }
            oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("HTTdHeader_Good");
            if (oHTMLCell != null) {
                oHTMLCell.Visible = GoodCntFlag;
            }

            // 입력 ROW 설정
            for (int n = 0; n < nRowsCnt; n++) {
                // Row cells are found by the name "BoardList_<column>_<n>"; with nRowsCnt 3 the
                // loop touches suffixes _0, _1 and _2.
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Select_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = SelectFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Number_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = NumFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_File_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = FileFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Writer_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = WriterFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Writeday_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = WriteDayFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Hit_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = ReadCntFlag;
                }
                oHTMLCell = (HtmlTableCell)BoardListTbl.FindControl("BoardList_Good_" + n.ToString());
                if (oHTMLCell != null) {
                    oHTMLCell.Visible = GoodCntFlag;
                }
            }
        }

        /// <summary>
        /// 게시판 테이블의 폭과 정렬 정보를 세팅
        /// </summary>
        public static void SetBoardListTblCfg(NBLib.CurBoardCfg mBoardCfg, System.Web.UI.HtmlControls.HtmlTable OuterTbl) {
            // A null table is ignored, so callers may pass a table the current page does not
            // contain.
            if (OuterTbl != null) {                
                // A blank width falls back to the full width of the container.
                if (StrEmptyChk(mBoardCfg.bnd_board_width) == true) {
                    OuterTbl.Style["width"] = "100%";
                } else {
                    // Values up to 100 are treated as percentages and larger ones are copied as
                    // given: "80" becomes "80%" and "760" stays "760". int.Parse throws when the
                    // stored width is not a number.
                    if (int.Parse(mBoardCfg.bnd_board_width) <= 100) {
                        OuterTbl.Style["width"] = mBoardCfg.bnd_board_width + "%";
                    } else {
                        OuterTbl.Style["width"] = mBoardCfg.bnd_board_width;
                    }
                }
                
                // The stored codes "1", "2" and "3" map to left, center and right; any other value
                // centers the table.
                switch (mBoardCfg.bnd_board_align) {
                    case "1" :
                        OuterTbl.Align = HorizontalAlign.Left.ToString();
                        break;
                    case "2" :
                        OuterTbl.Align = HorizontalAlign.Center.ToString();
                        break;
                    case "3" :
                        OuterTbl.Align = HorizontalAlign.Right.ToString();
                        break;
                    default :
                        OuterTbl.Align = HorizontalAlign.Center.ToString();
                        break;
                }
                
                // The background color is copied as stored, so an empty setting writes an empty
                // style value.
                OuterTbl.Style["background-color"] = mBoardCfg.bnd_boardbg_color;
            }
        }

        /// <summary>
        /// 각 전역 설정에 따른 하단 버튼 설정
        /// </summary>
        public static NBLib.PageBtnView GetBtnViewSet(NBLib.CurBoardCfg objBoardCfg) {
            // Every button starts hidden, so only the conditions below can turn any of them on.
            NBLib.PageBtnView objBtnView = new NBLib.PageBtnView();
            objBtnView.admin_btn = false;
            objBtnView.home_btn = false;
            objBtnView.write_btn = false;
            objBtnView.myinfo_btn = false;
            objBtnView.login_btn = false;
            objBtnView.signup_btn = false;
            objBtnView.logout_btn = false;
            objBtnView.memo_box = false;
            objBtnView.replay_btn = false;
            objBtnView.delete_btn = false;
            objBtnView.listen_btn = false;
            objBtnView.rss_btn = false;

            // 관리자 버튼 보이기
            if (isUseChk(objBoardCfg.bnc_adminbtn_use)) {
                // The admin button depends only on the board setting, not on who is logged in.
                objBtnView.admin_btn = true;
            }               
            // 홈으로 버튼 보이기
            if (isUseChk(objBoardCfg.bnc_homebtn_use) && !StrEmptyChk(objBoardCfg.bnc_homebtn_url)) {
                // The home button needs both the flag and a non-blank target URL.
                objBtnView.home_btn = true;
            }               
            // 글쓰기 버튼 보이기
            if (chkLvlRole(objBoardCfg.bps_level_info, NBLib.UserLvlRole.WriteModify)) {
                // The write button follows the WriteModify role alone; admins pass chkLvlRole
                // regardless of the list.
                objBtnView.write_btn = true;
            }               
            // The login-related buttons are considered only on member boards.
            if (isUseChk(objBoardCfg.bnc_memboard_use)) {
                // A logged-in member sees my-info and logout, while a visitor sees login and
                // sign-up instead.
                if (isLogin()) {
                    objBtnView.myinfo_btn = true;
                } else {
                    objBtnView.login_btn = true;
                    objBtnView.signup_btn = true;
                }
                if (isLogin()) {
                    objBtnView.logout_btn = true;
                }
            }
            // 로그인 사용자 메모지 보이기
            if (isLogin() && isUseChk(objBoardCfg.bnc_memo_use)) {
                // The memo box needs both a login and the memo setting.
                objBtnView.memo_box = true;
            }
            // 답글쓰기 버튼 보이기
            if (isUseChk(objBoardCfg.bnc_reply_use) && chkLvlRole(objBoardCfg.bps_level_info, NBLib.UserLvlRole.ReplyWrite)) {
                // Replies need the board to allow them and the user to hold the ReplyWrite role.
                objBtnView.replay_btn = true;
            }               
            // 삭제하기 버튼 보이기
            if (chkLvlRole(objBoardCfg.bps_level_info, NBLib.UserLvlRole.ContentDel)) {
                objBtnView.delete_btn = true;
            }               
            // 모두 듣기 버튼 보이기
            if (isUseChk(objBoardCfg.bnc_musicboard_use) && chkLvlRole(objBoardCfg.bps_level_info, NBLib.UserLvlRole.ListenMusic)) {
                // The play-all button needs a music board and the ListenMusic role.
                objBtnView.listen_btn = true;
            }
            // RSS 버튼 보이기
            if (isUseChk(objBoardCfg.bnc_rssbtn_use)) {
                // The RSS button follows the board setting only.
                objBtnView.rss_btn = true;
            }
            
            return objBtnView;
        }
        
        /// <summary>
        /// 게시판 내용보기 방식 결정
        /// </summary>
        public static void SetDisplayType(ref string sBindCont, string sDisplayType, string sContent) {
            // Chooses how post content is shown: "1" treats it as plain text, "2" passes it
            // through as HTML, "3" treats sContent as a file path and shows that file's text, and
            // any other value gives an empty string.
            switch (sDisplayType) {
                case "1" :
                    // Plain text is HTML-encoded before line breaks become <br>, so "a<b\r\nc"
                    // becomes "a&lt;b<br>c" and the inserted tags are the only markup left.
                    sBindCont = HttpContext.Current.Server.HtmlEncode(sContent).Replace("\r\n", "<br>");
                    break;
                case "2" :
                    sBindCont = sContent;
                    break;
                case "3" :
                    sBindCont = NBCmnUtil.TextFileRead(sContent);
                    break;
                default :
                    sBindCont = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Returns null, not an empty collection, when the source text is blank, so callers must
        /// check before reading Count.
        /// </summary>
        public static MatchCollection GetUpFileTag(string sSrcTxt) {
            MatchCollection mc = null;
            if (!StrEmptyChk(sSrcTxt)) {
                // The token form is "#FileViewLink_" followed by one or more digits and a closing
                // "#", e.g. "#FileViewLink_12#".
                Regex r = new Regex("#FileViewLink_[\\d]+#");
                // Backslashes are doubled before matching, so each Match's Index and Length refer
                // to the doubled text rather than to sSrcTxt.
                mc = r.Matches(sSrcTxt.Replace("\\", "\\\\"));
            }
            return mc;
        }

        /// <summary>
        /// Has the signature of a Regex MatchEvaluator; it wraps the matched text in a link that
        /// opens in a new window, using the text both as the target and as the label.
        /// </summary>
        public static string CapText(Match m) {
            return "<a href=\"" + m.Value + "\" target=\"_blank\">" + m.Value + "</a>";
        }

        /// <summary>
        /// 게시판의 설정 정보를 가져온다.
        /// </summary>
        public static void GetData_BoardCfg(ref NBLib.CurBoardCfg mBoardCfg, string gBoardNo, string gViewMode, string sPreviewMode) {
            // Fills mBoardCfg from queries run one after another on one connection: board set,
            // global settings, points, board options, design, then login or join design depending
            // on the view mode, and finally the user's role codes. A missing required row throws
            // with a message naming the data that could not be read.
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                // The query builder is tied to the board number and supplies the text queries for
                // the login design, join design and role lists below.
                BoardQryLib oQryLib = new BoardQryLib(gBoardNo);

                // 그룹 정보를 가져온다.
                bool bGroupCfgUse = false;
                // These two flags from the board-set row decide whether the board-option and
                // design procedures are called with group settings, through their @group_use
                // parameters.
                bool bGroupDesignUse = false;
                string sBoardName = string.Empty;

                // nbsp_get_boardset_data is the only source of the board name, which is copied
                // into bnc_board_name once the option row has been read.
                SqlDataReader oReader = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure,
                    "nbsp_get_boardset_data",
                    new SqlParameter("@board_no", gBoardNo)
                    );
                if (oReader.Read() == true) {
                    sBoardName = oReader["board_name"].ToString();
                    bGroupCfgUse = ConvStrToBool(oReader["groupboardcfg_use"].ToString());
                    bGroupDesignUse = ConvStrToBool(oReader["groupdesigncfg_use"].ToString());
                    ConvStrToBool(oReader["grouplevelcfg_use"].ToString());
                } else {
                    throw new Exception("BoardSet data can not read !!!");
                }
                // Each reader is closed before the next command because a SqlConnection allows
                // only one open reader at a time unless multiple active result sets are enabled;
                // the connection is closed too and reused by the next call.
                oReader.Close();
                oConn.Close();

                // 전역 및 포인트 정보를 가져온다.
                oReader = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure,
                    "nbsp_get_global_cfg",
                    (SqlParameter[])null
                    );
                if (oReader.Read() == true) {
                    // The session timeout is stored as a double, the type do_login and
                    // do_login_proc take for the cookie lifetime; a blank value becomes 0.
                    mBoardCfg.bgc_sess_timeout = Convert.ToDouble(ConvStrToInt(oReader["sess_timeout"].ToString()));
                    mBoardCfg.bgc_mempic_use = oReader["mempic_use"].ToString();
                    mBoardCfg.bgc_passfind_use = oReader["passfind_use"].ToString();
                    mBoardCfg.bgc_join_point = ConvStrToInt(oReader["join_point"].ToString());
                    mBoardCfg.bgc_login_point = ConvStrToInt(oReader["login_point"].ToString());
                    mBoardCfg.bgc_join_baseuse = oReader["join_baseuse"].ToString();
                } else {
                    throw new Exception("JoinItemCfg data can not read !!!");
                }
                oReader.Close();
                oConn.Close();

                // 포인트 정보를 구한다.
                oReader = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure,
                    "nbsp_get_point_data",
                    new SqlParameter("@board_no", gBoardNo)
                    );
                // Unlike the other steps, a missing point row does not throw; the three point
                // fields then keep whatever values the caller's struct already held.
                if (oReader.Read() == true) {
                    mBoardCfg.bpd_write_point = ConvStrToInt(oReader["write_point"].ToString());
                    mBoardCfg.bpd_cmmt_write_point = ConvStrToInt(oReader["cmmt_write_point"].ToString());
                    mBoardCfg.bpd_reply_write_point = ConvStrToInt(oReader["reply_write_point"].ToString());
                }
                oReader.Close();
                oConn.Close();

                // 게시판 전역 정보를 구한다
                oReader = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure,
                    "nbsp_get_board_cfg",
                    new SqlParameter("@group_use", ConvBoolToStr(bGroupCfgUse)),
                    new SqlParameter("@board_no", gBoardNo)
                    );
                if (oReader.Read() == true) {
                    // The fire thresholds pass through ConvStrToInt and back to text, so blank
                    // becomes "0" and a non-numeric value throws.
                    mBoardCfg.bnc_hitfire_cnt = ConvStrToInt(oReader["hitfire_cnt"].ToString()).ToString();
                    mBoardCfg.bnc_goodfire_cnt = ConvStrToInt(oReader["goodfire_cnt"].ToString()).ToString();
                    // Rows per page and page links per block fall back to "10" when the stored
                    // value is blank, zero or negative, because GetPagingStr divides by both and
                    // the list procedure takes the row count.
                    if (ConvStrToInt(oReader["listrow_cnt"].ToString()) <= 0) {
                        mBoardCfg.bnc_listrow_cnt = "10";
                    } else {
                        mBoardCfg.bnc_listrow_cnt = ConvStrToInt(oReader["listrow_cnt"].ToString()).ToString();
                    }
                    if (ConvStrToInt(oReader["pagingnum_cnt"].ToString()) <= 0) {
                        mBoardCfg.bnc_pagingnum_cnt = "10";
                    } else {
                        mBoardCfg.bnc_pagingnum_cnt = ConvStrToInt(oReader["pagingnum_cnt"].ToString()).ToString();
                    }
                    // The board name comes from the first query, not from the option row.
                    mBoardCfg.bnc_board_name = sBoardName;
                    mBoardCfg.bnc_newicon_term = oReader["newicon_term"].ToString();
                    mBoardCfg.bnc_updateicon_term = oReader["updateicon_term"].ToString();
                    mBoardCfg.bnc_homebtn_url = oReader["homebtn_url"].ToString();
                    mBoardCfg.bnc_write_viewtype = oReader["write_viewtype"].ToString();
                    mBoardCfg.bnc_writer_with_id = oReader["writer_with_id"].ToString();
                    mBoardCfg.bnc_subjectlen_cnt = oReader["subjectlen_cnt"].ToString();
                    mBoardCfg.bnc_fileup_size = oReader["fileup_size"].ToString();
                    mBoardCfg.bnc_fileup_ext_use = oReader["fileup_ext_use"].ToString();
                    mBoardCfg.bnc_fileup_ext = oReader["fileup_ext"].ToString();
                    mBoardCfg.bnc_badword_word = oReader["badword_word"].ToString();
                    mBoardCfg.bnc_use_htmltag = oReader["use_htmltag"].ToString();
                    mBoardCfg.bnc_cut_ip_use = oReader["cut_ip_use"].ToString();
                    mBoardCfg.bnc_cut_ip = oReader["cut_ip"].ToString();
                    mBoardCfg.bnc_writer_limit = oReader["writer_limit"].ToString();
                    mBoardCfg.bnc_cmmt_sort = oReader["cmmt_sort"].ToString();
                    mBoardCfg.bnc_list_imgview = oReader["list_imgview"].ToString();
                    mBoardCfg.bnc_list_imgview_width = oReader["list_imgview_width"].ToString();
                    mBoardCfg.bnc_list_imgview_height = oReader["list_imgview_height"].ToString();
                    mBoardCfg.bnc_img_thumb_width = oReader["img_thumb_width"].ToString();
                    mBoardCfg.bnc_img_thumb_height = oReader["img_thumb_height"].ToString();
                    mBoardCfg.bnc_file_up_cnt = oReader["file_up_cnt"].ToString();
                    mBoardCfg.bnc_reply_use = oReader["reply_use"].ToString();
                    mBoardCfg.bnc_cmmt_use = oReader["cmmt_use"].ToString();
                    mBoardCfg.bnc_good_use = oReader["good_use"].ToString();
                    mBoardCfg.bnc_replymail_use = oReader["replymail_use"].ToString();
                    mBoardCfg.bnc_cmmtmail_use = oReader["cmmtmail_use"].ToString();
                    mBoardCfg.bnc_agree_use = oReader["agree_use"].ToString();
                    mBoardCfg.bnc_hitfire_use = oReader["hitfire_use"].ToString();
                    mBoardCfg.bnc_goodfire_use = oReader["goodfire_use"].ToString();
                    mBoardCfg.bnc_notice_use = oReader["notice_use"].ToString();
                    mBoardCfg.bnc_private_use = oReader["private_use"].ToString();
                    mBoardCfg.bnc_previewcont_use = oReader["previewcont_use"].ToString();
                    mBoardCfg.bnc_category_use = oReader["category_use"].ToString();
                    mBoardCfg.bnc_memo_use = oReader["memo_use"].ToString();
                    mBoardCfg.bnc_html_use = oReader["html_use"].ToString();
                    mBoardCfg.bnc_badword_use = oReader["badword_use"].ToString();
                    mBoardCfg.bnc_sitelink_use = oReader["sitelink_use"].ToString();
                    mBoardCfg.bnc_fileupdown_use = oReader["fileupdown_use"].ToString();
                    mBoardCfg.bnc_sumview_use = oReader["sumview_use"].ToString();
                    mBoardCfg.bnc_autolink_use = oReader["autolink_use"].ToString();
                    mBoardCfg.bnc_view_userlevel = oReader["view_userlevel"].ToString();
                    mBoardCfg.bnc_homebtn_use = oReader["homebtn_use"].ToString();
                    mBoardCfg.bnc_listrownum_use = oReader["listrownum_use"].ToString();
                    mBoardCfg.bnc_listview_use = oReader["listview_use"].ToString();
                    mBoardCfg.bnc_homepage_use = oReader["homepage_use"].ToString();
                    mBoardCfg.bnc_wdate_use = oReader["wdate_use"].ToString();
                    mBoardCfg.bnc_email_use = oReader["email_use"].ToString();
                    mBoardCfg.bnc_hit_use = oReader["hit_use"].ToString();
                    mBoardCfg.bnc_ip_use = oReader["ip_use"].ToString();
                    mBoardCfg.bnc_replyview_use = oReader["replyview_use"].ToString();
                    mBoardCfg.bnc_memboard_use = oReader["memboard_use"].ToString();
                    mBoardCfg.bnc_write_alert = oReader["write_alert"].ToString();
                    mBoardCfg.bnc_cmmt_alert = oReader["cmmt_alert"].ToString();
                    mBoardCfg.bnc_default_cont = oReader["default_cont"].ToString();
                    mBoardCfg.bnc_afterlogin_url = oReader["afterlogin_url"].ToString();
                    mBoardCfg.bnc_afterwrite_url = oReader["afterwrite_url"].ToString();
                    mBoardCfg.bnc_afteredit_url = oReader["afteredit_url"].ToString();
                    mBoardCfg.bnc_musicboard_use = oReader["musicboard_use"].ToString();
                    mBoardCfg.bnc_musicplayer_skin = oReader["musicplayer_skin"].ToString();
                    mBoardCfg.bnc_voteboard_use = oReader["voteboard_use"].ToString();
                    mBoardCfg.bnc_revote_limit = oReader["revote_limit"].ToString();
                    mBoardCfg.bnc_adminbtn_use = oReader["adminbtn_use"].ToString();
                    mBoardCfg.bnc_rssbtn_use = oReader["rssbtn_use"].ToString();
                    mBoardCfg.bnc_async_update_use = oReader["async_update_use"].ToString(); 
                } else {
                    throw new Exception("BoardCfg data can not read !!!");
                }
                oReader.Close();
                oConn.Close();
                
                // 게시판 디자인 정보를 구한다
                oReader = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure,
                    "nbsp_get_design_cfg",
                    new SqlParameter("@group_use", ConvBoolToStr(bGroupDesignUse)),
                    new SqlParameter("@board_no", gBoardNo),
                    new SqlParameter("@preview", sPreviewMode)
                    );
                if (oReader.Read() == true) {
                    // A board without a skin cannot render, so a blank skin path throws before any
                    // design field is set.
                    if (StrEmptyChk(oReader["skin_path"].ToString()) == true) {
                        throw new Exception("게시판의 스킨이 선택되지 않았습니다.");
                    }

                    if (gViewMode.ToUpper().Equals("LOGIN") == false &&
                        gViewMode.ToUpper().Equals("MYINFO") == false &&
                        gViewMode.ToUpper().Equals("JOIN") == false) {
                        mBoardCfg.bnd_boardtitle_view = oReader["boardtitle_view"].ToString();
                        mBoardCfg.bnd_boardtitle_cont = oReader["boardtitle_cont"].ToString();
                        mBoardCfg.bnd_pagebg_color = oReader["pagebg_color"].ToString();
                        // Image paths are prefixed with the PelmeLorPath setting plus
                        // "/UserImages/"; when the column is empty the stored value is that prefix
                        // alone.
                        mBoardCfg.bnd_pagebg_img = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/UserImages/" + oReader["pagebg_img"].ToString();
                        mBoardCfg.bnd_header_type = oReader["header_type"].ToString();
                        mBoardCfg.bnd_header_cont = oReader["header_cont"].ToString();
                        mBoardCfg.bnd_copyright_type = oReader["copyright_type"].ToString();
                        mBoardCfg.bnd_copyright_cont = oReader["copyright_cont"].ToString();
                        mBoardCfg.bnd_tail_type = oReader["tail_type"].ToString();
                        mBoardCfg.bnd_tail_cont = oReader["tail_cont"].ToString();
                        mBoardCfg.bnd_sbar_style = oReader["sbar_style"].ToString();
                    }
                    // Skin files live under the PelmeLorPath setting plus
                    // "/SkinTemplates/BoardSkin/"; BoardListBind loads ListDesign.htm from here
                    // and the list and paging code build icon URLs from it.
                    mBoardCfg.bnd_skin_path = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/SkinTemplates/BoardSkin/" + oReader["skin_path"].ToString();
                    mBoardCfg.bnd_boardbg_color = oReader["boardbg_color"].ToString();
                    mBoardCfg.bnd_boardbg_img = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/UserImages/" + oReader["boardbg_img"].ToString();
                    mBoardCfg.bnd_board_width = oReader["board_width"].ToString();
                    mBoardCfg.bnd_board_align = oReader["board_align"].ToString();
                    mBoardCfg.bnd_noticebg_color = oReader["noticebg_color"].ToString();
                    mBoardCfg.bnd_noticefont_color = oReader["noticefont_color"].ToString();
                    mBoardCfg.bnd_noticeover_color = oReader["noticeover_color"].ToString();
                    mBoardCfg.bnd_evenbg_color = oReader["evenbg_color"].ToString();
                    mBoardCfg.bnd_evenfont_color = oReader["evenfont_color"].ToString();
                    mBoardCfg.bnd_evenover_color = oReader["evenover_color"].ToString();
                    mBoardCfg.bnd_oddbg_color = oReader["oddbg_color"].ToString();
                    mBoardCfg.bnd_oddfont_color = oReader["oddfont_color"].ToString();
                    mBoardCfg.bnd_oddover_color = oReader["oddover_color"].ToString();
                    mBoardCfg.bnd_hitfire_color = oReader["hitfire_color"].ToString();
                    mBoardCfg.bnd_goodfire_color = oReader["goodfire_color"].ToString();
                    mBoardCfg.bnd_browser_title = oReader["browser_title"].ToString();
                } else {
                    throw new Exception("DesignCfg data can not read !!!");
                }
                oReader.Close();
                oConn.Close();

                // LOGIN and MYINFO share the login design while JOIN uses the join design; other
                // modes run neither query.
                if (gViewMode.ToUpper().Equals("LOGIN") == true || gViewMode.ToUpper().Equals("MYINFO") == true) {
                    // 로그인 디자인을 가져온다.                    
                    oReader = SqlHelper.ExecuteReader(oConn, CommandType.Text, oQryLib.GetLoginDesignCfg(sPreviewMode));
                    if (oReader.Read() == true) {
                        // The login skin is required only on member boards; on other boards a
                        // blank value still yields the path prefix alone.
                        if (isUseChk(mBoardCfg.bnc_memboard_use) && StrEmptyChk(oReader["loginskin_path"].ToString()) == true) {
                            throw new Exception("로그인 페이지의 스킨이 선택되지 않았습니다.");
                        }
                        
                        // Login skins live under the PelmeLorPath setting plus
                        // "/SkinTemplates/LoginSkin/".
                        mBoardCfg.bld_loginskin_path = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/SkinTemplates/LoginSkin/" + oReader["loginskin_path"].ToString();
                        mBoardCfg.bld_logintitle_view = oReader["logintitle_view"].ToString();
                        mBoardCfg.bld_logintitle_cont = oReader["logintitle_cont"].ToString();
                        mBoardCfg.bld_loginbg_color = oReader["loginbg_color"].ToString();
                        mBoardCfg.bld_loginbg_img = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/UserImages/" + oReader["loginbg_img"].ToString();
                        mBoardCfg.bld_loginheader_type = oReader["loginheader_type"].ToString();
                        mBoardCfg.bld_loginheader_cont = oReader["loginheader_cont"].ToString();
                        mBoardCfg.bld_logincopyright_type = oReader["logincopyright_type"].ToString();
                        mBoardCfg.bld_logincopyright_cont = oReader["logincopyright_cont"].ToString();
                        mBoardCfg.bld_logintail_type = oReader["logintail_type"].ToString();
                        mBoardCfg.bld_logintail_cont = oReader["logintail_cont"].ToString();
                        mBoardCfg.bld_loginsbar_style = oReader["loginsbar_style"].ToString();
                    } else {
                        throw new Exception("로그인 디자인 설정을 읽어올 수 없습니다.");
                    }
                    oReader.Close();
                    oConn.Close();
                } else if (gViewMode.ToUpper().Equals("JOIN") == true) {
                    // 회원가입 디자인을 가져온다.
                    oReader = SqlHelper.ExecuteReader(oConn, CommandType.Text, oQryLib.GetJoinDesignCfg(sPreviewMode));
                    // The join design mirrors the login branch, with its skins under
                    // "/SkinTemplates/JoinSkin/".
                    if (oReader.Read() == true) {
                        if (isUseChk(mBoardCfg.bnc_memboard_use) && StrEmptyChk(oReader["joinskin_path"].ToString()) == true) {
                            throw new Exception("회원가입 페이지의 스킨이 선택되지 않았습니다.");
                        }

                        mBoardCfg.bjd_joinskin_path = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/SkinTemplates/JoinSkin/" + oReader["joinskin_path"].ToString();
                        mBoardCfg.bjd_jointitle_view = oReader["jointitle_view"].ToString();
                        mBoardCfg.bjd_jointitle_cont = oReader["jointitle_cont"].ToString();
                        mBoardCfg.bjd_joinbg_color = oReader["joinbg_color"].ToString();
                        mBoardCfg.bjd_joinbg_img = ConfigurationSettings.AppSettings["PelmeLorPath"] + "/UserImages/" + oReader["joinbg_img"].ToString();
                        mBoardCfg.bjd_joinheader_type = oReader["joinheader_type"].ToString();
                        mBoardCfg.bjd_joinheader_cont = oReader["joinheader_cont"].ToString();
                        mBoardCfg.bjd_joincopyright_type = oReader["joincopyright_type"].ToString();
                        mBoardCfg.bjd_joincopyright_cont = oReader["joincopyright_cont"].ToString();
                        mBoardCfg.bjd_jointail_type = oReader["jointail_type"].ToString();
                        mBoardCfg.bjd_jointail_cont = oReader["jointail_cont"].ToString();
                        mBoardCfg.bjd_joinsbar_style = oReader["joinsbar_style"].ToString();
                    } else {
                        throw new Exception("회원가입 디자인 설정을 읽어올 수 없습니다.");
                    }
                    oReader.Close();
                    oConn.Close();
                }
                
                // 질의을 수행한다.
                oReader = SqlHelper.ExecuteReader(oConn, CommandType.Text, 
                    oQryLib.GetLevelCfg(gBoardNo));
                // Collects one role code per row of the level query, in the order the database
                // returns them.
                ArrayList arrLvl = new ArrayList();                
                while (oReader.Read() == true) {
                    arrLvl.Add(oReader["role_code"].ToString());
                }
                // chkLvlRole and isAdminLogin search this list with ArrayList.BinarySearch, so
                // they rely on the role codes being in ascending order.
                mBoardCfg.bps_level_info = arrLvl;
                oReader.Close();
                oConn.Close();                

            } catch (Exception Err) {
                throw Err;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// 지정된 길이만큼 문자열을 자르고 지정된 꼬리말을 붙인다.
        /// </summary>
        public static string cut_string_b(string sStr, int nLen, string sTailStr) {
            // Cuts sStr to a display width of nLen, counting non-ASCII characters as two columns
            // and ASCII as one, and appends sTailStr only when something was cut.
            StringBuilder sbRtnStr = new StringBuilder();
            int intAsciiVal = 0;
            int nStrLen = 0;	        
            string pszCutStr = string.Empty;
            string pszTailStr = string.Empty;
            
            // A null or blank input returns an empty string, and no tail is added.
            if (StrEmptyChk(sStr)) {
                return string.Empty;
            }
            
            pszCutStr = sStr;
            
            // Tail 문자열이 있으면
            if (StrEmptyChk(sTailStr) == false) {
                // A blank tail leaves pszTailStr empty, so a cut string then ends without a
                // marker.
                pszTailStr = sTailStr;
            }
                
            char[] characters = pszCutStr.ToCharArray();
            if (characters.Length > 0) {
                for (int i = 0 ; i < characters.Length ; i++) {
                    // Character codes from 128 up, such as Korean syllables, count as two columns;
                    // the check for values below zero never fires for a char.
                    intAsciiVal = Convert.ToInt32(characters[i]);

                    if (intAsciiVal < 0 || intAsciiVal >= 128) {
                        nStrLen = nStrLen + 2;
                    } else {
                        nStrLen = nStrLen + 1;
                    }

                    // Example: "ab가나" with nLen 4 and tail "..." reaches widths 1, 2, 4 and 6, so
                    // the result is "ab가...". The tail's own width is not counted, and a string
                    // that fits returns unchanged.
                    if (nStrLen <= nLen) {
                        sbRtnStr.Append(pszCutStr.Substring(i, 1));
                    } else {
                        sbRtnStr.Append(pszTailStr);    //nStrLen <= nLen가 만족하지 않으면 말줄임표 연결
                        break;
                    }
                }
            }
            return sbRtnStr.ToString();
        }    

        /// <summary>
        /// 입력된 값이 숫자 타입인지 체크
        /// </summary>
        /// <returns>True 숫자 False 숫자 아님</returns>
        public static bool ChkNumType(string sValue, int nNumCnt) {
            // Returns true only when the whole value is digits: with nNumCnt 3 the pattern is
            // ^[0-9]{3}$, which accepts "123" and rejects "1234"; zero or less allows any positive
            // number of digits.
            bool blnRtnVal = false;
            
            // Null and blank values return false; the value is not trimmed before matching, so "
            // 12" fails.
            if (sValue != null && sValue.Trim().Length > 0) {
                string chkPattern = @"^[0-9]";
                if (nNumCnt > 0) {
                    chkPattern += "{" + nNumCnt.ToString() + "}";
                } else {
                    chkPattern += "+";
                }
                chkPattern += "$";
                blnRtnVal = Regex.IsMatch(sValue, chkPattern);
            }
            return blnRtnVal;
        }
        
        /// <summary>
        /// 값이 긁어 있는 경우를 찾는다.
        /// </summary>
        /// <returns>True 값이 긁어 있음, False 값이 있음</returns>
        public static bool StrEmptyChk(string sValue) {
            // Treats null, "" and whitespace-only strings alike as empty; almost every presence
            // check in this class goes through here.
            bool bRtnVal = false;

            if (sValue == null) {
                bRtnVal = true;
            } else if (sValue.Trim().Length == 0) {
                bRtnVal = true;
            }
            return bRtnVal;
        }
        /// <summary>
        /// 입력된 값이 휴대폰 또는 전화번호를 나타내는 값인지 비교
        /// </summary>
        /// <returns>True 일치 False 불일치</returns>
        public static bool ChkPhoneNumChk(string sValue) {
            // Accepts two or three digits, a dash, four digits, a dash and four digits:
            // "12-3456-7890" matches, "123-456-7890" does not. Blank values return false.
            bool blnRtnVal = false;
            
            if (StrEmptyChk(sValue) == false) {
                string chkPattern = @"^\d{2,3}-\d{4}-\d{4}$";
                blnRtnVal = Regex.IsMatch(sValue, chkPattern);
            }
            return blnRtnVal;
        }

        /// <summary>
        /// 해당 권한을 가지고 있는지 확인한다
        /// </summary>
        public static bool chkLvlRole(ArrayList arrLvlInfo, string sRoleCode) {
            // Returns true for any login isAdminLogin accepts, whatever role is asked for;
            // otherwise the role code must be present in the list.
            bool bRtnVal = false;
            if (isAdminLogin(arrLvlInfo)) {
                bRtnVal = true;
            } else {
                // BinarySearch returns a non-negative index when it finds the code, which only
                // holds when the list is sorted ascending; a null list or blank code gives false.
                if (arrLvlInfo != null && StrEmptyChk(sRoleCode) == false && arrLvlInfo.BinarySearch(sRoleCode) > -1) {
                    bRtnVal = true;
                }
            }
            return bRtnVal;
        }

        /// <summary>
        /// 문자열 타입을 불린 타입으로 변환한다.
        /// </summary>
        public static bool ConvStrToBool(string sValue) {
            // Only "1" and "true" in any letter case give true; blank values and every other text,
            // including "yes", give false.
            if (StrEmptyChk(sValue) == true) {
                return false;
            }
            if (sValue.Equals("0") || sValue.ToUpper().Equals("FALSE")) {
                return false;
            } else if (sValue.Equals("1") || sValue.ToUpper().Equals("TRUE")) {
                return true;
            } else {
                return false;
            }
        }
        /// <summary>
        /// 불린 타입을 입력받아 문자열 타입으로 변환한다.
        /// </summary>
        public static string ConvBoolToStr(bool bValue) {
            // Produces "1" or "0", the same strings ConvStrToBool and isUseChk read back.
            if (bValue == true) {
                return "1";
            } else {
                return "0";
            }
        }
        /// <summary>
        /// 문자열 타입을 입력받아 int 타입으로 변환한다.
        /// </summary>
        public static int ConvStrToInt(string sValue) {
            // Blank input gives 0; int.Parse throws FormatException for text that is not a number
            // and OverflowException outside the Int32 range.
            int nRtnVal = 0;
            if (StrEmptyChk(sValue) == false) {
                nRtnVal = int.Parse(sValue);
            }
            return nRtnVal;
        }
        
        /// <summary>
        /// 텍스트파일을 읽어 XmlDocument를 반환한다.
        /// (텍스트 파일의 첫줄과 끝줄을 자른 임시 파일 생성 작업)
        /// </summary>
        public static XmlDocument GetFileToXmlDoc(string sFileName) {
            try {
                // TextFileRead comes from NBCmnUtil; an empty or blank result makes this method
                // return null instead of a document.
                string strTmp = NBCmnUtil.TextFileRead(sFileName);
                if (strTmp != null && strTmp.Trim().Length > 0) {
                    // Trimming first matters: a trailing newline would otherwise leave an empty
                    // last element, and the real closing line would survive as content.
                    string[] tmpArray = Regex.Split(strTmp.Trim(), "\r?\n");
                    StringWriter sbTmpText = new StringWriter();
                    for (int n = 0; n < tmpArray.Length; n++) {
                        if (n.Equals(0) == false && n.Equals(tmpArray.Length - 1) == false && StrEmptyChk(tmpArray[n]) == false) {
                            sbTmpText.WriteLine(tmpArray[n]);
                        }
                    }
                    XmlDocument xmlDocument = new XmlDocument();
                    // LoadXml throws XmlException on malformed content, and the catch passes it on
                    // to the caller.
                    xmlDocument.LoadXml(sbTmpText.ToString());
                    return xmlDocument;
                }
                return null;
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// 문자열 타입의 값을 날짜 포맷(sFormat)에 맞춰 변환한다.
        /// ex:) sFormat : yyyy-MM-dd hh:mm:ss 
        /// </summary>
        public static string GetStrToDT(string sDateTime, string sFormat) {
            // Parses with DateTime.Parse under the current culture and reformats, e.g. sFormat
            // "yyyy-MM-dd" drops the time part; any parse or format failure returns an empty
            // string.
            string sReturnValue = string.Empty;
            try {
                sReturnValue = DateTime.Parse(sDateTime).ToString(sFormat);
            } catch {
            }
            return sReturnValue;
        }

        /// <summary>
        /// sChkValue 값에 해당하는 value 값을 Checked 상태로 변경한다.
        /// </summary>
        public static void lstctrl_chk(RadioButtonList oRadio, string sChkValue) {
            // Selects the first item whose Value equals sChkValue exactly, with case counting.
            for (int i = 0; i < oRadio.Items.Count; i++) {
                if (oRadio.Items[i].Value.Equals(sChkValue)) {
                    oRadio.SelectedIndex = i;
                    break;
                }
            }
            // When nothing matched and nothing was selected before, the first item is chosen; a
            // selection made earlier stays in place when there is no match.
            if (oRadio.SelectedIndex < 0) {
                oRadio.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// sChkValue 값에 해당하는 값을 Selected 상태로 설정한다.
        /// </summary>
        public static void lstctrl_chk(DropDownList oCombo, string sChkValue) {
            // Same rule as the RadioButtonList overload: first exact Value match, otherwise the
            // first item when nothing is selected.
            for (int i = 0; i < oCombo.Items.Count; i++) {
                if (oCombo.Items[i].Value.Equals(sChkValue)) {
                    oCombo.SelectedIndex = i;
                    break;
                }
            }
            if (oCombo.SelectedIndex < 0) {
                oCombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// sChkValue 값에 해당하는 값을 Selected 상태로 설정한다.
        /// </summary>
        public static void lstctrl_chk(ListBox oList, string sChkValue) {
            // Same rule again for a ListBox, setting only one selected index.
            for (int i = 0; i < oList.Items.Count; i++) {
                if (oList.Items[i].Value.Equals(sChkValue)) {
                    oList.SelectedIndex = i;
                    break;
                }
            }
            if (oList.SelectedIndex < 0) {
                oList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Query String을 읽어 전역으로 사용하는 변수에 값을 저장한다.
        /// </summary>
        public static void RequestQryLoad(ref NBLib.PageQryStr PgQryInfo) {
            // Reads twelve query-string keys through QStrLoad; each field of PgQryInfo is
            // overwritten only when its key has a value, except the page number and search
            // options, which always get a default.
            string pBoardNo = NBCmnUtil.QStrLoad("bno");
            string pPageNo = NBCmnUtil.QStrLoad("goto");
            string pSearchYn = NBCmnUtil.QStrLoad("srch_yn");
            string pSearchTxt = NBCmnUtil.QStrLoad("srch_txt");
            string pSearchOpt = NBCmnUtil.QStrLoad("srch_opt");
            string pIdxNo = NBCmnUtil.QStrLoad("idxno");
            string pReply = NBCmnUtil.QStrLoad("reply");
            string pRefNo = NBCmnUtil.QStrLoad("ref_no");
            string pLvl1No = NBCmnUtil.QStrLoad("level_no1");
            string pLvl2No = NBCmnUtil.QStrLoad("level_no2");
            string pCategory = NBCmnUtil.QStrLoad("cat");
            string pViewMode = NBCmnUtil.QStrLoad("mode");

            if (!StrEmptyChk(pBoardNo)) {
                PgQryInfo.sBoardNo = pBoardNo;
            }
            // A missing page number means page 1; a non-numeric one throws from int.Parse.
            if (StrEmptyChk(pPageNo)) {
                PgQryInfo.nGoPage = 1;
            } else {
                PgQryInfo.nGoPage = int.Parse(pPageNo);
            }
            if (!StrEmptyChk(pSearchYn)) {
                PgQryInfo.bSearchYN = ConvStrToBool(pSearchYn);
            }
            if (!StrEmptyChk(pSearchTxt)) {
                // The search text is URL-decoded here, matching the UrlEncode GetBoardTransLink
                // applies when it writes srch_txt.
                PgQryInfo.sSearchTxt = HttpContext.Current.Server.UrlDecode(pSearchTxt);
            }
            // A missing search option means 0, which selects none of the writer, subject or
            // content options.
            if (StrEmptyChk(pSearchOpt)) {
                PgQryInfo.nSearchOpt = 0;
            } else {
                PgQryInfo.nSearchOpt = int.Parse(pSearchOpt);
            }
            // Absent keys leave the caller's existing field values in place, so defaults for these
            // must already be set on the struct.
            if (!StrEmptyChk(pIdxNo)) {
                PgQryInfo.sIdxNo = pIdxNo;
            }
            if (!StrEmptyChk(pReply)) {
                PgQryInfo.bReplyYN = ConvStrToBool(pReply);
            }
            if (!StrEmptyChk(pRefNo)) {
                // The thread and level numbers go through int.Parse, so a non-numeric value
                // throws.
                PgQryInfo.nRefNo = int.Parse(pRefNo);
            }
            if (!StrEmptyChk(pLvl1No)) {
                PgQryInfo.nLevelNo1 = int.Parse(pLvl1No);
            }
            if (!StrEmptyChk(pLvl2No)) {
                PgQryInfo.nLevelNo2 = int.Parse(pLvl2No);
            }
            if (!StrEmptyChk(pCategory)) {
                PgQryInfo.sCatName = pCategory;
            }
            if (!StrEmptyChk(pViewMode)) {
                PgQryInfo.sViewMode = pViewMode;
            }
        }

        /// <summary>
        /// 설정 파일을 생성한다.
        /// </summary>
        public static bool MKBoardCfgFile(string s_uploadpath, string s_dbsvr, string s_dbname, string s_dbuid, string s_dbpwd, bool b_rw) {
            // Writes the config file only when b_rw asks for an overwrite or no file exists yet;
            // otherwise it leaves the file alone and returns false.
            bool bReturnVal = false;
            try {
                if (b_rw == true || File.Exists(NBLib.BoardCfgFilePath()) == false) {
                    // StreamWriter creates the file or replaces its content, at the path
                    // NBLib.BoardCfgFilePath returns.
                    TextWriter tw = new StreamWriter(NBLib.BoardCfgFilePath());
                    tw.WriteLine("<%/*");
                    // The XML writer wraps the same TextWriter, so its output lands between the
                    // two marker lines.
                    XmlTextWriter xtw = new XmlTextWriter(tw);
                    xtw.Formatting = System.Xml.Formatting.Indented;
                    xtw.WriteStartDocument();
                    xtw.WriteStartElement("boardConfig");
                    xtw.WriteStartElement("pathConfig");
                    // Each setting is an element holding its value in a "value" attribute;
                    // GetConfigStr and ValidBoardCfgFile look them up by element name, so renaming
                    // an element breaks both.
                    xtw.WriteStartElement("uploadRootPath");
                    xtw.WriteAttributeString("value", s_uploadpath);
                    xtw.WriteEndElement();
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("dbConfig");
                    xtw.WriteStartElement("dbserver");
                    xtw.WriteAttributeString("value", s_dbsvr);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("dbname");
                    xtw.WriteAttributeString("value", s_dbname);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("dbuid");
                    xtw.WriteAttributeString("value", s_dbuid);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("dbpwd");
                    xtw.WriteAttributeString("value", s_dbpwd);
                    xtw.WriteEndElement();
                    xtw.WriteEndElement();
                    xtw.WriteEndElement();
                    xtw.WriteEndDocument();
                    // The XML writer is flushed before the closing marker is written straight to
                    // the underlying writer, so buffered XML cannot end up after the marker.
                    xtw.Flush();
                    tw.WriteLine(tw.NewLine + "*/%>");
                    tw.Flush();
                    // Closing the XML writer also closes the TextWriter beneath it; the later
                    // tw.Close call then has nothing left to release.
                    xtw.Close();
                    tw.Close();
                    bReturnVal = true;
                }
            } catch (Exception ex) {
                throw ex;
            }
            return bReturnVal;
        }

        /// <summary>
        /// 설정 파일의 유무를 체크한다.
        /// </summary>
        public static bool ValidBoardCfgFile() {
            // Returns true only when the config file exists and all five settings (upload path,
            // server, database name, user and password) are non-blank.
            bool bReturnVal = false;
            try {
                if (File.Exists(NBLib.BoardCfgFilePath())) {
                    string s_uploadpath = string.Empty;
                    string s_dbsvr = string.Empty;
                    string s_dbname = string.Empty;
                    string s_dbuid = string.Empty;
                    string s_dbpwd = string.Empty;

                    // GetFileToXmlDoc returns null for an empty file, leaving all five values
                    // blank and the result false.
                    XmlDocument oDoc = GetFileToXmlDoc(NBLib.BoardCfgFilePath());
                    if (oDoc != null) {
                        XmlNodeList oNodes;
                        // The first element with each name is used; if an element is absent,
                        // Item(0) is null, reading its attribute throws, and the exception reaches
                        // the caller.
                        oNodes = oDoc.GetElementsByTagName("uploadRootPath");
                        if (oNodes != null) {
                            s_uploadpath = oNodes.Item(0).Attributes["value"].Value;
                        }
                        oNodes = oDoc.GetElementsByTagName("dbserver");
                        if (oNodes != null) {
                            s_dbsvr = oNodes.Item(0).Attributes["value"].Value;
                        }
                        oNodes = oDoc.GetElementsByTagName("dbname");
                        if (oNodes != null) {
                            s_dbname = oNodes.Item(0).Attributes["value"].Value;
                        }
                        oNodes = oDoc.GetElementsByTagName("dbuid");
                        if (oNodes != null) {
                            s_dbuid = oNodes.Item(0).Attributes["value"].Value;
                        }
                        oNodes = oDoc.GetElementsByTagName("dbpwd");
                        if (oNodes != null) {
                            s_dbpwd = oNodes.Item(0).Attributes["value"].Value;
                        }
                    }

                    // A single blank value among the five makes the file count as invalid.
                    if (StrEmptyChk(s_uploadpath) == false && StrEmptyChk(s_dbsvr) == false &&
                        StrEmptyChk(s_dbname) == false && StrEmptyChk(s_dbuid) == false && StrEmptyChk(s_dbpwd) == false) {
                        bReturnVal = true;
                    }
                }
            } catch (Exception ex) {
                throw ex;
            }
            return bReturnVal;
        }

        /// <summary>
        /// 페이지 이동을 위한 Link Tag 내의 URL 문자열을 반환한다.
        /// </summary>
        public static string GetBoardTransLink(string sBoardNo, string sVMode, string sGotoPage, string sSearchYn, string sSearchText, string sSearchOpt, string sIdxNo, string sReplyYN, string sCatName) {
            // Builds a link to Board.aspx under the PelmeLorPath setting, always with bno and mode
            // and with the other parameters only when given. Example: board "3", mode "VIEW", page
            // "2" and idx "15" give "<path>/Board.aspx?bno=3&mode=VIEW&goto=2&idxno=15".
            StringBuilder sbLinkStr = new StringBuilder();
            sbLinkStr.Append(ConfigurationSettings.AppSettings["PelmeLorPath"] + "/Board.aspx");
            sbLinkStr.Append("?");
            sbLinkStr.Append("bno=" + sBoardNo);
            sbLinkStr.Append("&mode=" + sVMode);
            if (!StrEmptyChk(sGotoPage)) {
                sbLinkStr.Append("&goto=" + sGotoPage);
            }
            // The three search parameters are written only together, when the yes-flag, the text
            // and the options are all non-blank.
            if (!StrEmptyChk(sSearchYn) && !StrEmptyChk(sSearchText) && !StrEmptyChk(sSearchOpt)) {
                sbLinkStr.Append("&srch_yn=" + sSearchYn);
                // The token "##ST##" is written without URL encoding, because UrlEncode would turn
                // each "#" into "%23" and the literal token would be lost.
                if (sSearchText.Equals("##ST##")) {
                    sbLinkStr.Append("&srch_txt=" + sSearchText);
                } else {
                    // Other search text is URL-encoded, and RequestQryLoad decodes it on the way
                    // back in.
                    sbLinkStr.Append("&srch_txt=" + HttpContext.Current.Server.UrlEncode(sSearchText));
                }
                sbLinkStr.Append("&srch_opt=" + sSearchOpt);
            }
            if (!StrEmptyChk(sIdxNo)) {
                sbLinkStr.Append("&idxno=" + sIdxNo);
            }
            if (!StrEmptyChk(sReplyYN)) {
                sbLinkStr.Append("&reply=" + sReplyYN);
            }
            if (!StrEmptyChk(sCatName)) {
                // Category names are URL-encoded so spaces and non-ASCII names survive the query
                // string.
                sbLinkStr.Append("&cat=" + HttpContext.Current.Server.UrlEncode(sCatName));
            }
            return sbLinkStr.ToString();
        }
        
        /// <summary>
        /// 페이지 이동에 필요한 Link Tag 내의 문자열을 반환한다
        /// 해당 게시판의 페이지 이동에 사용된다
        /// </summary>
        /// <param name="sBoardNo">게시판 번호</param>
        /// <param name="nGotoPage">이동하려는 페이지 번호</param>
        /// <param name="objPageQryStr">PageQryStr 구조체 형태의 객체</param>
        public static string GetBoardTransLink(string sBoardNo, int nGotoPage, NBLib.PageQryStr objPageQryStr) {
            // Links to a page of the list; reply is forced to "0" and no post index is sent. The
            // search yes-flag and options always convert to non-blank text, so the search
            // parameters appear whenever the current search text is non-blank.
            return GetBoardTransLink(sBoardNo,
                "LIST",
                nGotoPage.ToString(),
                ConvBoolToStr(objPageQryStr.bSearchYN),
                objPageQryStr.sSearchTxt,
                objPageQryStr.nSearchOpt.ToString(),
                "",
                "0",
                objPageQryStr.sCatName);
        }
        /// <summary>
        /// 페이지 이동에 필요한 Link Tag 내의 문자열을 반환한다
        /// 카테고리 명이 바뀌는 경우 페이지 이동에 사용된다
        /// </summary>
        public static string GetBoardTransLink_WithCat(string sBoardNo, string sCatName, NBLib.PageQryStr objPageQryStr) {
            // Used when the category changes: keeps the current page, search and reply flag and
            // swaps in the new category, an empty one linking to all categories.
            return GetBoardTransLink(sBoardNo,
                "LIST",
                objPageQryStr.nGoPage.ToString(),
                ConvBoolToStr(objPageQryStr.bSearchYN),
                objPageQryStr.sSearchTxt,
                objPageQryStr.nSearchOpt.ToString(),
                "",
                ConvBoolToStr(objPageQryStr.bReplyYN),
                sCatName);
        }
        /// <summary>
        /// 페이지 이동에 필요한 Link Tag 내의 문자열을 반환한다
        /// 게시물을 클릭 또는 특별한 기능 수행 후 한 화면에서 다른 기능을 수행하려는 경우 페이지 이동에 사용된다
        /// </summary>
        public static string GetBoardTransLink(string sBoardNo, string sVMode, NBLib.PageQryStr objPageQryStr) {
            // Links to another mode while keeping the page, search, reply flag and category; no
            // post index is sent.
            return GetBoardTransLink(sBoardNo,
                sVMode,
                objPageQryStr.nGoPage.ToString(),
                ConvBoolToStr(objPageQryStr.bSearchYN),
                objPageQryStr.sSearchTxt,
                objPageQryStr.nSearchOpt.ToString(),
                "",
                ConvBoolToStr(objPageQryStr.bReplyYN),
                objPageQryStr.sCatName);
        }
        /// <summary>
        /// 페이지 이동에 필요한 Link Tag 내의 문자열을 반환한다
        /// </summary>
        public static string GetBoardTransLink(string sBoardNo, string sVMode, NBLib.PageQryStr objPageQryStr, string sIdxNo) {
            // Links to one post in the given mode, e.g. VIEW, keeping the list state so the reader
            // can return to the same page; reply is forced to "0".
            return GetBoardTransLink(sBoardNo,
                sVMode,
                objPageQryStr.nGoPage.ToString(),
                ConvBoolToStr(objPageQryStr.bSearchYN),
                objPageQryStr.sSearchTxt,
                objPageQryStr.nSearchOpt.ToString(),
                sIdxNo,
                "0",
                objPageQryStr.sCatName);
        }

        /// <summary>
        /// Every optional argument is empty, so the link carries only bno and mode.
        /// </summary>
        public static string GetBoardTransLink(string sBoardNo, string sVMode) {
            return GetBoardTransLink(sBoardNo, sVMode, "", "", "", "", "", "", "");
        }


		/// <summary>
        /// 게시판 목록 표시를 위한 초기 표시 값 세팅
        /// - 목록 관리 부분의 표시
        /// </summary>
        public static void BoardListHeaderSet(ref StringBuilder sbDesignTxt, NBLib.CurBoardCfg mBoardCfg, string sBoardNo) {
            // An empty template is left untouched, because there are no tags to replace.
            if (StrEmptyChk(sbDesignTxt.ToString())) {
                return;
            }

            // 공통 테이블 정보 문자형 설정
            // background-image:url('{$NB-Value:BG-Image$}');background-color:#FFD9EC;
            string sBoardWidth = string.Empty;
            // Background color and image stay empty unless configured, so they add nothing to the
            // style attribute.
            string sBGColor = string.Empty;
            string sBGImage = string.Empty;

            // 넓이는 100%로 설정
            sBoardWidth = "width:100%;";

            // 배경 색상 설정이 있으면
            if (!StrEmptyChk(mBoardCfg.bnd_boardbg_color)) {
                // Produces e.g. "background-color:#FFFFFF;" inside the style attribute written
                // below.
                sBGColor = "background-color:" + mBoardCfg.bnd_boardbg_color + ";";
            }
            // 배경 이미지 설정이 있으면
            if (!StrEmptyChk(mBoardCfg.bnd_boardbg_img)) {
                sBGImage = "background-image:url('" + mBoardCfg.bnd_boardbg_img + "');";
            }

            // The TableStyle token becomes a full style attribute, e.g.
            // style="width:100%;background-color:...;" with the image part when set.
            sbDesignTxt = sbDesignTxt.Replace(NBLib.NBListDesignTag.TableStyle, "style=\"" + sBoardWidth + sBGColor + sBGImage + "\"");

            // 화면 표시 설정
            // 관리 버튼 사용
            if (isAdminLogin(mBoardCfg.bps_level_info) == false) {
                // Each block in this method removes one header section, start tag through end tag,
                // when its column is hidden; the tests mirror the body-cell tests in BoardListBind
                // so header and body columns stay aligned.
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderLstChk_S,
                    NBLib.NBListDesignTag.HeaderLstChk_E,
                    string.Empty);
            }
            // 리스트 레코드 번호 표시
            if ((int.Parse(mBoardCfg.bnc_listrownum_use) & NBLib.ViewModeBit.ListViewFlag) != NBLib.ViewModeBit.ListViewFlag) {
                // A setting shows the column when ANDing it with ListViewFlag gives ListViewFlag
                // back; int.Parse throws if the stored setting is blank.
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderLstNum_S,
                    NBLib.NBListDesignTag.HeaderLstNum_E,
                    string.Empty);
            }
            // 뮤직 게시판 선택 버튼 사용
            if (isUseChk(mBoardCfg.bnc_musicboard_use) == false) {
                // The music check-box header is removed on boards that are not music boards.
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderMusicChkBox_S,
                    NBLib.NBListDesignTag.HeaderMusicChkBox_E,
                    string.Empty);
            }
            // 파일 업/다운 사용 유무
            if (mBoardCfg.bnc_fileupdown_use.Equals("1") == false) {
                // The file header compares the setting with "1" directly instead of using the
                // list-view flag.
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderUPFile_S,
                    NBLib.NBListDesignTag.HeaderUPFile_E,
                    string.Empty);
            }
            // 작성자 표시 유무
            if ((int.Parse(mBoardCfg.bnc_write_viewtype) & NBLib.ViewModeBit.ListViewFlag) != NBLib.ViewModeBit.ListViewFlag) {
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderWriter_S,
                    NBLib.NBListDesignTag.HeaderWriter_E,
                    string.Empty);
            }
            // 작성일 표시 유무
            if ((int.Parse(mBoardCfg.bnc_wdate_use) & NBLib.ViewModeBit.ListViewFlag) != NBLib.ViewModeBit.ListViewFlag) {
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderWDate_S,
                    NBLib.NBListDesignTag.HeaderWDate_E,
                    string.Empty);
            }
            // 읽은숫자 표시 유무
            if ((int.Parse(mBoardCfg.bnc_hit_use) & NBLib.ViewModeBit.ListViewFlag) != NBLib.ViewModeBit.ListViewFlag) {
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderReadCnt_S,
                    NBLib.NBListDesignTag.HeaderReadCnt_E,
                    string.Empty);
            }
            // 좋아요 사용 여부
            if ((int.Parse(mBoardCfg.bnc_good_use) & NBLib.ViewModeBit.ListViewFlag) != NBLib.ViewModeBit.ListViewFlag) {
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderGoodCnt_S,
                    NBLib.NBListDesignTag.HeaderGoodCnt_E,
                    string.Empty);
            }
            // 플레이 버튼 사용
            if (isUseChk(mBoardCfg.bnc_musicboard_use) == false) {
                // The play header follows the same music-board switch as the check-box header
                // above.
                NBCmnUtil.GetDesignTagReplace(
                    ref sbDesignTxt,
                    NBLib.NBListDesignTag.HeaderMusicPlay_S,
                    NBLib.NBListDesignTag.HeaderMusicPlay_E,
                    string.Empty);
            }
        }

        /// <summary>
        /// 게시물 목록을 바인딩한다
        /// </summary>
        public static bool BoardListBind(ref StringBuilder sbListDesignTxt, string sBoardNo, NBLib.CurBoardCfg mBoardCfg, NBLib.PageQryStr mPageQryInfo) {
            // Runs the board's list procedure, loads ListDesign.htm from the skin, fills the
            // header through BoardListHeaderSet and expands the repeat block with one rendered
            // copy per group of rows. It returns true or throws; sbListDesignTxt is replaced with
            // a new builder.
            SqlConnection oConn = null;
            bool bReturnVal = false;
            
            try {
                // Number of rows the list procedure returned for the requested page.
                int nBodyRepeatCnt = 0;
                string sSearchOpt = string.Empty;
                string sListDesign = string.Empty;
                string sAgreeYn = string.Empty;
                string sCatCode = string.Empty;
                string sNotice_YN = string.Empty;
                string sPrivate_YN = string.Empty;
                string sLevel_No2 = string.Empty;
                string sWriter = string.Empty;
                string sSubject = string.Empty;
                string sContent = string.Empty;

                // 관리자 유무
                if (isAdminLogin(mBoardCfg.bps_level_info) == false) {
                    // Non-admins pass "1" for @agree_yn and admins pass an empty string;
                    // GetPagingStr sends the same values so its count matches this list.
                    sAgreeYn = "1";
                } else {
                    sAgreeYn = string.Empty;
                }
                
                // 카테고리 사용
                if (!StrEmptyChk(mPageQryInfo.sCatName)) {
                    sCatCode = mPageQryInfo.sCatName;
                }
                
                // 공지사항 사용
                if (isUseChk(mBoardCfg.bnc_notice_use) == false) {
                    // Notices, private posts and replies each pass "0" when the board turns them
                    // off and an empty string otherwise.
                    sNotice_YN = "0";
                } else {
                    sNotice_YN = string.Empty;
                }
                // 비밀글 사용
                if (isUseChk(mBoardCfg.bnc_private_use) == false) {
                    sPrivate_YN = "0";
                } else {
                    sPrivate_YN = string.Empty;
                }
                // 답변글 사용
                if (isUseChk(mBoardCfg.bnc_reply_use) == false) {
                    sLevel_No2 = "0";
                } else {
                    sLevel_No2 = string.Empty;
                }

                //닉네임 사용        
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 1)) {
                    // Each selected search option gets a LIKE pattern with the text between "%"
                    // signs; with text "abc" and the writer option set, @writer is "%abc%".
                    sWriter = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                // 제목 사용
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 2)) {
                    sSubject = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 4)) {
                    sContent = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                if (StrEmptyChk(sWriter) && StrEmptyChk(sSubject) && StrEmptyChk(sContent)) {
                    // When no option is set, content gets the bare "%" pattern so the procedure
                    // still receives one pattern.
                    sContent = "%";
                }

                // Twelve parameters; their names must match the per-board procedure, and
                // GetPagingStr builds the same filters minus row count and page number.
                SqlParameter[] param = new SqlParameter[12];

                param[0] = new SqlParameter("@row_cnt", SqlDbType.Int);
                // Rows per page comes from the config, which GetData_BoardCfg guarantees is at
                // least 1.
                param[0].Value = int.Parse(mBoardCfg.bnc_listrow_cnt);

                param[1] = new SqlParameter("@page_num", SqlDbType.Int);
                param[1].Value = mPageQryInfo.nGoPage;

                param[2] = new SqlParameter("@agree_yn", SqlDbType.VarChar, 1);
                param[2].Value = sAgreeYn;

                param[3] = new SqlParameter("@cat_code", SqlDbType.VarChar, 2);
                param[3].Value = sCatCode;

                param[4] = new SqlParameter("@notice_yn", SqlDbType.VarChar, 1);
                param[4].Value = sNotice_YN;

                param[5] = new SqlParameter("@private_yn", SqlDbType.VarChar, 1);
                param[5].Value = sPrivate_YN;

                param[6] = new SqlParameter("@level_no2", SqlDbType.VarChar, 3);
                param[6].Value = sLevel_No2;

                param[7] = new SqlParameter("@writer", SqlDbType.VarChar, 20);
                // SqlParameter truncates string values to the declared Size, so the writer
                // pattern, including its "%" signs, is limited to 20 characters.
                param[7].Value = sWriter;

                param[8] = new SqlParameter("@subject", SqlDbType.VarChar, 200);
                param[8].Value = sSubject;

                param[9] = new SqlParameter("@content", SqlDbType.VarChar, 200);
                param[9].Value = sContent;

                param[10] = new SqlParameter("@guest_no", SqlDbType.Char, 6);
                if (isLogin()) {
                    // A logged-in member's number is read from the MBNO cookie and URL-decoded;
                    // isLogin guarantees the cookie exists here.
                    param[10].Value = HttpContext.Current.Server.UrlDecode(HttpContext.Current.Request.Cookies["MBNO"].Value);
                } else {
                    param[10].Value = "";
                }

                param[11] = new SqlParameter("@admin", SqlDbType.Char, 1);
                // The admin flag is "1" or "0", unlike @agree_yn, which uses "1" or an empty
                // string.
                if (isAdminLogin(mBoardCfg.bps_level_info)) {
                    param[11].Value = "1";
                } else {
                    param[11].Value = "0";
                }

                DBUtil.DBConnection(ref oConn);
                // Each board has its own list procedure, named by appending the board number to
                // nbsp_sel_boardlist_; its first result table holds the rows for the page.
                DataSet oDataSet = SqlHelper.ExecuteDataset(oConn, CommandType.StoredProcedure, "nbsp_sel_boardlist_" + sBoardNo, param);
                DataTable oDataTable = oDataSet.Tables[0];
                oDataSet.Dispose();
                oConn.Close();
                // Zero rows skips straight to removing the repeat block below.
                nBodyRepeatCnt = oDataTable.Rows.Count;

                // The template must exist under the skin path and be non-blank; an empty read
                // throws before any tag is replaced.
                sListDesign = NBCmnUtil.TextFileRead(HttpContext.Current.Server.MapPath(mBoardCfg.bnd_skin_path + "/ListDesign.htm"));
                if (StrEmptyChk(sListDesign) == true) {
                    throw new Exception("리스트 디자인 파일을 읽을 수 없습니다.");
                }
                sbListDesignTxt = new StringBuilder(sListDesign);

                // 게시판 목록의 헤더 부분을 세팅한다.
                BoardListHeaderSet(ref sbListDesignTxt, mBoardCfg, sBoardNo);
                // When rows exist, the block between the repeat tags is rendered once per group of
                // rows and the copies are concatenated.
                if (nBodyRepeatCnt > 0) {
                    int nDataIdx = 0;
                    int nBodyItemCnt = 0;
                    int i = 0;
                    string sBindListRow = string.Empty;
                    // sBodyCellTxt is the text inside the repeat tags, and mColBodyCell the item
                    // cells inside it; each item cell takes one data row, so a block with three
                    // cells shows three posts per copy.
                    string sBodyCellTxt = NBCmnUtil.GetDesignTag_Str(sbListDesignTxt.ToString(), NBLib.NBListDesignTag.ListBodyRepeat_S, NBLib.NBListDesignTag.ListBodyRepeat_E);
                    MatchCollection mColBodyCell = NBCmnUtil.GetDesignTag_McColl(
                        sBodyCellTxt,
                        NBLib.NBListDesignTag.ListBodyItem_S,
                        NBLib.NBListDesignTag.ListBodyItem_E);
                    nBodyItemCnt = mColBodyCell.Count;

                    // The display flags are computed once here rather than for each row.
                    bool bAdminLvl = isAdminLogin(mBoardCfg.bps_level_info);
                    bool bShowNumber = (int.Parse(mBoardCfg.bnc_listrownum_use) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    bool bShowIcon = false;
                    bool bShowWrType = (int.Parse(mBoardCfg.bnc_write_viewtype) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    // ConvStrToInt lets a blank writer-with-id setting count as 0, while the other
                    // settings here go through int.Parse and throw when blank.
                    bool bWriterWithID = (ConvStrToInt(mBoardCfg.bnc_writer_with_id) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    bool bShowDate = (int.Parse(mBoardCfg.bnc_wdate_use) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    bool bShowHit = (int.Parse(mBoardCfg.bnc_hit_use) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    bool bShowGood = (int.Parse(mBoardCfg.bnc_good_use) & NBLib.ViewModeBit.ListViewFlag) == NBLib.ViewModeBit.ListViewFlag;
                    bool bShowMusicPlayer = false;

                    if (isUseChk(mBoardCfg.bnc_fileupdown_use)) {
                        bShowIcon = true;
                    }
                    // The player parts need both a music board and the ListenMusic role; without
                    // the role they are still emitted, with placeholders.
                    if (isUseChk(mBoardCfg.bnc_musicboard_use) && chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ListenMusic)) {
                        bShowMusicPlayer = true;
                    }

                    // Example: seven rows and three cells. Pass one fills cells with rows 0 to 2
                    // and leaves nRowCnt at 3, pass two uses rows 3 to 5, and pass three puts row
                    // 6 in the first cell and blanks in the other two.
                    for (int nRowCnt = 0; nRowCnt < nBodyRepeatCnt; nRowCnt++) {
                        // Running offset between positions in the original block and in the partly
                        // filled copy, since each filled cell changes the length.
                        int nStepIdx = 0;
                        // Every copy starts from the unfilled block text.
                        string sCurrItem = sBodyCellTxt;
                        for (i = 0; i < nBodyItemCnt; i++) {
                            string sDesignTxt = string.Empty;
                            // Once the data runs out, remaining cells get an empty string, which
                            // removes them from that copy.
                            if (nBodyRepeatCnt > nDataIdx) {
                                // The absolute data index decides the row colours, so alternating
                                // colours continue across copies.
                                NBLib.ListItemValue objListData = GetListItemValue(
                                    sBoardNo, 
                                    oDataTable.Rows[nDataIdx], 
                                    nDataIdx, 
                                    mBoardCfg, 
                                    mPageQryInfo, 
                                    bAdminLvl, 
                                    bWriterWithID);

                                // Starts from the cell's own template text; the three colour
                                // tokens become a style attribute, hover handlers and a bgcolor
                                // attribute.
                                sDesignTxt = mColBodyCell[i].Value;
                                // 전체 폰트 색상 적용
                                sDesignTxt = sDesignTxt.Replace(NBLib.NBListDesignTag.ItemFontColor, "style='color : " + objListData.FontColor + "'");
                                // 전체 오버 색상 적용
                                sDesignTxt = sDesignTxt.Replace(NBLib.NBListDesignTag.ItemHoverColor, "onmouseover=\"this.style.color='" + objListData.HoverColor + "'\" onmouseout=\"this.style.color='" + objListData.FontColor + "'\"");
                                // 전체 배경 색상 적용
                                sDesignTxt = sDesignTxt.Replace(NBLib.NBListDesignTag.ItemBackColor, "bgcolor='" + objListData.BackColor + "'");

                                // Each optional part is extracted between its start and end tags,
                                // its value token replaced, and the whole section then replaced by
                                // that result, an empty string when the part is hidden.
                                string sChkBoxStr = string.Empty;
                                string sNumberStr = string.Empty;
                                string sMusicChkStr = string.Empty;
                                string sFileUpDownStr = string.Empty;
                                string sSubjectStr = string.Empty;
                                string sWriterStr = string.Empty;
                                string sWriteDateStr = string.Empty;
                                string sHitCntStr = string.Empty;
                                string sGoodCntStr = string.Empty;
                                string sMusicPlayStr = string.Empty;
                                string sContentStr = string.Empty;

                                if (bAdminLvl == true) {
                                    sChkBoxStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemChkBox_S, NBLib.NBListDesignTag.ItemChkBox_E).Replace(NBLib.NBListDesignTag.ItemChkBox, objListData.ChkBox);
                                }
                                // The section replacement runs even when the part is hidden, so
                                // the start and end tags never reach the output.
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemChkBox_S, NBLib.NBListDesignTag.ItemChkBox_E, sChkBoxStr);
                                if (bShowNumber == true) {
                                    sNumberStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemLstNum_S, NBLib.NBListDesignTag.ItemLstNum_E).Replace(NBLib.NBListDesignTag.ItemLstNum, objListData.LstNum);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemLstNum_S, NBLib.NBListDesignTag.ItemLstNum_E, sNumberStr);

                                if (bShowMusicPlayer == true) {
                                    sMusicChkStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemMusicChkBox_S, NBLib.NBListDesignTag.ItemMusicChkBox_E).Replace(NBLib.NBListDesignTag.ItemMusicChkBox, objListData.MusicChkBox);
                                } else {
                                    // Without music rights the check-box section is kept with a
                                    // non-breaking space in place of the box, so the cell keeps
                                    // its shape.
                                    sMusicChkStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemMusicChkBox_S, NBLib.NBListDesignTag.ItemMusicChkBox_E).Replace(NBLib.NBListDesignTag.ItemMusicChkBox, "&nbsp;");
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemMusicChkBox_S, NBLib.NBListDesignTag.ItemMusicChkBox_E, sMusicChkStr);

                                if (bShowIcon == true) {
                                    sFileUpDownStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemUPFile_S, NBLib.NBListDesignTag.ItemUPFile_E).Replace(NBLib.NBListDesignTag.ItemUPFile, objListData.UPFile);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemUPFile_S, NBLib.NBListDesignTag.ItemUPFile_E, sFileUpDownStr);
                                
                                // The subject is always shown; GetListItemValue decides whether it
                                // is a link.
                                sSubjectStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemSubject_S, NBLib.NBListDesignTag.ItemSubject_E).Replace(NBLib.NBListDesignTag.ItemSubject, objListData.Subject);
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemSubject_S, NBLib.NBListDesignTag.ItemSubject_E, sSubjectStr);

                                if (bShowWrType == true) {
                                    sWriterStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemWriter_S, NBLib.NBListDesignTag.ItemWriter_E).Replace(NBLib.NBListDesignTag.ItemWriter, objListData.Writer);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemWriter_S, NBLib.NBListDesignTag.ItemWriter_E, sWriterStr);

                                if (bShowDate == true) {
                                    sWriteDateStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemWDate_S, NBLib.NBListDesignTag.ItemWDate_E).Replace(NBLib.NBListDesignTag.ItemWDate, objListData.WDate);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemWDate_S, NBLib.NBListDesignTag.ItemWDate_E, sWriteDateStr);

                                if (bShowHit == true) {
                                    sHitCntStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemReadCnt_S, NBLib.NBListDesignTag.ItemReadCnt_E).Replace(NBLib.NBListDesignTag.ItemReadCnt, objListData.ReadCnt);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemReadCnt_S, NBLib.NBListDesignTag.ItemReadCnt_E, sHitCntStr);

                                if (bShowGood == true) {
                                    sGoodCntStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemGoodCnt_S, NBLib.NBListDesignTag.ItemGoodCnt_E).Replace(NBLib.NBListDesignTag.ItemGoodCnt, objListData.GoodCnt);
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemGoodCnt_S, NBLib.NBListDesignTag.ItemGoodCnt_E, sGoodCntStr);

                                if (bShowMusicPlayer == true) {
                                    sMusicPlayStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemMusicPlay_S, NBLib.NBListDesignTag.ItemMusicPlay_E).Replace(NBLib.NBListDesignTag.ItemMusicPlay, objListData.MusicPlay);
                                } else {
                                    // Without music rights the play value becomes a call to
                                    // NB_NeedMoreLvl instead of the player call.
                                    sMusicPlayStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemMusicPlay_S, NBLib.NBListDesignTag.ItemMusicPlay_E).Replace(NBLib.NBListDesignTag.ItemMusicPlay, "javascript:NB_NeedMoreLvl();");
                                }
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemMusicPlay_S, NBLib.NBListDesignTag.ItemMusicPlay_E, sMusicPlayStr);

                                sContentStr = NBCmnUtil.GetDesignTag_Str(sDesignTxt, NBLib.NBListDesignTag.ItemContent_S, NBLib.NBListDesignTag.ItemContent_E).Replace(NBLib.NBListDesignTag.ItemContent, objListData.Content);
                                NBCmnUtil.GetDesignTagReplace(ref sDesignTxt, NBLib.NBListDesignTag.ItemContent_S, NBLib.NBListDesignTag.ItemContent_E, sContentStr);
                            }
                            // The filled cell replaces its template at its original index shifted
                            // by nStepIdx.
                            sCurrItem = sCurrItem.Remove(mColBodyCell[i].Index + nStepIdx, mColBodyCell[i].Length);
                            sCurrItem = sCurrItem.Insert(mColBodyCell[i].Index + nStepIdx, sDesignTxt);
                            // Example: a 50-character cell at index 10 filled to 80 characters
                            // makes the offset 30, so a cell originally at index 100 is replaced
                            // at 130.
                            nStepIdx += sDesignTxt.Length - mColBodyCell[i].Length;
                            nDataIdx++;
                        } // end for(inner)
                        // Together with the loop's own increment, this advances nRowCnt by the
                        // number of cells filled, i.e. the number of rows this copy consumed.
                        nRowCnt += i - 1;
                        sBindListRow += sCurrItem;
                    } // end for(outer)
                    // 반복되는 항목인 repeat 부분의 변환
                    NBCmnUtil.GetDesignTagReplace(ref sbListDesignTxt, NBLib.NBListDesignTag.ListBodyRepeat_S, NBLib.NBListDesignTag.ListBodyRepeat_E, sBindListRow);
                } else {
                    // 검색된 결과가 없는 경우 repeat 부분을 빈 문자로 변경한다.
                    NBCmnUtil.GetDesignTagReplace(ref sbListDesignTxt, NBLib.NBListDesignTag.ListBodyRepeat_S, NBLib.NBListDesignTag.ListBodyRepeat_E, "");
                }
                // Reaching here means the template was fully processed; every failure above throws
                // instead.
                bReturnVal = true;
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return bReturnVal;
        }

        /// <summary>
        /// 페이징에 필요한 문자열을 반환한다.
        /// 해당 문자열은 <A></A>를 포함한다.
        /// </summary>
        public static string GetPagingStr(string sBoardNo, NBLib.CurBoardCfg mBoardCfg, NBLib.PageQryStr mPageQryInfo, ref string sTotalRecordCnt, ref string sCurrPageNum, ref string sTotalPageNum) {
            // Returns the pager HTML (first arrow, previous-block arrow, up to pagingnum page
            // numbers, next-block arrow, last arrow) and fills the three ref strings with the
            // total record count, current page and total page count.
            string sReturnVal = string.Empty;
            SqlConnection oConn = null;

            try {
                DBUtil.DBConnection(ref oConn);
                // The links and images are written into this writer in display order, and its text
                // becomes the return value.
                StringWriter sbData = new StringWriter();

                // rowCnt duplicates the row count; the division below parses the same setting
                // again.
                int rowCnt = int.Parse(mBoardCfg.bnc_listrow_cnt);
                int total;
                int totalpage, startpage;

                // Number of page links shown per block; GetData_BoardCfg guarantees at least 1, so
                // the divisions below cannot be by zero.
                int pagingnum = int.Parse(mBoardCfg.bnc_pagingnum_cnt);
                string sAgreeYn = string.Empty;
                string sCatCode = string.Empty;
                string sNotice_YN = string.Empty;
                string sPrivate_YN = string.Empty;
                string sLevel_No2 = string.Empty;
                string sWriter = string.Empty;
                string sSubject = string.Empty;
                string sContent = string.Empty;

                // 관리자 유무
                if (isAdminLogin(mBoardCfg.bps_level_info) == false) {
                    // These filters must stay identical to the ones in BoardListBind, or the count
                    // and the pages shown will disagree.
                    sAgreeYn = "1";
                } else {
                    sAgreeYn = string.Empty;
                }

                // 카테고리 사용
                if (!StrEmptyChk(mPageQryInfo.sCatName)) {
                    sCatCode = mPageQryInfo.sCatName;
                }
                // 공지사항 사용
                if (isUseChk(mBoardCfg.bnc_notice_use) == false) {
                    sNotice_YN = "0";
                } else {
                    sNotice_YN = string.Empty;
                }
                // 비밀글 사용
                if (isUseChk(mBoardCfg.bnc_private_use) == false) {
                    sPrivate_YN = "0";
                } else {
                    sPrivate_YN = string.Empty;
                }
                // 답변글 사용
                if (isUseChk(mBoardCfg.bnc_reply_use) == false) {
                    sLevel_No2 = "0";
                } else {
                    sLevel_No2 = string.Empty;
                }

                //닉네임 사용        
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 1)) {
                    sWriter = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                // 제목 사용
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 2)) {
                    sSubject = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                if (NBCmnUtil.ChkBitFlag(mPageQryInfo.nSearchOpt.ToString(), 4)) {
                    sContent = "%" + mPageQryInfo.sSearchTxt + "%";
                }
                if (StrEmptyChk(sWriter) && StrEmptyChk(sSubject) && StrEmptyChk(sContent)) {
                    sContent = "%";
                }

                // Same ten filter parameters BoardListBind sends, without row count and page
                // number.
                SqlParameter[] param = new SqlParameter[10];

                param[0] = new SqlParameter("@agree_yn", SqlDbType.VarChar, 1);
                param[0].Value = sAgreeYn;

                param[1] = new SqlParameter("@cat_code", SqlDbType.VarChar, 2);
                param[1].Value = sCatCode;

                param[2] = new SqlParameter("@notice_yn", SqlDbType.VarChar, 1);
                param[2].Value = sNotice_YN;

                param[3] = new SqlParameter("@private_yn", SqlDbType.VarChar, 1);
                param[3].Value = sPrivate_YN;

                param[4] = new SqlParameter("@level_no2", SqlDbType.VarChar, 3);
                param[4].Value = sLevel_No2;

                param[5] = new SqlParameter("@writer", SqlDbType.VarChar, 20);
                param[5].Value = sWriter;

                param[6] = new SqlParameter("@subject", SqlDbType.VarChar, 200);
                param[6].Value = sSubject;

                param[7] = new SqlParameter("@content", SqlDbType.VarChar, 200);
                param[7].Value = sContent;

                param[8] = new SqlParameter("@guest_no", SqlDbType.Char, 6);
                if (isLogin()) {
                    param[8].Value = HttpContext.Current.Server.UrlDecode(HttpContext.Current.Request.Cookies["MBNO"].Value);
                } else {
                    param[8].Value = "";
                }

                param[9] = new SqlParameter("@admin", SqlDbType.Char, 1);
                if (isAdminLogin(mBoardCfg.bps_level_info)) {
                    param[9].Value = "1";
                } else {
                    param[9].Value = "0";
                }

                // The per-board count procedure, named by appending the board number to
                // nbsp_get_listcnt_, returns the total number of matching rows.
                total = int.Parse(SqlHelper.ExecuteScalar(oConn, CommandType.StoredProcedure, "nbsp_get_listcnt_" + sBoardNo, param).ToString());
                // Integer division rounds up to whole pages: 25 rows at 10 per page gives 24 / 10
                // + 1 = 3. Zero rows gives -1 / 10 + 1 = 1, because C# truncates toward zero, so
                // there is always at least one page.
                totalpage = (total - 1) / int.Parse(mBoardCfg.bnc_listrow_cnt) + 1;

                // The three ref strings are set before the HTML is built, so callers get the
                // counts even when they ignore the return value.
                sTotalRecordCnt = total.ToString();
                sCurrPageNum = mPageQryInfo.nGoPage.ToString();
                sTotalPageNum = totalpage.ToString();

                // First page of the block holding the current page: page 13 with 10 links per
                // block gives 12 / 10 * 10 + 1 = 11.
                startpage = ((mPageQryInfo.nGoPage - 1) / pagingnum) * pagingnum + 1;

                // The first-page arrow is a link except when already on page 1.
                if (mPageQryInfo.nGoPage != 1) {
                    sbData.Write("<a href=\"" + GetBoardTransLink(sBoardNo, 1, mPageQryInfo) + "\">");
                    sbData.Write("<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingFirstArrow + "\" align=\"absmiddle\" title=\"1 page\">");
                    sbData.Write("</a>&nbsp;");
                } else {
                    sbData.Write("<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingFirstArrow + "\" align=\"absmiddle\" title=\"1 page\">&nbsp;");
                }
                // On the first block the previous arrow is plain; otherwise it links to the start
                // of the previous block, e.g. from 11 back to 1.
                if (startpage == 1) {
                    sbData.Write("<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingPreviewArrow + "\" align=\"absmiddle\" title=\"← " + pagingnum.ToString() + " page\">");
                } else {
                    int sPageNo = startpage - pagingnum;
                    sbData.Write("<a href=\"" + GetBoardTransLink(sBoardNo, sPageNo, mPageQryInfo) + "\">");
                    sbData.Write("<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingPreviewArrow + "\" align=\"absmiddle\" title=\"← " + pagingnum.ToString() + " page\"></a>");
                }

                // Writes at most pagingnum numbers and stops at the last page; the current page is
                // a plain span, the rest are links. After the loop startpage is one past the last
                // number written.
                for (int i = 1; i <= pagingnum && startpage <= totalpage; startpage++, i++) {
                    if (startpage == mPageQryInfo.nGoPage) {
                        sbData.Write("&nbsp;<span class=\"CurrPageNumber\">" + startpage.ToString() + "</span>");
                    } else {
                        sbData.Write("&nbsp;<a href=\"" + GetBoardTransLink(sBoardNo, startpage, mPageQryInfo) + "\">");
                        sbData.Write("<span class=\"PageNumber\">" + startpage.ToString() + "</span></a>");
                    }
                }
                
                // If the block reached the last page the next arrow is plain; otherwise it links
                // to startpage, the first page of the next block, e.g. 21 after 11 to 20.
                if (startpage > totalpage) {
                    sbData.Write("&nbsp;&nbsp;<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingNextArrow + "\" align=\"absmiddle\" title=\"" + pagingnum.ToString() + " page →\">");
                } else {
                    sbData.Write("&nbsp;&nbsp;<a href=\"" + GetBoardTransLink(sBoardNo, startpage, mPageQryInfo) + "\"><img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingNextArrow + "\" align=\"absmiddle\" title=\"" + pagingnum.ToString() + " page →\"></a>");
                }
                // The last-page arrow links to totalpage unless that is the current page; with no
                // rows it is plain, since totalpage and the default page are both 1.
                if (mPageQryInfo.nGoPage != totalpage) {
                    sbData.Write("&nbsp;<a href=\"" + GetBoardTransLink(sBoardNo, totalpage, mPageQryInfo) + "\"><img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingLastArrow + "\" align=\"absmiddle\" title=\"" + totalpage.ToString() + " page\"></a>");
                } else {
                    sbData.Write("&nbsp;<img src=\"" + mBoardCfg.bnd_skin_path + NBLib.NBPreFixImg.PagingLastArrow + "\" align=\"absmiddle\" title=\"" + totalpage.ToString() + " page\">");
                }

                sReturnVal = sbData.ToString();
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return sReturnVal;
        }

        /// <summary>
        /// 이미지 셋팅 후 문자열을 반환한다.
        /// </summary>
        private static string GetFileUpStr(string sBoardNo, string sIdxNo, NBLib.CurBoardCfg mBoardCfg, NBLib.PageQryStr mPageQryInfo) {
            // Builds the attachment cell for one list row; it runs one query per row through
            // GetUpFileCnt.
            string sUPDownStr = string.Empty;

            // 업/다운로드 가능한 이미지 파일이 있는지 체크
            DataTable oTable = GetUpFileCnt(sBoardNo, sIdxNo);
            // Posts without attachments get an empty string and no link.
            if (oTable.Rows.Count > 0) {
                if (isUseChk(mBoardCfg.bnc_list_imgview)) {
                    // DataTable.Select matches the listed lowercase extensions exactly, so a
                    // stored ".JPG" is not treated as an image here; images are ordered by fidx_no
                    // and the first one is used.
                    DataRow[] drImg = oTable.Select("file_ext in ('.gif', '.jpg', '.jpeg', '.png')", "fidx_no ASC");
                    if (drImg.Length > 0) {
                        // The thumbnail comes from Common/DrawImage.aspx with the board, the
                        // encoded file name and the list thumbnail width and height from the
                        // config.
                        sUPDownStr = "<img src=\"Common/DrawImage.aspx?bno=" + sBoardNo + "&img=" + HttpContext.Current.Server.UrlEncode(drImg[0]["file_name"].ToString() + drImg[0]["file_ext"].ToString())
                                   + "&tf=1&iw=" + mBoardCfg.bnc_list_imgview_width + "&ih=" + mBoardCfg.bnc_list_imgview_height + "\" align=\"absmiddle\" border=\"0\">";
                    } else {
                        // With no image among the files, a generic icon is shown whose tooltip
                        // states how many attachments the post has.
                        sUPDownStr = "<img src=\"" + mBoardCfg.bnd_skin_path + "/Images/ico_file.gif\" align=\"absmiddle\" title=\"총 " + oTable.Rows.Count.ToString() + "개의 첨부파일이 있습니다.\" border=\"0\">";
                    }
                } else {
                    sUPDownStr = "<img src=\"" + mBoardCfg.bnd_skin_path + "/Images/ico_file.gif\" align=\"absmiddle\" title=\"총 " + oTable.Rows.Count.ToString() + "개의 첨부파일이 있습니다.\" border=\"0\">";
                }
            }
            // Icon File Attached
            if (StrEmptyChk(sUPDownStr) == false) {
                // The icon links to the post view only when file transfer is on and the user holds
                // both FileDownload and ViewContent; otherwise clicking it calls NB_NeedMoreLvl.
                if (isUseChk(mBoardCfg.bnc_fileupdown_use) &&
                    chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.FileDownload) &&
                    chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewContent)
                    ) {
                    sUPDownStr = "<a href=\"" + GetBoardTransLink(sBoardNo, "VIEW", mPageQryInfo, sIdxNo) + "\">" + sUPDownStr + "</a>";
                } else {
                    sUPDownStr = "<a href=\"javascript:NB_NeedMoreLvl();\">" + sUPDownStr + "</a>";
                }
            }
            return sUPDownStr;
        }

        /// <summary>
        /// 리스트 셀에 해당하는 값을 반환한다.
        /// </summary>
        public static NBLib.ListItemValue GetListItemValue(string sBoardNo, DataRow oListRow, int nChkIdx, NBLib.CurBoardCfg mBoardCfg, NBLib.PageQryStr mPageQryInfo, bool isAdmin, bool bWriterWithID) {
            // Returns the rendered HTML pieces for one list row. Every field is set to empty first
            // because C# requires a struct local to be fully assigned before it is returned.
            NBLib.ListItemValue objListData;
            objListData.FontColor = string.Empty;
            objListData.HoverColor = string.Empty;
            objListData.BackColor = string.Empty;
            objListData.ChkBox = string.Empty;
            objListData.LstNum = string.Empty;
            objListData.MusicChkBox = string.Empty;
            objListData.UPFile = string.Empty;
            objListData.Subject = string.Empty;
            objListData.Writer = string.Empty;
            objListData.WDate = string.Empty;
            objListData.ReadCnt = string.Empty;
            objListData.GoodCnt = string.Empty;
            objListData.MusicPlay = string.Empty;
            objListData.Content = string.Empty;

            // 전체 폰트, 오버, 배경 색상 설정
            if (oListRow["notice_yn"].ToString().Equals("1") && mBoardCfg.bnc_notice_use.Equals("1")) {
                objListData.FontColor = mBoardCfg.bnd_noticefont_color;
                objListData.HoverColor = mBoardCfg.bnd_noticeover_color;
                objListData.BackColor = mBoardCfg.bnd_noticebg_color;
            } else if (nChkIdx % 2 == 0) {
                objListData.FontColor = mBoardCfg.bnd_oddfont_color;
                objListData.HoverColor = mBoardCfg.bnd_oddover_color;
                objListData.BackColor = mBoardCfg.bnd_oddbg_color;
            } else {
                objListData.FontColor = mBoardCfg.bnd_evenfont_color;
                objListData.HoverColor = mBoardCfg.bnd_evenover_color;
                objListData.BackColor = mBoardCfg.bnd_evenbg_color;
            }
            
            // 컬럼별 표시 내역 설정
            // 체크박스
            if (isAdmin) {
                // Admins get a check box named BoardIdx_ plus the post number, which a form
                // posting selected rows can read back.
                objListData.ChkBox = "<input type='checkbox' name='BoardIdx_" + oListRow["idx_no"].ToString() + "' id='BoardIdx_" + oListRow["idx_no"].ToString() + "'>";
            }
            // 게시물 번호
            if (mPageQryInfo.sIdxNo != null && mPageQryInfo.sIdxNo.Equals(oListRow["idx_no"].ToString())) {
                // The post currently open (matching sIdxNo) gets a pointing-hand mark instead of a
                // number.
                objListData.LstNum = "☞";
            } else if (mBoardCfg.bnc_notice_use.Equals("1") && oListRow["notice_yn"].ToString().Equals("1")) {
                // Notice rows show the notice icon in place of a number.
                objListData.LstNum = "<img src='" + mBoardCfg.bnd_skin_path + "/Images/ico_notice.gif' align='absmiddle' title='공지사항'>";
            } else if (oListRow["level_no1"].ToString().Equals("0")) {
                // Only top-level posts, with level_no1 "0", show their thread number; replies
                // leave the number cell empty.
                objListData.LstNum = oListRow["ref_no"].ToString();
            }
            // 뮤직보드 선택버튼
            objListData.MusicChkBox = "<input type='checkbox' name='MusicChk_" + oListRow["idx_no"].ToString() + "' id='MusicChk_" + oListRow["idx_no"].ToString() + "'>";
            // 파일 첨부 설정
            objListData.UPFile = GetFileUpStr(sBoardNo, oListRow["idx_no"].ToString(), mBoardCfg, mPageQryInfo);
            
            // 글제목, 코멘트갯수, NEW 이미지, UPDATE 이미지, 비밀글, 등급
            string uSubject = oListRow["subject"].ToString();                        
            string uCommentCnt = string.Empty;
            // The comment count is appended only when comments are enabled and the count is not
            // "0", e.g. "&nbsp;(3)".
            if (mBoardCfg.bnc_cmmt_use.Equals("1") && oListRow["cmmt_cnt"].ToString().Equals("0") == false) {
                uCommentCnt = "&nbsp;(" + oListRow["cmmt_cnt"].ToString() + ")";
            }
            string strNewIcon = string.Empty;
            string gap_new_day = mBoardCfg.bnc_newicon_term;
            // The new icon marks posts written within the last N days, where N is the board's
            // new-icon term; "3" marks posts from the last 72 hours, and 0 or blank turns it off.
            if (gap_new_day.Trim().Length > 0 && int.Parse(gap_new_day.Trim()) > 0) {
                int nNewDay = int.Parse(gap_new_day.Trim() == "" ? "1" : gap_new_day);
                if (DateTime.Parse(oListRow["write_date"].ToString()) > System.DateTime.Now.AddDays(-1 * nNewDay)) {
                    strNewIcon = "&nbsp;<img src='" + mBoardCfg.bnd_skin_path + "/Images/ico_new.gif' align='absmiddle'>";
                }
            }
            string strUpdateIcon = string.Empty;
            string gap_update_day = mBoardCfg.bnc_updateicon_term;
            // The update icon uses hours, not days: a term of "3" marks posts whose last_update
            // lies within the last three hours. Rows without last_update never get it.
            if (gap_update_day.Trim().Length > 0 && int.Parse(gap_update_day.Trim()) > 0 && StrEmptyChk(oListRow["last_update"].ToString()) == false) {
                int nUpdateDay = int.Parse(gap_update_day.Trim() == "" ? "1" : gap_update_day);
                if (DateTime.Parse(oListRow["last_update"].ToString()) > DateTime.Now.AddHours(-1 * nUpdateDay)) {
                    strUpdateIcon = "&nbsp;<img src='" + mBoardCfg.bnd_skin_path + "/Images/ico_update.gif' align='absmiddle'>";
                }
            }
            string sPrivateIcon = string.Empty;
            // The secret icon needs both the board-level private setting and the row's private
            // flag.
            if (mBoardCfg.bnc_private_use.Equals("1") && oListRow["private_yn"].ToString().Equals("1")) {
                sPrivateIcon = "&nbsp;<img src='" + mBoardCfg.bnd_skin_path + "/Images/icon_secret.gif' align='absmiddle'>";
            }

            // 댓글 이미지 설정
            string sReDepth = string.Empty;
            // Replies are indented by a spacer 10 pixels wide per level, so level 2 gets 20
            // pixels, followed by the reply icon.
            if (int.Parse(oListRow["level_no1"].ToString()) > 0) {
                int nSubLevel = 0;
                nSubLevel = int.Parse(oListRow["level_no1"].ToString()) * 10;
                sReDepth = "<img src='" + mBoardCfg.bnd_skin_path + "/Images/spare.gif' width='" + nSubLevel.ToString() + "' height='1'>";
                sReDepth = sReDepth + "<img src='" + mBoardCfg.bnd_skin_path + "/Images/ico_re.gif' align='absmiddle'>";
            }

            // 카테고리 설정
            string sUCategory = string.Empty;
            // The category name is shown in square brackets when categories are on and the row has
            // one.
            if (mBoardCfg.bnc_category_use.Equals("1") && !StrEmptyChk(oListRow["cat_name"].ToString())) {
                sUCategory = "[" + oListRow["cat_name"].ToString() + "]";
            }
            // 승인여부 체크
            string st_agree_yn = string.Empty;
            // Posts still waiting for approval, on boards that require it, get a red marker before
            // the subject.
            if (mBoardCfg.bnc_agree_use.Equals("1") && oListRow["agree_yn"].ToString().Equals("0")) {
                st_agree_yn = "<font color='#ff0000'>[미승인]</font>";
            }

            // 투표 진행 여부
            string uVoteYn = string.Empty;
            // Vote state compares today's date as "yyyy-MM-dd" text with vote_start and vote_end,
            // so it relies on those columns using the same format; inside the range reads as in
            // progress, otherwise as ended.
            if (isUseChk(mBoardCfg.bnc_voteboard_use) && isUseChk(oListRow["vote_yn"].ToString())) {
                if (DateTime.Now.ToString("yyyy-MM-dd").CompareTo(oListRow["vote_start"].ToString()) >= 0 &&
                    DateTime.Now.ToString("yyyy-MM-dd").CompareTo(oListRow["vote_end"].ToString()) <= 0) {
                    uVoteYn = " [진행중]";
                } else {
                    uVoteYn = " [종료]";
                }
            }                        

            // 목록에 출력할 글제목을 생성한다.
            string bSubjectVal = string.Empty;
            // 제목 길이 설정이 사용하면 (ASC : 영문 2자, 한글 1자로 기준)
            if (!StrEmptyChk(mBoardCfg.bnc_subjectlen_cnt) && int.Parse(mBoardCfg.bnc_subjectlen_cnt) > 0 && uSubject.Trim().Length > int.Parse(mBoardCfg.bnc_subjectlen_cnt)) {
                // The length test counts characters, but the cut allows twice the setting in
                // display width: with 10 and a 15-character ASCII subject, the test passes yet all
                // 15 columns fit within 20, so nothing is cut.
                bSubjectVal = DoEncDisplayText(cut_string_b(uSubject, int.Parse(mBoardCfg.bnc_subjectlen_cnt)*2, "..."), mPageQryInfo);
            } else {
                // Subjects are always HTML-escaped and given search highlighting before they are
                // placed in the row.
                bSubjectVal = DoEncDisplayText(uSubject, mPageQryInfo);
            }
            // 글보기 사용 체크
            if (chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewContent)) {
                // 답글 권한이 있는지 체크
                if (StrEmptyChk(sReDepth) == false && chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewReply) == false) {
                    // A reply shown to a user without ViewReply gets its subject as plain text,
                    // with no link to open it.
                    objListData.Subject = "&nbsp;" + sReDepth + "&nbsp;" + sUCategory + st_agree_yn + bSubjectVal + uCommentCnt + strNewIcon.Trim() + strUpdateIcon.Trim() + sPrivateIcon.Trim();
                } else {
                    string sTitleMsg = "";
                    // The tooltip previews the subject only when preview is enabled; private posts
                    // get a fixed secret-post message instead.
                    if (isUseChk(mBoardCfg.bnc_previewcont_use)) {
                        if (isUseChk(mBoardCfg.bnc_private_use) && isUseChk(oListRow["private_yn"].ToString())) {
                            sTitleMsg = "비밀글 입니다.";
                        } else {
                            // The tooltip keeps at most 100 characters of the escaped subject and
                            // appends "..." when longer.
                            if (bSubjectVal.Length > 100) {
                                sTitleMsg = bSubjectVal.Substring(0, 100) + "...";
                            } else {
                                sTitleMsg = bSubjectVal;
                            }
                            // Quotes are stripped because the tooltip sits inside a double-quoted
                            // title attribute; <br> becomes a real line break in the tooltip.
                            sTitleMsg = sTitleMsg.Replace("'", "").Replace("\"", "").Replace("<br>", "\r\n");
                        }
                    }
                    StringBuilder sbSubJect = new StringBuilder();
                    sbSubJect.Append("&nbsp;");
                    sbSubJect.Append(sReDepth);
                    sbSubJect.Append("&nbsp;");
                    sbSubJect.Append(sUCategory);
                    sbSubJect.Append(st_agree_yn);
                    sbSubJect.Append("<a href=\"");
                    // The subject links to the post in VIEW mode and carries the current page,
                    // search and category, so returning lands on the same list.
                    sbSubJect.Append(GetBoardTransLink(sBoardNo, "VIEW", mPageQryInfo, oListRow["idx_no"].ToString()));
                    sbSubJect.Append("\" onmouseover=\"this.style.color='");
                    sbSubJect.Append(objListData.HoverColor);
                    sbSubJect.Append("'\" onmouseout=\"this.style.color='");
                    sbSubJect.Append(objListData.FontColor);
                    sbSubJect.Append("'\" style=\"color:");
                    sbSubJect.Append(objListData.FontColor);
                    sbSubJect.Append("\" title=\"");
                    sbSubJect.Append(sTitleMsg);
                    sbSubJect.Append("\">");
                    sbSubJect.Append(bSubjectVal);
                    sbSubJect.Append("</a>");
                    sbSubJect.Append(uVoteYn);
                    sbSubJect.Append(uCommentCnt);
                    sbSubJect.Append(strNewIcon);
                    sbSubJect.Append(strUpdateIcon);
                    sbSubJect.Append(sPrivateIcon);
                    objListData.Subject = sbSubJect.ToString();
                }
            } else {
                // Without ViewContent the subject is plain text, and the update icon is left out.
                objListData.Subject = "&nbsp;" + sReDepth + "&nbsp;" + sUCategory + st_agree_yn + bSubjectVal + uCommentCnt + strNewIcon.Trim() + sPrivateIcon.Trim();
            }

            // 내용 설정
            if (chkLvlRole(mBoardCfg.bps_level_info, NBLib.UserLvlRole.ViewContent)) {
                // Private posts never show their content in the list; a fixed message takes its
                // place.
                if (mBoardCfg.bnc_private_use.Equals("1") && oListRow["private_yn"].ToString().Equals("1")) {
                    objListData.Content = "비밀글 입니다.";
                } else {
                    // Posts saved as HTML are shown raw with line breaks turned into <br>; all
                    // others are escaped through DoEncDisplayText.
                    if (oListRow["html_use"].ToString().Equals("1")) {
                        objListData.Content = oListRow["content"].ToString().Replace("\r\n", "<br>");
                    } else {
                        objListData.Content = DoEncDisplayText(oListRow["content"].ToString(), mPageQryInfo);
                    }
                }
            }
                        
            // 작성자 설정
            if (!StrEmptyChk(mBoardCfg.bnc_write_viewtype) && ChkNumType(mBoardCfg.bnc_write_viewtype, 0) && ((int.Parse(mBoardCfg.bnc_write_viewtype) & 1) == 1)) {
                // The writer cell appears when the write view type is numeric and its 1 value is
                // set. Members with a stored picture are shown by that image instead of a name.
                if (isUseChk(mBoardCfg.bgc_mempic_use) && !StrEmptyChk(oListRow["mempic_name"].ToString())) {
                    objListData.Writer = "<img src=\"Common/DrawImage.aspx?bno=1000000&img=" + HttpContext.Current.Server.UrlEncode(oListRow["mempic_name"].ToString()) + "&tf=0&iw=0&ih=0\" align=\"absmiddle\" border=\"0\">";
                } else {
                    // Rows with a member number show the nickname, or the member name when the
                    // nickname is blank; rows without one show the stored writer text.
                    if (!StrEmptyChk(oListRow["guest_no"].ToString())) {
                        string sChk = string.Empty;
                        if (!StrEmptyChk(oListRow["nick_name"].ToString())) {
                            sChk = oListRow["nick_name"].ToString();
                        } else {
                            sChk = oListRow["mem_name"].ToString();
                        }

                        // 닉네임 표시하기 옵션이 사용하는 것으로 되어 있는 경우
                        if (bWriterWithID == true) {
                            // When the writer-with-id option applies, the member id follows in
                            // brackets, e.g. "nick[id]".
                            sChk = sChk + "[" + oListRow["mem_id"].ToString() + "]";
                        }
                        objListData.Writer = DoEncDisplayText(sChk, mPageQryInfo);
                    } else {
                        objListData.Writer = DoEncDisplayText(oListRow["writer"].ToString(), mPageQryInfo);
                    }
                }
                // The name becomes a link calling viewNamePopUp with board number, writer, member
                // number and email; writer and email are JavaScript-escaped and then
                // attribute-encoded because they sit in a quoted script argument inside an HTML
                // attribute.
                if (objListData.Writer.Length > 0) {
                    string sCompData = string.Empty;
                    sCompData = "'" + sBoardNo + "', ";
                    if (!StrEmptyChk(oListRow["writer"].ToString())) {
                        sCompData = sCompData + "'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(oListRow["writer"].ToString())) + "', ";
                    } else {
                        sCompData = sCompData + "'', ";
                    }
                    // The member number is passed only when the viewer is logged in; visitors get
                    // an empty argument.
                    if (isLogin() && !StrEmptyChk(oListRow["guest_no"].ToString())) {
                        sCompData = sCompData + "'" + oListRow["guest_no"].ToString() + "', ";
                    } else {
                        sCompData = sCompData + "'', ";
                    }
                    if (!StrEmptyChk(oListRow["email"].ToString())) {
                        sCompData = sCompData + "'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(oListRow["email"].ToString())) + "'";
                    } else {
                        sCompData = sCompData + "'' ";
                    }
                    objListData.Writer = "<a href=\"javascript:void(0);\" onclick=\"viewNamePopUp(" + sCompData + ");\">" + objListData.Writer + "</a>";
                }
            }                        

            // 작성일
            objListData.WDate = DateTime.Parse(oListRow["write_date"].ToString()).ToString("yyyy-MM-dd");

            // 읽은 수
            string uHitFire = mBoardCfg.bnc_hitfire_use;
            string uHitColor = mBoardCfg.bnd_hitfire_color;
            int uHitCnt = ConvStrToInt(mBoardCfg.bnc_hitfire_cnt);
            // Read counts at or above the threshold are shown bold in the configured colour when
            // the feature is on; a threshold of 100 highlights 150 but not 99, and a threshold of
            // 0 turns highlighting off.
            if ((uHitFire.CompareTo("1") == 0) && (uHitCnt != 0) && (long.Parse(oListRow["hit_cnt"].ToString()) >= uHitCnt)) {
                objListData.ReadCnt = "<font color=\"" + uHitColor + "\"><b>" + oListRow["hit_cnt"].ToString() + "</b></font>";
            } else {
                objListData.ReadCnt = oListRow["hit_cnt"].ToString();
            }

            // 좋아요 수
            string uGoodFire = mBoardCfg.bnc_goodfire_use;
            string uGoodColor = mBoardCfg.bnd_goodfire_color;
            int uGoodCnt = ConvStrToInt(mBoardCfg.bnc_goodfire_cnt);
            // Recommend counts follow the same rule with their own switch, colour and threshold.
            if ((uGoodFire.CompareTo("1") == 0) && (uGoodCnt != 0) && (long.Parse(oListRow["good_cnt"].ToString()) >= uGoodCnt)) {
                objListData.GoodCnt = "<font color=\"" + uGoodColor + "\"><b>" + oListRow["good_cnt"].ToString() + "</b></font>";
            } else {
                objListData.GoodCnt = oListRow["good_cnt"].ToString();
            }

            // 플레이버튼
            objListData.MusicPlay = "NBMusicPlaySingle(escape('" + mBoardCfg.bnc_musicplayer_skin + "'), '" + sBoardNo + "', '" + oListRow["idx_no"].ToString() + "#0')";

            // Every field is assigned before this return; columns hidden by the caller's flags are
            // simply not used.
            return objListData;
        }

        /// <summary>
        /// 해당 Text 어 대한 일련의 조치를 취한 후 문자열을 반환 한다.
        /// </summary>
        public static string DoEncDisplayText(string sSrcText, NBLib.PageQryStr mPageQryInfo) {
            // Escapes double quotes and angle brackets, leaving ampersands as they are, then wraps
            // each case-sensitive occurrence of the search text in a highlight span.
            string sRtnTxt = sSrcText;
            sRtnTxt = sRtnTxt.Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
            if (mPageQryInfo.bSearchYN && !StrEmptyChk(mPageQryInfo.sSearchTxt)) {
                // Example: "a<b" searched for "b" becomes "a&lt;<span
                // class='SearchHeighlight'>b</span>"; matching runs on the escaped text.
                sRtnTxt = sRtnTxt.Replace(mPageQryInfo.sSearchTxt, "<span class='SearchHeighlight'>" + mPageQryInfo.sSearchTxt + "</span>");
            }
            return sRtnTxt;
        }

        /// <summary>
        /// 카테고리 리스트의 항목을 세팅한다.
        /// </summary>
        public static void SetCatListBind(string sBoardNo, string sCatUse, ref DropDownList objDropDown, NBLib.PageQryStr mPageQryInfo) {
            // Only a board whose category flag is "1" shows the drop-down; every other value hides
            // and disables it.
            if (sCatUse.Equals("1")) {
                objDropDown.Enabled = true;
                objDropDown.Visible = true;

                SqlConnection oConn = null;
                try {
                    DBUtil.DBConnection(ref oConn);
                    SqlParameter[] param = new SqlParameter[1];
                    param[0] = new SqlParameter("@board_no", sBoardNo);
                    // nbsp_get_catname_list returns the categories for the board; each item's
                    // value is a full list URL, not a code.
                    DataSet oDataSet = SqlHelper.ExecuteDataset(oConn, CommandType.StoredProcedure, "nbsp_get_catname_list", param);

                    // The drop-down is shown only when more than one category row comes back; with
                    // one or none it is hidden.
                    if (oDataSet.Tables[0].Rows.Count > 1) {
                        objDropDown.Items.Clear();
                        // The first item links to the list with an empty category, which
                        // GetBoardTransLink leaves out of the query string, i.e. all categories.
                        objDropDown.Items.Insert(0, new ListItem("전체", GetBoardTransLink_WithCat(sBoardNo, "", mPageQryInfo)));
                        foreach (DataRow oChkRow in oDataSet.Tables[0].Rows) {
                            objDropDown.Items.Add(new ListItem(oChkRow["cat_name"].ToString(), GetBoardTransLink_WithCat(sBoardNo, oChkRow["cat_code"].ToString(), mPageQryInfo)));
                        }
                        if (!StrEmptyChk(mPageQryInfo.sCatName)) {
                            // The current category is selected by looking for the URL built for
                            // it, so the link format here must match the items added above.
                            NBCmnUtil.DdlLst_Chk(objDropDown, GetBoardTransLink_WithCat(sBoardNo, mPageQryInfo.sCatName, mPageQryInfo));
                        }
                        // Changing the selection calls NB_SelectBoxPageTrans with the control's
                        // client id; navigation happens in that script.
                        objDropDown.Attributes["onchange"] = "NB_SelectBoxPageTrans('" + objDropDown.ClientID + "');";
                    } else {
                        objDropDown.Enabled = false;
                        objDropDown.Visible = false;
                    }
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    DBUtil.DBConnDispose(ref oConn);
                }
            } else {
                objDropDown.Enabled = false;
                objDropDown.Visible = false;
            }
        }

        /// <summary>
        /// 카테고리 리스트의 항목을 세팅한다.
        /// </summary>
        public static void LoadCatList(DropDownList objCatList, string sBoardNo) {
            // Binds category codes and names, ordered by code, to the given list; unlike
            // SetCatListBind it adds no "all" item and stores codes as values.
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                string sQryStr = "select cat_code, cat_name from NB_CategoryData where board_no = @board_no order by cat_code asc";
                DataSet ds = SqlHelper.ExecuteDataset(oConn, CommandType.Text, sQryStr, new SqlParameter("@board_no", sBoardNo));
                objCatList.DataSource = ds;
                objCatList.DataTextField = "cat_name";
                objCatList.DataValueField = "cat_code";
                objCatList.DataBind();
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// Get Database Name on Config File
        /// </summary>
        public static string GetDBName() {
            // Reads the dbname value from the config file on each call.
            return GetConfigStr("dbname", "value");
        }

        /// <summary>
        /// Get Uploading Folder Path on Config File
        /// </summary>
        public static string GetUploadRootPath() {
            // Reads the uploadRootPath value from the config file on each call; DoFileUpload and
            // FileDelete append per-board folders to it.
            return GetConfigStr("uploadRootPath", "value");
        }

        /// <summary>
        /// Get Database Connection String on Config File
        /// </summary>
        public static string GetDBConnStr() {
            // Produces "server=S;database=D;uid=U;pwd=P" from the four config values; each part
            // reads and parses the config file again.
            StringBuilder sbRtn = new StringBuilder();
            sbRtn.Append("server=");
            sbRtn.Append(GetConfigStr("dbserver", "value"));
            sbRtn.Append(";database=");
            sbRtn.Append(GetConfigStr("dbname", "value"));
            sbRtn.Append(";uid=");
            sbRtn.Append(GetConfigStr("dbuid", "value"));
            sbRtn.Append(";pwd=");
            sbRtn.Append(GetConfigStr("dbpwd", "value"));
            return sbRtn.ToString();
        }

        /// <summary>
        /// 설정 파일을 읽어 해당 정보를 반환한다.
        /// </summary>
        public static string GetConfigStr(string sTagName, string sAttName) {
            // Returns the named attribute of the first element with that tag name, or an empty
            // string when the file is missing or the value is blank.
            string configText = string.Empty;
            string configFile = NBLib.BoardCfgFilePath();
            if (File.Exists(configFile)) {
                // The file is read and parsed on every call, so a changed config file takes effect
                // on the next call.
                XmlDocument xmlDoc = GetFileToXmlDoc(configFile);
                XmlNodeList obj = xmlDoc.GetElementsByTagName(sTagName);
                // If the element is missing, Item(0) is null and reading its attribute throws.
                if (!StrEmptyChk(obj.Item(0).Attributes[sAttName].Value)) {
                    configText = obj.Item(0).Attributes[sAttName].Value;
                }
            }
            return configText;
        }

        /// <summary>
        /// Smtp 서버 정보를 읽어옴
        /// </summary>
        public static string GetSmtpServer() {
            // Reads the ServerName child of the first SMTP element in the PelmeLorSettingFilePath
            // file; a missing file or element throws.
            string sRtnVal = string.Empty;
            string sFilePath = NBLib.PelmeLorSettingFilePath();

            XmlDocument CodeXD = new XmlDocument();
            CodeXD.Load(sFilePath);
            XmlNodeList CodeNL = CodeXD.GetElementsByTagName("SMTP");

            sRtnVal = CodeNL[0]["ServerName"].InnerText;
            return sRtnVal;
        }

        /// <summary>
        /// 회원 로그인 정보는 모두 지운다
        /// </summary>
        public static void MemberSessionClear() {
            // Overwrites each member cookie with an empty value expiring one minute ahead, and
            // drops MBNO from the session. isLogin treats a blank MBNO as logged out, so the empty
            // value takes effect at once on the next request.
            HttpContext.Current.Response.Cookies["MBLEVEL"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["MBLEVEL"].Expires = DateTime.Now.AddMinutes(1);
            HttpContext.Current.Response.Cookies["MBNO"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["MBNO"].Expires = DateTime.Now.AddMinutes(1);
            HttpContext.Current.Session.Remove("MBNO");
            HttpContext.Current.Response.Cookies["MBEMAIL"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["MBEMAIL"].Expires = DateTime.Now.AddMinutes(1);
            HttpContext.Current.Response.Cookies["MBNAME"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["MBNAME"].Expires = DateTime.Now.AddMinutes(1);

            // Vote history and the skin path are cleared with the member cookies.
            HttpContext.Current.Response.Cookies["BOARD_VOTE_NUM"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["BOARD_VOTE_NUM"].Expires = DateTime.Now.AddMinutes(1);
            HttpContext.Current.Response.Cookies["SkinDirPath"].Value = string.Empty;
            HttpContext.Current.Response.Cookies["SkinDirPath"].Expires = DateTime.Now.AddMinutes(1);
        }

        /// <summary>
        /// 허용된 파일 포맷이 업로드 되었는지 체크한다.
        /// </summary>
        public static bool isFileUpUse(string sFileUpDownUse, bool bFileUpUse) {
            // True only when the board's transfer setting is "1" and bFileUpUse is true.
            if (sFileUpDownUse.Equals("1")) {
                if (bFileUpUse == true) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 파일 다운로드 사용 유/무를 체크한다.
        /// </summary>
        public static bool isFileDownUse(string sFileUpDownUse, bool bFileDownUse) {
            // Same rule as isFileUpUse, applied to the download flag.
            if (sFileUpDownUse.Equals("1")) {
                if (bFileDownUse == true) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves every posted file into the board's upload folder and returns one entry per input,
        /// index for index with the collection.
        /// </summary>
        public static NBLib.FileInfo[] DoFileUpload(string sBoardNo, HttpFileCollection arrUpFileColl) {
            string pSvrUpload = GetUploadRootPath() + @"\NB_BoardData_" + sBoardNo;
            // Inputs that were skipped or failed keep an empty name, an empty extension and size
            // 0, so callers must check FileName before using an entry.
            NBLib.FileInfo[] objFileVal = new NBLib.FileInfo[arrUpFileColl.Count];

            // The board's folder is created on first upload.
            if (!Directory.Exists(pSvrUpload)) {
                Directory.CreateDirectory(pSvrUpload).Create();
            }

            for (int n = 0; n < arrUpFileColl.Count; n++) {
                objFileVal[n].FileName = string.Empty;
                objFileVal[n].FileExt = string.Empty;
                objFileVal[n].FileSize = 0;
                objFileVal[n].FullPath = string.Empty;

                // Empty file inputs from the form are skipped.
                if (!StrEmptyChk(arrUpFileColl.Get(n).FileName) && arrUpFileColl.Get(n).ContentLength > 0) {
                    // FileUpload may rename the file to avoid a clash, so the name stored below
                    // comes from the returned path rather than the client's name.
                    string strSavedFileFullPath = FileUpload(arrUpFileColl.Get(n), pSvrUpload);
                    if (!StrEmptyChk(strSavedFileFullPath)) {
                        objFileVal[n].FileName = Path.GetFileNameWithoutExtension(strSavedFileFullPath);

                        // Files without an extension keep an empty FileExt.
                        if (!StrEmptyChk(Path.GetExtension(strSavedFileFullPath))) {
                            objFileVal[n].FileExt = Path.GetExtension(strSavedFileFullPath);
                        }
                        // The size is the posted content length in bytes.
                        objFileVal[n].FileSize = arrUpFileColl.Get(n).ContentLength;
                        objFileVal[n].FullPath = strSavedFileFullPath;
                    }
                }
            }
            return objFileVal;
        }

        /// <summary>
        /// 실제 파일 업로드를 처리한다.
        /// </summary>
        public static string FileUpload(HttpPostedFile oUpFile, string sSvrUpDir) {
            // Saves the posted file into sSvrUpDir under a name not yet taken and returns the full
            // path, or an empty string when the file is not found after saving.
            if (!Directory.Exists(sSvrUpDir)) {
                Directory.CreateDirectory(sSvrUpDir);
            }
            // Path.GetFileName drops any client-side folder part that some browsers include in
            // FileName.
            string sFileNameParam = Path.GetFileName(oUpFile.FileName);

            string sSavePath = sSvrUpDir + @"\" + sFileNameParam.ToString();
            string sNewPath = sSavePath;
            int i = 1;
            string sFileNameWithoutExtention;
            string sFileExtention;

            if (Path.HasExtension(sSavePath)) {
                sFileNameWithoutExtention = Path.GetFileNameWithoutExtension(sSavePath);
                sFileExtention = Path.GetExtension(sSavePath);
                // Appends "(n)" before the extension until the name is free: if "a.txt" and
                // "a(1).txt" exist, the loop tries a(1), then a(2), and saves as "a(2).txt".
                do {
                    if (File.Exists(sNewPath)) {
                        sNewPath = Path.GetDirectoryName(sSavePath) + @"\" + sFileNameWithoutExtention + @"(" + i.ToString() + @")" + sFileExtention;
                    }
                    i++;
                } while (File.Exists(sNewPath));
            } else {
                // Names without an extension get the counter at the end, e.g. "readme(1)".
                do {
                    if (File.Exists(sNewPath)) {
                        sNewPath = sSavePath + @"(" + i.ToString() + @")";
                    }
                    i++;
                } while (File.Exists(sNewPath));
            }

            // The file is saved under the name found above; the existence check afterwards decides
            // between the path and an empty string.
            oUpFile.SaveAs(sNewPath);
            if (File.Exists(sNewPath)) {
                return sNewPath;
            } else {
                return string.Empty;
            }
        }

        /// <summary>
        /// 실제 파일 다운로드를 처리한다.
        /// </summary>
        public static void FileDownload(string sBoardNo, string sBoardIdx, string sFileName, string sFileIdx, string sFileFullPath) {
            // Adds one to the file's download counter, then streams the file as an attachment and
            // ends the response.
            SqlConnection oConn = null;
            try {
                // 각 게시판 파일 다운로드 수 갱신
                DBUtil.DBConnection(ref oConn);
                // ISNULL lets the first download count from 0 when the column is still null.
                string sQryStr = "update NB_FileData_" + sBoardNo + " set file_down = ISNULL(file_down, 0) + 1 ";
                sQryStr = sQryStr + "where idx_no = @idx_no and fidx_no = @fidx_no";
                SqlHelper.ExecuteNonQuery(oConn, CommandType.Text, sQryStr,
                    new SqlParameter("@idx_no", sBoardIdx),
                    new SqlParameter("@fidx_no", sFileIdx));
                oConn.Close();

                // Nothing is written to the response when the file is not on disk; the caller's
                // page then renders as usual.
                if (File.Exists(sFileFullPath)) {
                    HttpContext.Current.Response.Clear();
                    // The file name in Content-Disposition is URL-path-encoded so spaces and
                    // non-ASCII characters survive the header.
                    HttpContext.Current.Response.ContentType = "multipart/form-data";
                    HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;filename=" + HttpContext.Current.Server.UrlPathEncode(sFileName));
                    HttpContext.Current.Response.WriteFile(sFileFullPath);
                    HttpContext.Current.Response.Flush();
                    HttpContext.Current.Response.Close();
                    // Response.End stops page processing so nothing else is appended after the
                    // file bytes.
                    HttpContext.Current.Response.End();
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// 업/다운로드 가능한 파일수를 반환한다.
        /// </summary>
        public static DataTable GetUpFileCnt(string sBoardNo, string sBoardIdx) {
            // Returns the attachment rows of one post, with fidx_no, name, extension and
            // description; callers read Rows.Count for the number.
            SqlConnection oConn = null;
            DataTable oTable = null;

            try {
                DBUtil.DBConnection(ref oConn);
                // Rows whose file name is null or empty are left out, so placeholder rows never
                // count as attachments.
                string sQryStr = "SELECT fidx_no, file_name, file_ext, file_desc FROM NB_FileData_" + sBoardNo + " WHERE idx_no = @idx_no AND ISNULL(file_name, '') != ''";
                DataSet ds = SqlHelper.ExecuteDataset(oConn, CommandType.Text, sQryStr, new SqlParameter("@idx_no", sBoardIdx));
                oTable = ds.Tables[0];
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return oTable;
        }

        /// <summary>
        /// DelFileName의 파일삭제
        /// </summary>
        public static void FileDelete(string DelFileName, string sBoardDataPath) {
            // Deletes one file from the given folder, trimming the name first; blank names and
            // missing files are skipped and errors are swallowed.
            try {
                // 업로드된 파일 삭제
                if (!StrEmptyChk(DelFileName) && File.Exists(sBoardDataPath + "\\" + DelFileName.Trim())) {
                    File.Delete(sBoardDataPath + "\\" + DelFileName.Trim());
                }
            } catch {
            }
        }
        /// <summary>
        /// 답글 사용 유/무를 설정
        /// 1  : 유
        /// 0  : 무
        /// </summary>
        public static bool isReplyYn(NBLib.PageQryStr oPageQry) {
            // A reply is in progress only when the reply flag is set and a parent post index is
            // present.
            if ((oPageQry.bReplyYN == true) && (!StrEmptyChk(oPageQry.sIdxNo))) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 회원정보 유효성 체크
        /// </summary>
        public static bool isLogin() {
            // Being logged in means the MBNO cookie exists and its URL-decoded value is non-blank;
            // the session is not consulted.
            bool bRtnVal = false;
            if (HttpContext.Current.Request.Cookies["MBNO"] != null &&
                !StrEmptyChk(HttpContext.Current.Server.UrlDecode(HttpContext.Current.Request.Cookies["MBNO"].Value))) {
                bRtnVal = true;
            }
            return bRtnVal;
        }

        /// <summary>
        /// 로그인 중인 계정이 관리자인지 확인한다.
        /// - 수퍼관리자 : 아이디가 000000
        /// - 일반관리자 : arrLvlInfo 중 게시판 관리자 권한이 있는 경우
        /// </summary>
        public static bool isAdminLogin(ArrayList arrLvlInfo) {
            // Admin requires a login and either the member number "000000" or the BoardAdmin role
            // in the list.
            bool bRtnVal = false;

            if (isLogin()) {
                // 수퍼관리자 이거나 일반관리자이거나
                if (HttpContext.Current.Request.Cookies["MBNO"].Value.Equals("000000")) {
                    bRtnVal = true;
                } else {
                    // Like chkLvlRole, this relies on the role list being sorted for BinarySearch.
                    if (arrLvlInfo != null && arrLvlInfo.BinarySearch(NBLib.UserLvlRole.BoardAdmin) > -1) {
                        bRtnVal = true;
                    }
                }
            }

            return bRtnVal;
        }

        /// <summary>
        /// 투표 여부 체크
        /// </summary>
        public static bool isVoted(string sCurrIdx) {
            // Checks whether sCurrIdx appears in the BOARD_VOTE_NUM cookie, a list of post numbers
            // separated by ";"; e.g. "12;15;" with "15" gives true.
            bool bRtnVal = false;
            string VotedStr = NBCmnUtil.GetCookieValue("BOARD_VOTE_NUM");
            if (VotedStr.Trim().Length > 0) {
                string[] data = VotedStr.Split(new char[] { ';' });
                foreach (string str in data) {
                    // Entries must match exactly, so "15" does not match "150".
                    if (str.Trim().Length > 0 && str.Equals(sCurrIdx)) {
                        bRtnVal = true;
                        break;
                    }
                }
            }
            return bRtnVal;
        }

        /// <summary>
        /// 게시물 방문 기록을 체크 확인 한다.
        /// </summary>
        public static bool isVisitCounted(string sBoardNo, string sCurrIdx) {
            // Reports whether this board and post pair was already seen, and records it on the
            // first visit; a first call returns false and later calls return true.
            bool bRtnVal = false;
            string nVisitedStr = NBCmnUtil.GetCookieValue("BOARD_VISITED_NUM");
            if (nVisitedStr.Trim().Length > 0) {
			    // The cookie holds entries "board|post" separated by "^"; e.g. "3|10^5|2^"
			    // contains board 3, post 10.
			    string[] strVisitIdxArry = nVisitedStr.Split(new char[] { '^' });
                foreach (string str in strVisitIdxArry) {
                    if (str.Trim().Length > 0 && str.Equals(sBoardNo + "|" + sCurrIdx)) {
                        bRtnVal = true;
                        break;
                    }
                }
            }
            // A new pair is appended with its trailing separator and the cookie saved again with
            // 1440 as its lifetime argument.
            if (bRtnVal == false) {
                NBCmnUtil.SaveCookiValue(
                    "BOARD_VISITED_NUM",
                    nVisitedStr + sBoardNo + "|" + sCurrIdx + "^",
                    1440);
            }
            return bRtnVal;
        }

        /// <summary>
        /// Yes/No 값을 T/F 로 변환
        /// </summary>
        /// <returns>True 사용 함, False 사용 하지 않음</returns>
        public static bool isUseChk(string sChkStr) {
            // True only for the exact string "1"; blank, "0", "2" and everything else are false.
            if (!StrEmptyChk(sChkStr) && sChkStr.Equals("1")) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Yes/No 값을 T/F 로 변환
        /// </summary>
        /// <returns>True 사용 함, False 사용 하지 않음</returns>
        public static bool isUnUseChk(string sChkStr) {
            // True for blank or "0"; it is not the inverse of isUseChk, since a value such as "2"
            // is false for both.
            if (StrEmptyChk(sChkStr)) {
                return true;
            }
            if (sChkStr.Equals("0")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 파일이름을 입력 받아 이미지 여부를 반환한다.
        /// </summary>
        public static bool isImgType(string sFileExt) {
            // Case-insensitive test against .GIF, .JPG, .JPEG and .PNG after trimming; the
            // argument is an extension with its dot, e.g. ".jpg".
            bool bRtnVal = false;
            string[] strImageExt = { ".GIF", ".JPG", ".JPEG", ".PNG" };
            foreach (string strExt in strImageExt) {
                if (sFileExt.Trim().ToUpper().Equals(strExt)) {
                    bRtnVal = true;
                    break;
                }
            }
            return bRtnVal;
        }

        /// <summary>
        /// 본문 인용 부호 처리
        /// </summary>
        public static string RefContConv(string sCont) {
            // Prepares quoted text for a reply: three blank lines, then every line prefixed with
            // "> ". "a\r\nb" becomes "\n\n\n> a\r\n> b".
            string sReturnValue = "\n\n\n";

            sReturnValue = sReturnValue + "> " + sCont.Replace("\r\n", "\r\n> ");

            return sReturnValue;
        }

        /// <summary>
        /// 게시글의 내용에 허용되지 않는 html 태그 사용 여부를 체크한다.
        /// </summary>
        public static bool DoHtmlTagChk(bool bPermitAllHtmlUse,
            string sBoardHtmlUse, string sHtmlUseTag, string sContentBody) {
            // Returns false when the content passes and throws naming the offending tag otherwise.
            // Nothing is checked when all HTML is permitted or the board setting is "1"; "2"
            // treats the tag list as allowed tags and "3" as forbidden ones.
            if (!bPermitAllHtmlUse && !sBoardHtmlUse.Equals("1")) {
                // Settings other than "1", "2" and "3" skip the check entirely.
                if (sBoardHtmlUse.Equals("2") || sBoardHtmlUse.Equals("3")) {
                    if (!StrEmptyChk(sHtmlUseTag)) {
                        // Tags are separated by ";"; blank entries are ignored.
                        string[] arrHtmlUseTag = sHtmlUseTag.Split(new char[] { ';' });
                        foreach (string sTag in arrHtmlUseTag) {
                            if (sTag.Trim().Length > 0) {
                                if (sBoardHtmlUse.Equals("2")) {
                                    // In allow mode every tag in the content must start with "<"
                                    // or "</" followed by one of the allowed names; with "b;i",
                                    // "<b>x</b><p>" throws on "<p>". Matching is by prefix, and
                                    // the scan repeats for each allowed name with the same
                                    // outcome.
                                    Regex r = new Regex("<[^>]*>");
                                    MatchCollection mc = r.Matches(sContentBody);
                                    foreach (Match m in mc) {
                                        // 허용된 태그 중 어느 하나로 시작하면 된다.
                                        if (!Array.Exists(arrHtmlUseTag, t => t.Trim().Length > 0 && (m.Value.StartsWith("<" + t) || m.Value.StartsWith("</" + t)))) {
                                            throw new Exception("글 내용에 허용되지 않는 HTML 태그 (" + m.Value + ")가 포함되어 있습니다.");
                                        }
                                    }
                                } else if (sBoardHtmlUse.Equals("3")) {
                                    // In deny mode any occurrence of "<" plus a listed name
                                    // throws, e.g. "script" rejects "<script>".
                                    if (sContentBody.IndexOf("<" + sTag) > -1) {
                                        throw new Exception("글 내용에 허용되지 않는 HTML 태그 (" + sTag + ")가 포함되어 있습니다.");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Passing content always yields false.
            return false;
        }

        /// <summary>
        /// 게시물에 대한 word check
        /// </summary>
        public static bool DoWordChk(string sBadWordUse, string sBadWordItem, string sSubject, string sContent) {            
            // 단어 필터링 검사            
            if (sBadWordUse.Equals("1") && !StrEmptyChk(sBadWordItem)) {
                // Words are separated by ";"; the subject is checked before the content for each
                // word, and the first match throws naming the word.
                string[] aBadWord = sBadWordItem.Split(new char[] { ';' });
                foreach (string wChk in aBadWord) {
                    if (wChk.Trim().Length > 0) {
                        // Matching is a case-sensitive substring search, so a listed word is
                        // caught inside longer words too.
                        if (sSubject.Trim().IndexOf(wChk) > -1) {
                            throw new Exception("저장하시려는 글의 제목에 포함된 [" + wChk + "]라는 단어는 허용되지 않는 단어 입니다.");
                        }
                        if (sContent.Trim().IndexOf(wChk) > -1) {
                            throw new Exception("저장하시려는 글의 내용에 포함된 [" + wChk + "]라는 단어는 허용되지 않는 단어 입니다.");
                        }
                    }
                }
            }
            // Returns false when nothing matched; the method never returns true.
            return false;
        }

        /// <summary>
        /// 게시물 첨부 파일에 대한 FileChk
        /// </summary>
        public static bool DoFileChk(string sFileExtuse, string sFileExtItem, string sFileUpSize, HttpFileCollection arrInputFiles) {
            // Throws for the first file with a blocked extension or one over the size limit, and
            // returns false when all files pass.
            int nFileUploadSizeLimit = 0;
            // Blocked extensions are listed without dots, separated by ";", e.g. "exe;bat".
            string[] aBadFiles = sFileExtItem.Split(new char[] { ';' });
            // The size limit is in kilobytes; blank means no limit.
            if (!StrEmptyChk(sFileUpSize)) {
                nFileUploadSizeLimit = int.Parse(sFileUpSize);
            }

            // 첨부파일에 대한 체크
            for (int n = 0; n < arrInputFiles.Count; n++) {
                // Reset for each file so one blocked file does not mark the next.
                bool blnExtChk = false;
                string sUpFileName = arrInputFiles.Get(n).FileName;
                int nFileLength = arrInputFiles.Get(n).ContentLength;

                // 파일 경로와 용량 체크
                if (!StrEmptyChk(sUpFileName) && nFileLength > 0) {
                    // 파일 확장자를 가져온다.
                    string sFileName = Path.GetFileName(sUpFileName);
                    // The extension includes its dot, so the comparison below adds "." to each
                    // listed entry and ignores case: "exe" matches "A.EXE".
                    string sFileExt = Path.GetExtension(sUpFileName);

                    // 업로드 금지파일 체크
                    if (sFileExtuse.Equals("1") && !StrEmptyChk(sFileExtItem)) {
                        foreach (string sFExt in aBadFiles) {
                            // Blocked extensions are checked only when the extension setting is
                            // "1" and the list is non-blank.
                            if (!StrEmptyChk(sFExt) && sFileExt.ToUpper().Equals("." + sFExt.ToUpper())) {
                                blnExtChk = true;
                                break;
                            }
                        }
                        if (blnExtChk) {
                            throw new Exception("첨부파일 " + sFileName + "은 업로드 금지 파일 입니다.");
                        }
                    }
                    // 업로드 용량 확인
                    if (nFileUploadSizeLimit > 0 && nFileLength / 1024 > nFileUploadSizeLimit) {
                        // Integer division rounds the size down to whole kilobytes: with a limit
                        // of 100, a 102,400-byte file gives 100 and passes, while 103,424 bytes
                        // gives 101 and is rejected.
                        throw new Exception("첨부파일 " + sFileName + "은 업로드 제한 용량 " + nFileUploadSizeLimit.ToString("#,##0") + "KB를 초과하였습니다.");
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 입력된 닉네임이 사용 제한 닉네임인지 체크
        /// 사용 가능한 닉네임은 false, 사용 불가능 닉네임은 true 를 반환
        /// </summary>
        public static bool DoWriterLimitChk(string sLimitWriter, string sWriterName) {
            // Throws when the name matches a reserved entry and otherwise returns false. Entries
            // are separated by ";": "*x*" blocks names containing x, "*x" names ending in x, "x*"
            // names starting with x, and plain "x" an exact match.
            bool blnRtnVal = false;
            
            // A blank list or a blank name skips the check.
            if (!StrEmptyChk(sLimitWriter) && !StrEmptyChk(sWriterName)) {
                string[] sChkReservedWords = sLimitWriter.Split(new char[] { ';' });
                foreach (string wChk in sChkReservedWords) {
                    if (!StrEmptyChk(wChk)) {
                        if (wChk.StartsWith("*") && wChk.EndsWith("*")) {
                            // Both stars are removed and the rest trimmed, so "*adm*" blocks
                            // "myadmin".
                            if (sWriterName.IndexOf(wChk.Remove(wChk.Length - 1, 1).Remove(0, 1).Trim()) > -1) {
                                blnRtnVal = true;
                            }
                        } else if (wChk.StartsWith("*")) {
                            // Only the leading star is removed, so "*bot" blocks "chatbot".
                            if (sWriterName.EndsWith(wChk.Remove(0, 1))) {
                                blnRtnVal = true;
                            }
                        } else if (wChk.EndsWith("*")) {
                            // Only the trailing star is removed, so "adm*" blocks "admin".
                            if (sWriterName.StartsWith(wChk.Remove(wChk.Length - 1, 1))) {
                                blnRtnVal = true;
                            }
                        } else {
                            // Exact entries are trimmed before comparing and compared with case
                            // counting.
                            if (sWriterName.Equals(wChk.Trim())) {
                                blnRtnVal = true;
                            }
                        }
                        // The first matching entry throws, naming the writer.
                        if (blnRtnVal == true) {
                            throw new Exception("글쓴이 이름 \"" + sWriterName + "\"는(은) 사용할 수 없습니다.");
                        }
                    }
                }
            }
            return blnRtnVal;
        }

        /// <summary>
        /// Loads the XML file at sXmlPath and returns the inner text of the first node the XPath in
        /// sNodeStr selects; no match makes oNode null and reading it throws.
        /// </summary>
        public static string getAlertMailStr(string sXmlPath, string sNodeStr) {
            System.Xml.XmlDocument oXmlDoc = new System.Xml.XmlDocument();
            oXmlDoc.Load(sXmlPath);
            XmlNode oNode = oXmlDoc.SelectSingleNode(sNodeStr);
            string sRtnVal = oNode.InnerText;
            return sRtnVal;
        }

        /// <summary>
        /// Sends one message through System.Web.Mail and returns "OK" on success or the exception's
        /// message on failure; it never throws.
        /// </summary>
        public static string SendMail(string sMailFrom, string sMailTo, string sMailCc, string sMailBcc, string sMailSubject, string sMailContent, string sMailType) {
            string sRtnMsg = "";
            try {
                // Every field is trimmed, so callers must pass non-null strings, empty ones for
                // unused Cc and Bcc.
                MailMessage mail = new MailMessage();
                mail.From = sMailFrom.Trim();
                mail.To = sMailTo.Trim();
                mail.Cc = sMailCc.Trim();
                mail.Bcc = sMailBcc.Trim();
                mail.Subject = sMailSubject.Trim();
                mail.Body = sMailContent.Trim();

                // Mail type "1" sends HTML; any other value sends plain text.
                if (sMailType.Trim() == "1") {
                    mail.BodyFormat = MailFormat.Html;
                }
                else {
                    mail.BodyFormat = MailFormat.Text;
                }

                // These two configuration fields set the send-using value to 2 and the SMTP server
                // to the one GetSmtpServer reads from the settings file.
                mail.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = "2";
                mail.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = GetSmtpServer();

                SmtpMail.Send(mail);
                sRtnMsg = "OK";
            } catch (Exception err) {
                // The error text is returned instead of thrown, so callers decide whether a failed
                // send matters.
                sRtnMsg = err.Message;
            }
            return sRtnMsg;
        }

        /// <summary>
        /// 게시물에 대해 알림메일을 발송한다. 
        /// </summary>
        public static void AdminAlertMail(string sType, string sBoardNo, string sBoardIdx, 
            string sSubject, string sContent, 
            NBLib.CurBoardCfg mBoardCfg, NBLib.PageQryStr mPageQryInfo) {
            // Mails the board's administrators when a post ("B") or a comment (any other type) is
            // added; every error, including a failed database read, is swallowed so saving the
            // post is never interrupted.
            SqlConnection oConn = null;
            try {
                // The connection is used only for the system admin's address; GetAdminEmail opens
                // its own.
                DBUtil.DBConnection(ref oConn);
                string sBQry = string.Empty;
                string sMailReceive = string.Empty;
                object oMailAddr = string.Empty;
                string sMailForm = string.Empty;
                string sSvrHost = string.Empty;
                string sSendMail = string.Empty;
                StringWriter sbHtmlContent = new StringWriter();

                // 시스템 관리자 이메일
                sBQry = "SELECT TOP 1 mem_email FROM NB_MemberData WHERE guest_no = '000000'";
                // Reads the address of member "000000" as the fallback receiver.
                oMailAddr = SqlHelper.ExecuteScalar(oConn, CommandType.Text, sBQry);
                
                // 그룹별 이메일
                sMailForm = GetAdminEmail(sBoardNo);
                
                // Group admin addresses take priority; the system admin's address is used only
                // when the group has none.
                if (StrEmptyChk(sMailForm)) {
                    if (oMailAddr != null) {
                        sMailReceive = oMailAddr.ToString();
                    }
                } else {
                    // The group list ends with a comma, as GetAdminEmail builds it, and is used as
                    // given.
                    sMailReceive = sMailForm;
                }
                
                // 메일 내용 작성
                if (!StrEmptyChk(sMailReceive)) {
                    // Type matching ignores case, so "b" also counts as a post.
                    if (sType.ToUpper().Equals("B")) {
                        sSendMail = "[" + mBoardCfg.bnc_board_name + "]게시판에 게시물이 등록되었습니다.";
                        sbHtmlContent.WriteLine("<font size='2'>");
                        sbHtmlContent.WriteLine(mBoardCfg.bnc_board_name + "게시판에 새로운 게시물이 등록되었습니다.<br>");
                        sbHtmlContent.WriteLine("<br>");
                        // Subject and content are HTML-encoded because the mail body is sent as
                        // HTML.
                        sbHtmlContent.WriteLine("제목 : " + HttpContext.Current.Server.HtmlEncode(sSubject) + "<br>");
                        sbHtmlContent.WriteLine("<br>");
                        sbHtmlContent.WriteLine(HttpContext.Current.Server.HtmlEncode(sContent).Replace("\r\n", "<br>") + "<br>");
                        sbHtmlContent.WriteLine("<br>");
                        sbHtmlContent.WriteLine("<a href=\"http://" + HttpContext.Current.Request.Url.Host + GetBoardTransLink(sBoardNo, "VIEW", mPageQryInfo, sBoardIdx) + "\" target=\"_blank\">게시물 보기</a>");
                        sbHtmlContent.WriteLine("</font>");
                    } else {
                        sSendMail = "[" + mBoardCfg.bnc_board_name + "]게시판에 코멘트가 등록되었습니다.";
                        sbHtmlContent.WriteLine("<font size='2'>");
                        sbHtmlContent.WriteLine(mBoardCfg.bnc_board_name + "게시판에 코멘트가 등록되었습니다.<br>");
                        sbHtmlContent.WriteLine("<br>");
                        sbHtmlContent.WriteLine("내용 : " + HttpContext.Current.Server.HtmlEncode(sContent).Replace("\r\n", "<br>") + "<br>");
                        sbHtmlContent.WriteLine("<br>");
                        sbHtmlContent.WriteLine("<a href=\"http://" + HttpContext.Current.Request.Url.Host + GetBoardTransLink(sBoardNo, "VIEW", mPageQryInfo, sBoardIdx) + "\" target=\"_blank\">코멘트 보기</a>");
                        sbHtmlContent.WriteLine("</font>");
                    }
                    // The receiver is used as both sender and recipient; SendMail's return message
                    // is ignored.
                    SendMail(sMailReceive, sMailReceive, "", "", sSendMail, sbHtmlContent.ToString(), "1");
                }
            } catch {
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// 게시판별 게시물에 대한 그룹 관리자 주소를 콤마로 이은 문자열을 반환한다.
        /// </summary>
        public static string GetAdminEmail(string sBoardNo) {
            // Returns the group admins' addresses for the board's group, each followed by a comma,
            // e.g. "first,second,"; no rows or any error gives an empty string.
            string sRtnVal = string.Empty;
            SqlConnection oConn = null;

            try {
                DBUtil.DBConnection(ref oConn);
                string sSqlQry = "SELECT b.mem_email FROM NB_GroupAdminInfo a, NB_MemberData b ";
                // The group code is the first three characters of the board number, so shorter
                // board numbers make Substring throw and the catch returns an empty string.
                sSqlQry = sSqlQry + "WHERE a.guest_no = b.guest_no AND a.group_code = " + DBUtil.QryConvStr(sBoardNo.Substring(0, 3), false);
                SqlDataReader SysData_obj = SqlHelper.ExecuteReader(oConn, CommandType.Text, sSqlQry);
                while (SysData_obj.Read() == true) {
                    // Each address gets a trailing comma, including the last one.
                    sRtnVal = sRtnVal + SysData_obj["mem_email"].ToString() + ",";
                }
            } catch {
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return sRtnVal;
        }

        /// <summary>
        /// 로그인
        /// </summary>
        public static void do_login_proc(NBLib.LoginInfo oLoginInfo, double nSessOut) {
            // Writes the member number, email, homepage and name cookies with the given lifetime,
            // stamps the last visit time and counts a login for the day.
            NBCmnUtil.SaveCookiValue("MBNO", oLoginInfo.MemNo, nSessOut);
            NBCmnUtil.SaveCookiValue("MBEMAIL", oLoginInfo.MemEmail, nSessOut);
            NBCmnUtil.SaveCookiValue("MBHOMEPG", oLoginInfo.MemHomePg, nSessOut);
            NBCmnUtil.SaveCookiValue("MBNAME", oLoginInfo.MemName, nSessOut);
            do_cnt_lastvisit(oLoginInfo.MemNo);
            // Logins by member "000000" are not added to the daily login count.
            if (!oLoginInfo.MemNo.Equals("000000")) {
                do_cnt_login();
            }
        }

        /// <summary>
        /// 실제 로그인 처리
        /// </summary>
        public static string do_login(double sSessTimeOut, string sMemID, string sMemPwd) {
            // Checks id and password through nbsp_do_login_data; on success writes the login
            // cookies and returns the member number, otherwise throws with the reason.
            string sLoginRtnNo = string.Empty;
            SqlConnection oConn = null;

            try {
                DBUtil.DBConnection(ref oConn);

                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@mem_id", sMemID);
                param[1] = new SqlParameter("@mem_pwd", sMemPwd);

                SqlDataReader oData = SqlHelper.ExecuteReader(oConn, CommandType.StoredProcedure, "nbsp_do_login_data", param);
                if (oData.Read() == true) {
                    // An account whose user_enable is not "1" is refused even when the id and
                    // password match.
                    if (oData["user_enable"].ToString().CompareTo("1") == 0) {
                        NBLib.LoginInfo LoginData = new NBLib.LoginInfo();
                        LoginData.MemNo = oData["guest_no"].ToString();
                        LoginData.MemEmail = oData["mem_email"].ToString();
                        LoginData.MemHomePg = oData["homepage"].ToString();
                        LoginData.MemName = oData["mem_name"].ToString();
                        do_login_proc(LoginData, sSessTimeOut);
                        // The returned member number is the same value stored in the MBNO cookie.
                        sLoginRtnNo = LoginData.MemNo;
                    } else {
                        throw new Exception("아직 접속 승인이 이루어 지지 않은 ID 입니다.");
                    }
                } else {
                    // No row means the id or password did not match; one message covers both
                    // cases.
                    throw new Exception("아이디 또는 비밀번호가 잘못되었습니다.");
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return sLoginRtnNo;
        }

        /// <summary>
        /// 마지막 방문시간 갱신
        /// </summary>
        public static void do_cnt_lastvisit(string sGuestNo) {
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                // getdate() stamps the database server's time, not the web server's.
                string sQry = "update NB_MemberData set lastvisit_time = getdate() where guest_no = " + DBUtil.QryConvStr(sGuestNo, false);
                SqlHelper.ExecuteNonQuery(oConn, CommandType.Text, sQry);
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// 로그인 로그 갱신
        /// </summary>
        public static void do_cnt_login() {
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                StringWriter sbQryTxt = new StringWriter();
                // The day key is today's date as "yyyy.MM.dd" text; NB_Log keeps one row per key.
                string sChkDate = DateTime.Now.ToString("yyyy.MM.dd");

                // Updates the day's row when it exists and inserts it with a count of 1 when it
                // does not.
                sbQryTxt.WriteLine("IF EXISTS (SELECT * FROM NB_Log WHERE log_date = '{0}')", sChkDate);
                sbQryTxt.WriteLine("\tUPDATE NB_Log SET mem_login = mem_login + 1 WHERE log_date = '{0}'", sChkDate);
                sbQryTxt.WriteLine("ELSE");
                sbQryTxt.WriteLine("\tINSERT INTO NB_Log (log_date, mem_login) VALUES ('{0}', 1)", sChkDate);
                SqlHelper.ExecuteNonQuery(oConn, CommandType.Text, sbQryTxt.ToString());
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// 라이센스 을 설정한다.
        /// </summary>
        public static bool SetLicenseStamp(NBLib.CurBoardCfg mBoardCfg, string sViewMode, ref HtmlTable tblRightStamp, ref Literal ltrRightStamp) {
            // Builds a two-part stamp: one part from the CodeLicense app settings and one from the
            // skin's license.xml. Both must yield text, otherwise it throws; list, write, modify
            // and view pages show it and other modes hide the table.
            bool bReturnVal = false;
            try {
                string cContentType = string.Empty;
                string cContent = string.Empty;
                // The settings part is an image or text by CodeLicenseType ("IMAGE" or "TEXT"),
                // wrapped in a link when CodeLicenseLink is set.
                if (!StrEmptyChk(ConfigurationSettings.AppSettings["CodeLicenseContent"])) {
                    if (ConfigurationSettings.AppSettings["CodeLicenseType"].CompareTo("IMAGE") == 0) {
                        cContentType = "<img src='" + ConfigurationSettings.AppSettings["CodeLicenseContent"] + "' border='0' align='absmiddle'>";
                    } else if (ConfigurationSettings.AppSettings["CodeLicenseType"].CompareTo("TEXT") == 0) {
                        cContentType = ConfigurationSettings.AppSettings["CodeLicenseContent"];
                    }
                    if (!StrEmptyChk(ConfigurationSettings.AppSettings["CodeLicenseLink"])) {
                        cContentType = "<a href='" + ConfigurationSettings.AppSettings["CodeLicenseLink"] + "'>" + cContentType + "</a>";
                    }
                }

                XmlDocument xmlDoc = new XmlDocument();
                // license.xml must exist in the skin folder; a missing file makes Load throw.
                xmlDoc.Load(HttpContext.Current.Server.MapPath(mBoardCfg.bnd_skin_path + "/license.xml"));
                if (xmlDoc != null) {
                    // The skin part comes from the /design_info/created node, whose type attribute
                    // chooses image or text and whose link attribute, when non-blank, wraps it in
                    // a link.
                    XmlNode oNode = xmlDoc.SelectSingleNode("/design_info/created");
                    if (oNode != null) {
                        if (oNode.Attributes["type"].Value.Equals("IMAGE")) {
                            cContent = "<img src=\"" + mBoardCfg.bnd_skin_path + "/" + oNode.InnerText + "\" board=\"0\" align=\"absmiddle\">";
                        } else if (oNode.Attributes["type"].Value.Equals("TEXT")) {
                            cContent = oNode.InnerText;
                        }
                        if (!StrEmptyChk(oNode.Attributes["link"].Value)) {
                            cContent = "<a href=\"" + oNode.Attributes["link"].Value + "\" target=\"_blank\">" + cContent + "</a>";
                        }
                    }
                }

                // Both parts are required; either one blank throws.
                if (!StrEmptyChk(cContentType) && !StrEmptyChk(cContent)) {
                    switch (sViewMode.ToUpper()) {
                        case "LIST":
                        case "WRITE":
                        case "MODIFY":
                        case "VIEW":
                            // The stamp table gets the same width, alignment and background as the
                            // board table, so it lines up under the list.
                            SetBoardListTblCfg(mBoardCfg, tblRightStamp);
                            ltrRightStamp.Text = cContentType + cContent;
                            break;
                        default:
                            // Other modes hide the stamp table but still return true.
                            tblRightStamp.Visible = false;
                            break;
                    }
                    bReturnVal = true;
                } else {
                    throw new Exception("not found lincese file (license.xml)");
                }
            } catch (Exception ex) {
                throw ex;
            }
            return bReturnVal;
        }

        /// <summary>
        /// IP 체크
        /// </summary>
        public static bool DoIPChk(NBLib.CurBoardCfg mBoardCfg, string sBoardNo) {
            // Returns true when the caller's address is on the board's IP cut list and cutting is
            // enabled; false otherwise.
            bool bRtnVal = false;
            
            if (mBoardCfg.bnc_cut_ip_use.Equals("1")) {
                try {
                    int nIdx = -1;
                    BoardQryLib oQryLib = new BoardQryLib(sBoardNo);
                    string strHostIP = HttpContext.Current.Request.UserHostAddress;
                    // Entries are separated by ";"; an entry with "*" matches any address starting
                    // with the text before the star, e.g. "A.B.*" matches every address beginning
                    // "A.B.".
                    string sChkIP = mBoardCfg.bnc_cut_ip;

                    // IP 체크 데이터 확인
                    if (sChkIP.Trim().Length > 0) {
                        string[] arrChkIP = sChkIP.Split(new char[] { ';' });
                        foreach (string sIP in arrChkIP) {
                            nIdx = sIP.IndexOf("*");
                            if (nIdx > -1) {
                                // The prefix test is ordinal, character by character.
                                if (strHostIP.StartsWith(sIP.Substring(0, nIdx), StringComparison.Ordinal)) {
                                    bRtnVal = true;
                                    break;
                                }
                            } else {
                                // Entries without a star must equal the whole address.
                                if (strHostIP.CompareTo(sIP) == 0) {
                                    bRtnVal = true;
                                    break;
                                }
                            }
                        }
                    }
                } catch (Exception ex) {
                    throw ex;
                }
            }
            return bRtnVal;
        }

        /// <summary>
        /// Returns the Text of each selected item in order; returns null for a null list and a
        /// one-element array holding "" when nothing is selected.
        /// </summary>
        public static string[] GetCheckBoxValue(CheckBoxList objChk) {
            string[] strReturnVal = null;
            if (objChk != null) {
                string strRtnVal = string.Empty;
                foreach (ListItem li in objChk.Items) {
                    if (li != null) {
                        if (li.Selected) {
                            // Each selected text is prefixed with "|", so "A" and "C" give "|A|C"
                            // and the leading bar is dropped below.
                            strRtnVal = strRtnVal + "|" + li.Text;
                        }
                    }
                }
                if (!StrEmptyChk(strRtnVal)) {
                    strRtnVal = strRtnVal.Substring(1, strRtnVal.Length - 1);
                }
                // Splitting "A|C" gives ["A", "C"]; AddItemSaveQry joins them back with "|" to
                // store.
                strReturnVal = strRtnVal.Split(new char[] { '|' });
            }
            return strReturnVal;
        }

        /// <summary>
        /// 새로 생성될 회원의 회원번호를 얻어온다 
        /// </summary>
        public static string GetJoinNewGuestNo() {
            // Computes the next member number as the current maximum plus one, padded to six
            // digits.
            string sGuestNo = string.Empty;
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                StringWriter sbQryTxt = new StringWriter();
                // Adding 1000001 to the maximum and taking characters 2 to 7 pads with zeros:
                // maximum "000041" gives 1000042 and then "000042"; an empty table gives "000001".
                sbQryTxt.WriteLine("SELECT SUBSTRING(CONVERT(CHAR(7), CONVERT(INT, ISNULL(MAX(guest_no),'0')) + 1000001),2,6) ");
                sbQryTxt.WriteLine("FROM NB_MemberData");

                sGuestNo = SqlHelper.ExecuteScalar(oConn, CommandType.Text, sbQryTxt.ToString()).ToString();
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
            return sGuestNo;
        }
        /// <summary>
        /// 회원의 그룹별 레벨을 설정한다
        /// </summary>
        public static void SetUserLevel(string sGuestNo) {
            // Replaces the member's level in every group with that group's join level, then sets
            // the member's base level from the join settings.
            string sQuotedGuestNo = DBUtil.QryConvStr(sGuestNo, false);
            // The member number is quoted once by QryConvStr and reused in every statement below.
            string qry = "DELETE NB_UserLevelInGroup WHERE guest_no = " + sQuotedGuestNo;
            DBUtil.RunDBToNone(CommandType.Text, qry);

            qry = "SELECT group_code, ISNULL(join_level, '') join_level FROM NB_GroupInfo";
            DataTable dt = DBUtil.RunDBToDataTable(CommandType.Text, qry);
            StringWriter qryTxt = new StringWriter();

            // One INSERT line is written per group into a single batch; a group with no join level
            // gets an empty level code through ISNULL.
            foreach (DataRow dr in dt.Rows) {
                qryTxt.Write("INSERT INTO NB_UserLevelInGroup (group_code, guest_no, level_code) VALUES ");
                qryTxt.Write("('" + dr["group_code"].ToString() + "', ");
                qryTxt.Write(sQuotedGuestNo + ", ");
                qryTxt.WriteLine("'" + dr["join_level"].ToString() + "')");
            }
            DBUtil.RunDBToNone(CommandType.Text, qryTxt.ToString());

            // The base level comes from the first join setting row with join_idx '1'.
            qry = "UPDATE NB_MemberData SET level_code = (SELECT TOP 1 join_baselvl FROM NB_JoinItemCfg WHERE join_idx = '1') ";
            qry = qry + "WHERE guest_no = " + sQuotedGuestNo;
            DBUtil.RunDBToNone(CommandType.Text, qry);
        }
        /// <summary>
        /// 회원의 포인트를 조절한다
        /// </summary>
        public static void DoPointApply(int nPointNum, string sGuestNo) {
            // Adds nPointNum, which may be negative, to the member's points; zero or a blank
            // member number does nothing and database errors are swallowed.
            if (!StrEmptyChk(sGuestNo) && !nPointNum.Equals(0)) {
                StringWriter qry = new StringWriter();
                qry.Write("UPDATE NB_MemberData SET ");
                // The amount is wrapped in parentheses so a negative value stays valid SQL, e.g.
                // "+ (-5)".
                qry.Write("point_num = ISNULL(point_num, 0) + (" + nPointNum.ToString() + ") ");
                qry.WriteLine("WHERE guest_no = " + DBUtil.QryConvStr(sGuestNo, false));
                try {
                    DBUtil.RunDBToNone(CommandType.Text, qry.ToString());
                } catch {
                }
            }
        }
        /// <summary>
        /// 추가 회원정보를 화면에 출력한다.
        /// </summary>
        public static void AddMemberInfoBind(string sGuestNo, HtmlInputHidden hid_add_ctrl, HtmlTable tbl_add_item, bool bBind) {
            // Adds one table row per extra member field, with a label cell and an input cell whose
            // control depends on the field type. With bBind the member's stored values and open
            // flags are filled in; without it the fields start empty or at their marked defaults.
            SqlConnection oConn = null;
            try {
                DBUtil.DBConnection(ref oConn);
                StringWriter sbQryTxt = new StringWriter();
                if (bBind) {
                    sbQryTxt.WriteLine("SELECT");
                    sbQryTxt.WriteLine("\ta.add_item_code, a.add_item_name, a.add_item_type, a.add_item_len, a.add_item_list, a.add_item_use, ");
                    sbQryTxt.WriteLine("\tb.add_item_value, b.open_info");
                    sbQryTxt.WriteLine("FROM");
                    sbQryTxt.WriteLine("\tNB_AddMemberDataCfg a, NB_AddMemberData b");
                    sbQryTxt.WriteLine("WHERE");
                    // The *= operator is the old SQL Server outer-join syntax, keeping every
                    // configured field even when the member has no value for it.
                    sbQryTxt.WriteLine("\ta.add_item_code *= b.add_item_code ");
                    sbQryTxt.WriteLine("\tAND b.guest_no = @guest_no");
                    sbQryTxt.WriteLine("ORDER BY");
                    sbQryTxt.WriteLine("\ta.priority ASC");                                        
                } else {
                    sbQryTxt.WriteLine("SELECT");
                    sbQryTxt.WriteLine("\tadd_item_code, add_item_name, add_item_type, add_item_len, add_item_list, add_item_use ");
                    sbQryTxt.WriteLine("FROM");
                    sbQryTxt.WriteLine("\tNB_AddMemberDataCfg");
                    sbQryTxt.WriteLine("ORDER BY");
                    sbQryTxt.WriteLine("\tpriority ASC");                    
                }

                // The @guest_no parameter is sent in both modes; the query without bBind simply
                // does not use it, and a null number becomes an empty string.
                SqlDataReader myDRead = SqlHelper.ExecuteReader(oConn, CommandType.Text, sbQryTxt.ToString(), new SqlParameter("@guest_no", sGuestNo == null ? string.Empty : sGuestNo));
                HtmlTableRow oHTR = null;
                HtmlTableCell oHTC = null;
                // The hidden field is rebuilt from scratch; AddItemSaveQry later reads it to find
                // the controls to save.
                hid_add_ctrl.Value = string.Empty;
                while (myDRead.Read() == true) {
                    // A blank length becomes 0, meaning no length or row limit.
                    int nChkLen = ConvStrToInt(myDRead["add_item_len"].ToString());
                    string AddItemCode = myDRead["add_item_code"].ToString();
                    string AddItemName = myDRead["add_item_name"].ToString();
                    string AddItemList = myDRead["add_item_list"].ToString();
                    string AddItemUse = myDRead["add_item_use"].ToString();
                    string AddItemValue = string.Empty;
                    string OpenInfo = string.Empty;
                    if (bBind == true) {
                        AddItemValue = myDRead["add_item_value"].ToString();
                        OpenInfo = myDRead["open_info"].ToString();
                    }

                    oHTR = new HtmlTableRow();
                    oHTC = new HtmlTableCell();
                    oHTC.InnerText = myDRead["add_item_name"].ToString();
                    // Fields whose use code is "2" or "4" get the bold title class.
                    if (AddItemUse.Equals("2") || AddItemUse.Equals("4")) {
                        oHTC.Attributes["class"] = "nb_add_item_title_bold";
                    } else {
                        oHTC.Attributes["class"] = "nb_add_item_title";
                    }
                    oHTR.Cells.Add(oHTC);

                    // Choice lists are stored one option per line, separated by CRLF.
                    Regex regEx = new Regex("\r\n");

                    oHTC = new HtmlTableCell();
                    oHTC.Attributes["class"] = "nb_add_item_content";

                    // Control ids follow "additem_<code>_<type>", and each field's open check box
                    // "additem_<code>_CHK"; AddItemSaveQry splits the id on "_" to get the code
                    // and type, so codes must not contain "_".
                    string strCtrlID = "additem_" + AddItemCode;
                    #region . 컨트롤 추가 .
                    CheckBox chk_Open = new CheckBox();
                    chk_Open.ID = strCtrlID + "_CHK";
                    // The open check box is ticked from the stored open flag, which ConvStrToBool
                    // reads as "1" or "true".
                    chk_Open.Checked = ConvStrToBool(OpenInfo);
                    chk_Open.Text = "공개";

                    switch (myDRead["add_item_type"].ToString()) {
                        case "01":
											// Text Box를 추가한다.
                            TextBox txtBox_01 = new TextBox();
                            // FldName carries the field code on each control, while ItemUse and
                            // ItemName carry the use code and label.
                            txtBox_01.Attributes["FldName"] = AddItemCode;
                            txtBox_01.ID = strCtrlID + "_01";
                            // The control's client id and its open check box's client id are
                            // appended, each followed by "|".
                            hid_add_ctrl.Value = hid_add_ctrl.Value + txtBox_01.ClientID + "|" + chk_Open.ClientID + "|";
                            txtBox_01.CssClass = "write_input";
                            txtBox_01.Attributes["ItemUse"] = AddItemUse;
                            txtBox_01.Attributes["ItemName"] = AddItemName;
                            // 글자 길이 제한이 있는 경우
                            if (nChkLen > 0) {
                                // With a limit, the box is one column wider than the maximum
                                // length.
                                txtBox_01.Columns = nChkLen + 1;
                                txtBox_01.MaxLength = nChkLen;
                            }
                            // 수정 화면일 경우
                            if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                txtBox_01.Text = AddItemValue;
                            }
                            oHTC.Controls.Add(txtBox_01);
                            oHTC.Controls.Add(chk_Open);
                            break;
                        case "02":
											// 목록 박스에 대한 처리
                            if (!StrEmptyChk(AddItemList.Trim())) {
                                // Drop-down fields with an empty option list get no control and
                                // nothing in the hidden field.
                                DropDownList drpDownList_02 = new DropDownList();
                                drpDownList_02.Attributes["FldName"] = AddItemCode;
                                drpDownList_02.ID = strCtrlID + "_02";
                                hid_add_ctrl.Value = hid_add_ctrl.Value + drpDownList_02.ClientID + "|" + chk_Open.ClientID + "|";
                                drpDownList_02.CssClass = "basic";
                                drpDownList_02.Attributes["ItemUse"] = AddItemUse;
                                drpDownList_02.Attributes["ItemName"] = AddItemName;
                                string[] strArrValue = regEx.Split(AddItemList.Trim());
                                int i = 0;
                                int nSltPos = -1;
                                drpDownList_02.SelectedIndex = nSltPos;
                                foreach (string sItem in strArrValue) {
                                    // Blank lines are skipped without advancing i, so i stays
                                    // equal to the item index.
                                    if (!StrEmptyChk(sItem)) {
                                        string sTmpText = sItem;
                                        // A trailing "*" marks the default:
                                        // "Red\r\nBlue*\r\nGreen" lists three options with Blue,
                                        // index 1, preselected.
                                        if (sTmpText.EndsWith("*")) {
                                            nSltPos = i;
                                            sTmpText = sTmpText.Remove(sTmpText.Length - 1, 1);
                                        }
                                        // Option text is cut to 100 characters and used as both
                                        // text and value.
                                        if (sTmpText.Length > 100) {
                                            sTmpText = sTmpText.Substring(0, 100);
                                        }
                                        drpDownList_02.Items.Add(new ListItem(sTmpText, sTmpText));
                                        i = i + 1;
                                    }
                                }
                                // A stored value wins over the default mark when binding.
                                if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                    NBCmnUtil.DdlLst_Chk(drpDownList_02, AddItemValue);
                                } else {
                                    if (nSltPos > -1) {
                                        drpDownList_02.SelectedIndex = nSltPos;
                                    }
                                }
                                oHTC.Controls.Add(drpDownList_02);
                                oHTC.Controls.Add(chk_Open);
                            }
                            break;
                        case "03":
											// 라디오 버튼 처리
                            if (!StrEmptyChk(AddItemList.Trim())) {
                                // Radio lists follow the same option rules as the drop-down and
                                // are laid out horizontally.
                                RadioButtonList rbtnList_03 = new RadioButtonList();
                                rbtnList_03.Attributes["FldName"] = AddItemCode;
                                rbtnList_03.ID = strCtrlID + "_03";
                                hid_add_ctrl.Value = hid_add_ctrl.Value + rbtnList_03.ClientID + "|" + chk_Open.ClientID + "|";
                                rbtnList_03.RepeatDirection = RepeatDirection.Horizontal;
                                rbtnList_03.RepeatLayout = RepeatLayout.Flow;
                                rbtnList_03.Attributes["ItemUse"] = AddItemUse;
                                rbtnList_03.Attributes["ItemName"] = AddItemName;
                                string[] strArrValue = regEx.Split(AddItemList.Trim());
                                int i = 0;
                                int nSltPos = -1;
                                rbtnList_03.SelectedIndex = nSltPos;
                                foreach (string sItem in strArrValue) {
                                    if (!StrEmptyChk(sItem)) {
                                        string sTmpText = sItem;
                                        if (sTmpText.EndsWith("*")) {
                                            nSltPos = i;
                                            sTmpText = sTmpText.Remove(sTmpText.Length - 1, 1);
                                        }
                                        if (sTmpText.Length > 100) {
                                            sTmpText = sTmpText.Substring(0, 100);
                                        }
                                        rbtnList_03.Items.Add(new ListItem(sTmpText, sTmpText));
                                        i = i + 1;
                                    }
                                }
                                if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                    NBCmnUtil.RdoBtn_Chk(rbtnList_03, AddItemValue);
                                } else {
                                    if (nSltPos > -1) {
                                        rbtnList_03.SelectedIndex = nSltPos;
                                    }
                                }
                                oHTC.Controls.Add(rbtnList_03);
                                // The open check box is placed in parentheses after the radio
                                // options.
                                oHTC.Controls.Add(new LiteralControl(" ("));
                                oHTC.Controls.Add(chk_Open);
                                oHTC.Controls.Add(new LiteralControl(")"));

                            }
                            break;
                        case "04":
											// 체크 박스 처리
                            if (!StrEmptyChk(AddItemList.Trim())) {
                                // Check-box lists allow several defaults, recorded as an index
                                // list such as "0,2,".
                                CheckBoxList chkBoxList_04 = new CheckBoxList();
                                chkBoxList_04.Attributes["FldName"] = AddItemCode;
                                chkBoxList_04.ID = strCtrlID + "_04";
                                hid_add_ctrl.Value = hid_add_ctrl.Value + chkBoxList_04.ClientID + "|" + chk_Open.ClientID + "|";
                                chkBoxList_04.RepeatDirection = RepeatDirection.Horizontal;
                                chkBoxList_04.RepeatLayout = RepeatLayout.Flow;
                                chkBoxList_04.Attributes["ItemUse"] = AddItemUse;
                                chkBoxList_04.Attributes["ItemName"] = AddItemName;
                                string[] strArrValue = regEx.Split(AddItemList.Trim());
                                int i = 0;
                                string sSltPos = "";
                                chkBoxList_04.SelectedIndex = -1;
                                foreach (string sItem in strArrValue) {
                                    if (!StrEmptyChk(sItem)) {
                                        string sTmpText = sItem;
                                        if (sTmpText.EndsWith("*")) {
                                            sSltPos = sSltPos + i.ToString() + ",";
                                            sTmpText = sTmpText.Remove(sTmpText.Length - 1, 1);
                                        }
                                        if (sTmpText.Length > 100) {
                                            sTmpText = sTmpText.Substring(0, 100);
                                        }
                                        chkBoxList_04.Items.Add(new ListItem(sTmpText, sTmpText));
                                        i = i + 1;
                                    }
                                }
                                if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                    // Stored values are separated by "|", the form
                                    // GetCheckBoxValue and AddItemSaveQry produce.
                                    string[] strArrValue_04 = AddItemValue.Split(new char[] { '|' });
                                    foreach (string sItem in strArrValue_04) {
                                        if (!StrEmptyChk(sItem)) {
                                            NBCmnUtil.ChkBoxList_Chk(chkBoxList_04, sItem);
                                        }
                                    }
                                } else {
                                    if (!StrEmptyChk(sSltPos)) {
                                        string[] strArrSltPos = sSltPos.Split(new char[]{','});
                                        foreach (string sItem in strArrSltPos) {
                                            if (!StrEmptyChk(sItem)) {
                                                // Default indexes refer to items added above, so
                                                // they stay valid because blank lines did not
                                                // advance i.
                                                chkBoxList_04.Items[int.Parse(sItem)].Selected = true;
                                            }
                                        }
                                    }
                                }
                                oHTC.Controls.Add(chkBoxList_04);
                                oHTC.Controls.Add(new LiteralControl(" ("));
                                oHTC.Controls.Add(chk_Open);
                                oHTC.Controls.Add(new LiteralControl(")"));
                            }
                            break;
                        case "05":
											// 멀티 테스트 박스에 대한 처리
                            TextBox txtMultiLine_05 = new TextBox();
                            // Multi-line fields use the length setting as a row count rather than
                            // a character limit.
                            txtMultiLine_05.Attributes["FldName"] = AddItemCode;
                            txtMultiLine_05.ID = strCtrlID + "_05";
                            hid_add_ctrl.Value = hid_add_ctrl.Value + txtMultiLine_05.ClientID + "|" + chk_Open.ClientID + "|";
                            txtMultiLine_05.CssClass = "write_input_content";
                            txtMultiLine_05.TextMode = TextBoxMode.MultiLine;
                            txtMultiLine_05.Width = Unit.Percentage(100);
                            txtMultiLine_05.Attributes["ItemUse"] = AddItemUse;
                            txtMultiLine_05.Attributes["ItemName"] = AddItemName;
                            if (nChkLen > 0) {
                                txtMultiLine_05.Rows = nChkLen;
                            }

                            if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                txtMultiLine_05.Text = AddItemValue;
                            }
                            oHTC.Controls.Add(txtMultiLine_05);
                            oHTC.Controls.Add(chk_Open);
                            break;
                        case "06":
											// 비밀번호 텍스트 박스 처리
                            TextBox txtPassWord_06 = new TextBox();
                            // Password fields register an open check box id in the hidden field,
                            // but no check box is added to the page for them.
                            txtPassWord_06.Attributes["FldName"] = AddItemCode;
                            txtPassWord_06.ID = strCtrlID + "_06";
                            hid_add_ctrl.Value = hid_add_ctrl.Value + txtPassWord_06.ClientID + "|" + chk_Open.ClientID + "|";
                            txtPassWord_06.CssClass = "write_input";
                            txtPassWord_06.TextMode = TextBoxMode.Password;
                            txtPassWord_06.Attributes["ItemUse"] = AddItemUse;
                            txtPassWord_06.Attributes["ItemName"] = AddItemName;
                            if (nChkLen > 0) {
                                txtPassWord_06.Columns = nChkLen + 1;
                                txtPassWord_06.MaxLength = nChkLen;
                            }

                            if (bBind == true && !StrEmptyChk(AddItemValue)) {
                                // The stored value is written into the value attribute because a
                                // TextBox in password mode does not render its Text.
                                txtPassWord_06.Attributes["value"] = AddItemValue;
                            }
                            oHTC.Controls.Add(txtPassWord_06);
                            break;
                    }
                    #endregion
                    // The input cell is added after the switch, so an unknown type code still gets
                    // a row with an empty input cell.
                    oHTR.Cells.Add(oHTC);
                    tbl_add_item.Rows.Add(oHTR);
                }
            } catch (Exception ex) {
                throw ex;
            } finally {
                DBUtil.DBConnDispose(ref oConn);
            }
        }

        /// <summary>
        /// Builds and returns, without running it, a T-SQL batch saving every extra field listed in
        /// the hidden field; the caller executes it.
        /// </summary>
        public static string AddItemSaveQry(string sGuestNo, HtmlInputHidden hid_add_ctrl, UserControl objUC) {
            StringWriter sbQryTxt = new StringWriter();
            string strSaveQuery = string.Empty;
            string ctrl_attr = string.Empty;
            // The member number is quoted once and reused in every statement.
            string sQuotedGuestNo = DBUtil.QryConvStr(sGuestNo, false);
            string ctrl_value = hid_add_ctrl.Value;
            if (!StrEmptyChk(ctrl_value)) {
                // The hidden field holds ids separated by "|", with each value control listed
                // before its open check box, so the value row is inserted before the open flag is
                // updated in the same batch.
                string[] ary = ctrl_value.Split(new char[] { '|' });
                foreach (string ctrl_id in ary) {
                    Control ctrl = null;
                    if (!StrEmptyChk(ctrl_id)) {
                        // Controls are looked up inside objUC; ids not found there are skipped.
                        ctrl = objUC.FindControl(ctrl_id);
                    }
                    if (ctrl != null && ctrl.ID != null) {
                        string[] arr_ctrl = ctrl.ID.Split(new char[] {'_'});
                        // The field code is the second-to-last part of the id and the type the
                        // last: "additem_07_02" gives code "07" and type "02".
                        string sAddItemCode = DBUtil.QryConvStr(arr_ctrl[arr_ctrl.Length - 2], false);
                        switch (arr_ctrl[arr_ctrl.Length - 1].Trim()) {
                            case "01":
                                TextBox txtBox_01 = (TextBox)ctrl;
                                // Each value passes through QryConvStr before being placed in the
                                // statement text.
                                strSaveQuery = DBUtil.QryConvStr(txtBox_01.Text, false);

                                // Each field becomes an update when a row for this member and code
                                // exists, and an insert otherwise.
                                sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                sbQryTxt.WriteLine("ELSE");
                                sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                break;
                            case "02":
                                DropDownList ddl_Cmb_02 = (DropDownList)ctrl;
                                // Drop-downs, radio lists and check-box lists with no selection
                                // write nothing, leaving any stored value unchanged.
                                if (ddl_Cmb_02.SelectedIndex > -1) {
                                    strSaveQuery = DBUtil.QryConvStr(ddl_Cmb_02.SelectedValue, false);

                                    sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                    sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                    sbQryTxt.WriteLine("ELSE");
                                    sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                }
                                break;
                            case "03":
                                RadioButtonList rdo_Cmb_03 = (RadioButtonList)ctrl;
                                if (rdo_Cmb_03.SelectedIndex > -1) {
                                    strSaveQuery = DBUtil.QryConvStr(rdo_Cmb_03.SelectedValue, false);

                                    sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                    sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                    sbQryTxt.WriteLine("ELSE");
                                    sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                }
                                break;
                            case "04":
                                CheckBoxList chkBox_Cmb_04 = (CheckBoxList)ctrl;
                                if (chkBox_Cmb_04.SelectedIndex > -1) {
                                    // Selected check-box texts are joined with "|", matching how
                                    // AddMemberInfoBind splits them when binding.
                                    strSaveQuery = DBUtil.QryConvStr(string.Join("|", GetCheckBoxValue(chkBox_Cmb_04)), false);

                                    sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                    sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                    sbQryTxt.WriteLine("ELSE");
                                    sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                }
                                break;
                            case "05":
                                TextBox txtBox_05 = (TextBox)ctrl;
                                strSaveQuery = DBUtil.QryConvStr(txtBox_05.Text, false);

                                sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                sbQryTxt.WriteLine("ELSE");
                                sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                break;
                            case "06":
                                TextBox txtBox_06 = (TextBox)ctrl;
                                strSaveQuery = DBUtil.QryConvStr(txtBox_06.Text, false);

                                sbQryTxt.WriteLine("IF EXISTS(SELECT * FROM NB_AddMemberData WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode + ")");
                                sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET add_item_value = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                sbQryTxt.WriteLine("ELSE");
                                sbQryTxt.WriteLine("\tINSERT INTO NB_AddMemberData (guest_no, add_item_code, add_item_value) VALUES (" + sQuotedGuestNo + ", " + sAddItemCode + ", " + strSaveQuery + ")");
                                break;
                            case "CHK":
                                CheckBox chkBox = (CheckBox)ctrl;
                                strSaveQuery = DBUtil.QryConvStr(ConvBoolToStr(chkBox.Checked), false);

                                // The open flag is only updated, never inserted, so it needs the
                                // value row created by the earlier statement in the batch.
                                sbQryTxt.WriteLine("\tUPDATE NB_AddMemberData SET open_info = " + strSaveQuery + " WHERE guest_no = " + sQuotedGuestNo + " AND add_item_code = " + sAddItemCode);
                                break;
                        }
                    }
                }
            }
            // An empty hidden field gives an empty string, which the caller should skip running.
            return sbQryTxt.ToString();
        }
    }
}
