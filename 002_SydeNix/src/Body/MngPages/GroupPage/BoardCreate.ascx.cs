using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;

namespace SydeNix.Body.MngPages.GroupPage
{
    /// <summary>
    ///        BoardCreate에 대한 요약 설명입니다.
    ///</summary>
    public class BoardCreate : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.TextBox txt_board_name;
        protected System.Web.UI.WebControls.RadioButtonList rdo_init_cfg;
        protected System.Web.UI.WebControls.DropDownList ddl_board_list;
        protected System.Web.UI.WebControls.DropDownList ddl_cfg_xml;
        protected System.Web.UI.WebControls.ImageButton imgbtn_create;

        private string sGroupCode = string.Empty; //선택한 게시판 그룹 코드
        /// <summary>
        /// Page_Load casts the hosting page to BoardMng, so this control throws
        /// InvalidCastException on any other page.
        /// </summary>
        private SydeNix.Body.BoardMng.BoardMng objParentPage = null;// 상위 페이지 객체

        /// <summary>
        ///        페이지 로드 이벤트 메서드
        ///</summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // 페이지 파라메타로 넘긴 선택한 그룹 코드
            sGroupCode = NBCmnUtil.QStrLoad("gno");

            // 상위 페이지 객체 생성
            objParentPage = (SydeNix.Body.BoardMng.BoardMng)this.Parent.Page;

            // 상단 Title 표시
            NBAdminUtil.view_pagetitle((Label)objParentPage.FindControl("lbl_page_name"), "그룹 관리 : <font color='#FFC0C0'>" + NBAdminUtil.GetGroupName(sGroupCode) + "</font> 게시판 생성", false);

            // Runs on every request, postbacks included, so options "1" and "2" are removed each
            // time.
            InitSetting();

            //관리자 액션 버튼 처리 부분--------------------
            Panel pAuthDeny = ((Panel)objParentPage.FindControl("pnl_auth_deny"));
            NBAdminUtil.DisplayAdminAuth(sGroupCode, NBLib.MngAuthRole.BoardCreate, this.imgbtn_create, pAuthDeny);
        }

        /// <summary>
        ///        컨트롤 이벤트 핸들러 연결
        ///</summary>
        private void DoPageEventSet()
        {
            this.rdo_init_cfg.SelectedIndexChanged += new EventHandler(this.rdo_init_cfg_SelectedIndexChanged);
            this.imgbtn_create.Click += new ImageClickEventHandler(this.imgbtn_create_Click);
        }

        /// <summary>
        /// Cfg 방법 초기 셋팅 메서드(현재는 다른 게시판 설정 파일을 복사 하는 방식은 사용안함)
        /// </summary>
        private void InitSetting()
        {
            // ListItem equality compares both text and value. An item whose markup text differs
            // even slightly would not be removed.
            rdo_init_cfg.Items.Remove(new System.Web.UI.WebControls.ListItem("다른 게시판 설정 적용", "1"));
            rdo_init_cfg.Items.Remove(new System.Web.UI.WebControls.ListItem("설정 XML 파일", "2"));

            CfgMethod_CtrlChk();
        }

        /// <summary>
        /// Cfg 방법에 따른 컨트롤 처리 메서드
        /// </summary>
        private void CfgMethod_CtrlChk()
        {
            // 초기화
            this.ddl_board_list.Enabled = false;
            // Both controls are hidden first so that only the chosen method's control is shown.
            this.ddl_board_list.Visible = false;

            this.ddl_cfg_xml.Enabled = false;
            this.ddl_cfg_xml.Visible = false;

            // MMS 관리자 설정(게시판 기본)
            switch (rdo_init_cfg.SelectedValue)
            {
                case "0":
                    break;
                case "1": //다른 설정을 복사
                    this.ddl_board_list.Enabled = true;
                    this.ddl_board_list.Visible = true;

                    break;
                case "2": //외부 설정 파일 사용
                    this.ddl_cfg_xml.Enabled = true;
                    this.ddl_cfg_xml.Visible = true;

                    break;
                default:
                    break;
            }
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
        ///        디자이너 지원에 필요한 메서드입니다.
        ///        이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        ///</summary>
        private void InitializeComponent()
        {
            this.imgbtn_create.Click += new ImageClickEventHandler(this.imgbtn_create_Click);
            this.Load += new EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// 설정 방식 선택에 따른 컨트롤 Visible 처리
        /// </summary>
        private void rdo_init_cfg_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CfgMethod_CtrlChk();
        }

        /// <summary>
        /// 게시판 이름 입력값 체크한다.
        /// </summary>
        private bool InputValidChk()
        {
            // Creation is refused without a group code, since the board number is derived from it.
            if (NBUtil.StrEmptyChk(sGroupCode))
            {
                NBCmnUtil.ViewMsgGoBack(this.Page, "그룹을 선택해 주세요.");
                return false;
            }

            if (this.txt_board_name.Text.Trim().Length == 0)
            {
                NBCmnUtil.ViewMsgGoBack(this.Page, "게시판 이름을 입력해 주세요.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 게시판 생성 첨부 파일을 저장할 폴더를 생성하는 메서드
        /// 저장 폴더명 : 업로드 루트 경로 + "\NB_BoardData_" + 게시판번호
        /// </summary>
        /// <param name="sBoardNo"></param>
        private void DoCreateBoardDataFolder(string sBoardNo)
        {
            // Example: board number "000012" gives the upload root + "\NB_BoardData_000012". An
            // existing folder is deleted with all its contents first, so the board starts empty.
            string strDataFolder = NBUtil.GetUploadRootPath() + "\\NB_BoardData_" + sBoardNo;

            if (System.IO.Directory.Exists(strDataFolder))
            {
                System.IO.Directory.Delete(strDataFolder, true);
            }

            System.IO.Directory.CreateDirectory(strDataFolder);
        }

        /// <summary>
        /// 게시판 테이블 생성 XML 파일 로드하여
        /// 기본 설정 윈도우에서 설정된 게시판 기본 설정과,
        /// 게시판 생성 XML 파일 로드한 정보를 바탕으로
        /// 쿼리를 만들어 실행한다.
        /// </summary>
        /// <param name="sBoardNo">생성할 게시판 번호</param>
        /// <param name="sBoardName">생성할 게시판 이름</param>
        private bool DefaultSettingCreate(System.Data.SqlClient.SqlConnection dbSqlConn, string sBoardNo, string sBoardName)
        {
            bool RetVal = false;

            if (sBoardNo.Trim().Length > 0 && sBoardName.Trim().Length > 0)
            {
                System.Xml.XmlDocument cfgXD = new System.Xml.XmlDocument();
                // The relative path is resolved against the current request's path, not this
                // control's folder.
                cfgXD.Load(Server.MapPath("../../CfgXml/TableCreate.xml")); //게시판 테이블 생성 정보

                // Every Script node runs in document order. Its InnerText is HTML-decoded once
                // more before the placeholders are replaced.
                System.Xml.XmlNodeList cfgXNodeList = cfgXD.GetElementsByTagName("Script");

                if (cfgXNodeList.Count > 0)
                {
                    foreach (System.Xml.XmlNode cfgXNode in cfgXNodeList)
                    {
                        string strQry = cfgXNode.InnerText;
                        if (strQry.Length > 0)
                        {
                            strQry = ReplaceString(Server.HtmlDecode(strQry), sBoardNo, sBoardName);
                            SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, strQry);
                        }
                    }
                }
                // 기본 디폴트 데이터 ---------
                cfgXD.Load(Server.MapPath("../../CfgXml/BoardDefaultData.xml"));
                // Only the first DefaultData node is used, and it is not HTML-decoded.
                cfgXNodeList = cfgXD.GetElementsByTagName("DefaultData");
                if (cfgXNodeList.Count > 0)
                {
                    string strQry = cfgXNodeList[0].InnerText;
                    if (strQry.Length > 0)
                    {
                        strQry = ReplaceString(strQry, sBoardNo, sBoardName);
                        SqlHelper.ExecuteNonQuery(dbSqlConn, CommandType.Text, strQry);
                    }
                }

                // True means only that both inputs were non-empty. Load and SQL exceptions are not
                // caught here and reach imgbtn_create_Click.
                RetVal = true;
            }
            return RetVal;
        }

        /// <summary>
        /// 변경할 문자열을 지정한 문자열로 변경하여 변환한 문자열을 반환하는 메서드
        /// </summary>
        /// <param name="sOriginStr"></param>
        /// <param name="sBoardNo"></param>
        /// <param name="sBoardName"></param>
        /// <returns></returns>
        private string ReplaceString(string sOriginStr, string sBoardNo, string sBoardName)
        {
            string retStr = sOriginStr.Replace("#BoardNo#", sBoardNo);
            // Apostrophes in the name are doubled for SQL string literals: O'Neil becomes O''Neil.
            // The board number is inserted unchanged.
            retStr = retStr.Replace("#BoardName#", sBoardName.Replace("'", "''"));

            return retStr;
        }

        /// <summary>
        /// 게시판 생성 버튼 클릭 이벤트 메서드
        /// </summary>
        private void imgbtn_create_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
            //관리자 체크
            if (NBAdminUtil.ChkAdminAuth(sGroupCode, NBLib.MngAuthRole.BoardCreate))
            {
                //입력 값 체크가 참일 경우 처리 한다.
                if (InputValidChk())
                {
                    string sBoardNo = "";
                    string sBoardName = this.txt_board_name.Text.Trim();

                    SqlConnection dbSqlConn = null;

                    try
                    {
                        DBUtil.DBConnection(ref dbSqlConn);

                        sBoardNo = SqlHelper.ExecuteScalar(dbSqlConn, CommandType.Text, AdminQryLib.NewBoardNo(sGroupCode)).ToString();
                        dbSqlConn.Close();

                        if (sBoardNo.Trim().Length > 0 && sBoardName.Trim().Length > 0)
                        {
                            // Example: "12" becomes "000012". Numbers of six or more digits stay
                            // as they are.
                            sBoardNo = sBoardNo.PadLeft(6, '0');

                            // Only option "0" creates tables. The other options still get a data
                            // folder and a redirect.
                            switch (this.rdo_init_cfg.SelectedValue)
                            {
                                case "0": // MMS 관리자 설정
                                    DefaultSettingCreate(dbSqlConn, sBoardNo, sBoardName);
                                    break;
                                case "1": // 다른 설정 복사
									break;
                                case "2": // XML File 설정
									break;
                                default:
									break;
                            }

							DoCreateBoardDataFolder(sBoardNo);

                        	objParentPage.DisplayBoardMenu();
							string navUrl = "../BoardMng/BoardMng.aspx";
							if (Request.QueryString["vm"] != null)
							{
								navUrl += "?vm=s";
							}
                            // Passing false stops Redirect from aborting the thread, so the catch
                            // below never sees a ThreadAbortException.
                            Response.Redirect(navUrl, false);
                        }
                    }
                    catch (Exception err)
                    {
                        NBCmnUtil.ViewAlertMsg(this.Page, err.Message);
                    }
                    finally
                    {
                        DBUtil.DBConnDispose(ref dbSqlConn);
                    }
                }
            }
            else
            {
                NBCmnUtil.ViewAlertMsg(this.Page, "권한이 없습니다.");
            }
        }
    }
}
