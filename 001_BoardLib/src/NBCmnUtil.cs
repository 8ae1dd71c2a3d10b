/*
 * Helpers for ASP.NET Web Forms pages: reading trimmed request values and cookies, moving data
 * between a DataRow and input controls, and emitting alert scripts. The control helpers rely on
 * one ID convention, a type prefix, an underscore, then a column name. DataTbl_to_Control fills
 * controls from a row by that prefix, DoControlsEnableChange toggles them, and GetUpdateFields
 * reads them back into a list of DBUtil.InsertParamItem results. SaveCookiValue copies login
 * cookie values into the session so that ChkLoginCookies can blank, for the rest of a request, any
 * login cookie that no longer agrees. Every View* method registers its script under the same
 * startup key "errAlert", so one page request does not collect several of these blocks.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace BoardLib {
    /// <summary>
    /// Only static members are used; the public constructor does nothing.
    /// </summary>
    public class NBCmnUtil {
        public NBCmnUtil() {}

        /// <summary>
        /// GET으로 넘어온 state
        /// </summary>
        /// <param name="s_name"></param>
        /// <returns></returns>
        public static string QStrLoad(string s_name)
        {
            // Stays empty unless the query-string value exists and NBUtil.StrEmptyChk reports it
            // non-empty, so a missing parameter and a blank one both come back as an empty string,
            // never null.
            string upcheck = string.Empty;
            
            if (!NBUtil.StrEmptyChk(System.Web.HttpContext.Current.Request.QueryString[s_name]))
            {
                upcheck = System.Web.HttpContext.Current.Request.QueryString[s_name].Trim();
            }
            return upcheck;
        }

        /// <summary>
        /// POST로 넘어온 state
        /// </summary>
        /// <param name="s_name"></param>
        /// <returns></returns>
        public static string FStrLoad(string s_name) 
        { 
            // Same rule as QStrLoad, applied to posted form fields: a missing or empty field
            // yields an empty string, otherwise the value with outer whitespace trimmed.
            string upcheck = string.Empty;
            
            if (!NBUtil.StrEmptyChk(System.Web.HttpContext.Current.Request.Form[s_name])) 
            { 
                upcheck = System.Web.HttpContext.Current.Request.Form[s_name].Trim(); 
            }
            return upcheck; 
        } 

        /// <summary>
        /// 이메일 형식 체크
        /// </summary>
        /// <param name="str_email"></param>
        /// <returns></returns>
        public static bool ValidChk_Email(string str_email) {
            bool ret_val = false;
            Regex reg = new Regex(@"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
            // The result is true when the string does not match, so a caller gets true for a badly
            // formed address and false for a well formed one. A null argument makes IsMatch throw.
            if (!reg.IsMatch(str_email)) { ret_val = true; }
            return ret_val;
        }

        /// <summary>
        /// 비트 연산자를 이용한 플래그 체크
        /// </summary>
        /// <param name="sSrcText"></param>
        /// <param name="nFlag"></param>
        /// <returns></returns>
        public static bool ChkBitFlag(string sSrcText, int nFlag) { 
            bool bRet = false;
            // The && short-circuits, so int.Parse runs only on non-empty text. Text that is not an
            // integer makes it throw FormatException. All bits of nFlag must be set: "6" with flag
            // 2 gives 6&2=2, true; "6" with flag 3 gives 6&3=2, false; flag 0 is true for any
            // number.
            if (!NBUtil.StrEmptyChk(sSrcText) && ((int.Parse(sSrcText) & nFlag) == nFlag)) { 
                bRet = true; 
            }
            return bRet; 
        }

        /// <summary>
        /// Reads the whole file as text in the system's default ANSI encoding. A path that does not
        /// exist returns an empty string, the same as an empty file.
        /// </summary>
        public static String TextFileRead(String sPath)
        {
            String sRet = String.Empty;

            if (File.Exists(sPath))
            {
                StreamReader sr = new StreamReader(sPath, System.Text.Encoding.Default);
                sRet = sr.ReadToEnd();
                sr.Close();
            }
            return sRet;
        }

        /// <summary>
        /// 해쉬테이블에 sKey가 들어 있는지 가져온다.
        /// </summary>
        /// <param name="hsTbl"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static bool HsTblKeyExist(Hashtable hsTbl, String sKey) { 
            bool bRet = false; 

            // The null and length checks come before ContainsKey so a null table or key never
            // throws. A key that is present but maps to null counts as absent, and a
            // whitespace-only key is always reported absent.
            if ((hsTbl != null) && (sKey != null) && (sKey.Trim().Length > 0) 
                && (hsTbl.ContainsKey(sKey)) && (hsTbl[sKey] != null) 
            ) { bRet = true; } 
 
            return bRet; 
        } 

        /// <summary>
        /// 테이블의 필드 입력 값을 체크할 수 있도록 입력 길이를 셋팅한다.
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="objContCols"></param>
        public static void FieldInputValidSetting(String sTableName, ArrayList objContCols) { 

            // Sets each TextBox MaxLength from the table's column sizes, so the browser stops
            // input that would not fit the column.
            SqlConnection conn = null;

            try
            {
                DBUtil.DBConnection(ref conn);

                SqlParameter[] dbParam ={
                                            new SqlParameter("@objname", SqlDbType.NVarChar)
                                        };
                dbParam[0].Value = sTableName;

                // sp_help on a table returns several result sets. The second one lists the columns
                // with their Column_name, Type and Length, where Length is a size in bytes.
                DataSet ds = SqlHelper.ExecuteDataset(conn, CommandType.StoredProcedure, "sp_help", dbParam);

                // 테이블 컬럼의 길이를 가져온다.
                DataTable dtTableCols = ds.Tables[1];
                if (dtTableCols.Rows.Count > 0)
                {
                    TextBox txtCtrl;
                    foreach (DataRow dtRow in dtTableCols.Rows)
                    {
                        switch (dtRow["Type"].ToString().ToUpper())
                        {
                            case "VARCHAR":

                                // Only a control whose ID is exactly "txt_" plus the column name
                                // is touched. Columns of other types, and controls with other
                                // prefixes, keep their MaxLength.
                                txtCtrl = (TextBox)FindContolAtID("txt_" + dtRow["Column_name"], objContCols);
                                if (txtCtrl != null)
                                {
                                    txtCtrl.MaxLength = (int)dtRow["Length"];
                                }
                                break;

                            case "NVARCHAR":

                                txtCtrl = (TextBox)FindContolAtID("txt_" + dtRow["Column_name"], objContCols);
                                if (txtCtrl != null)
                                {
                                    // Length is in bytes and nvarchar uses two bytes per
                                    // character, so nvarchar(50) reports 100 and gets MaxLength
                                    // 50.
                                    txtCtrl.MaxLength = (int)(dtRow["Length"]) / 2;
                                }
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception Error)
            {
                throw Error;
            }
            finally
            {
                // Runs whether the query succeeded or threw, so the connection opened by
                // DBUtil.DBConnection is always handed back to DBUtil.DBConnDispose.
                DBUtil.DBConnDispose(ref conn);
            }
        }

        /// <summary>
        /// ID에 맞는 Control을 찾는다.
        /// </summary>
        /// <param name="sID"></param>
        /// <param name="objConts"></param>
        /// <returns></returns>
        public static System.Web.UI.Control FindContolAtID(string sID, ArrayList objConts)
        {
            System.Web.UI.Control objRet = null;

            // Linear scan where the first match wins, compared case-sensitively. Every item must
            // be a Control with a non-null ID, since ID.Equals is called on each. Returns null
            // when nothing matches.
            foreach (System.Web.UI.Control ctrl in objConts)
            {
                if (ctrl.ID.Equals(sID))
                {
                    objRet = ctrl;
                    break;
                }
            }

            return objRet;
        }

        /// <summary>
        /// 현재 페이지의 TextBox Control을 전부 가져온다.
        /// </summary>
        /// <param name="objValidChkCont"></param>
        /// <param name="objConts"></param>
        public static void PageTextBoxControls(ArrayList objValidChkCont, ControlCollection objConts) 
        {
            // The new TextBox is only used for its runtime type. The comparison is exact, so
            // controls of classes derived from TextBox are not collected.
            TextBox txtBox = new TextBox();
            foreach (Control cont in objConts) { 
                if (cont.GetType() == txtBox.GetType()) {
                    objValidChkCont.Add(cont); 
                }
                // Recurses depth-first into every child collection and appends to the caller's
                // list without clearing it, so calling twice with the same list adds each TextBox
                // twice.
                if (cont.Controls != null) { PageTextBoxControls(objValidChkCont, cont.Controls); }
            }
        }

        /// <summary>
        /// 콤보박스에 DataBinding을 한다.
        /// </summary>
        /// <param name="objDDList"></param>
        /// <param name="ds"></param>
        /// <param name="sTblName"></param>
        /// <param name="sTextField"></param>
        /// <param name="sValueField"></param>
        public static void DDListDataBind(ref DropDownList objDDList, DataSet ds, 
            string sTblName, string sTextField, string sValueField) {

            // With no DataMember set, the list binds to the DataSet's first table, using the given
            // columns for item text and value.
            objDDList.DataSource = ds;
            objDDList.DataTextField = sTextField;
            objDDList.DataValueField = sValueField;
            objDDList.DataBind();
        }

        /// <summary>
        /// ChkBox에 데이터를 Checked 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void ChkBox_Chk(CheckBox objCtrl, string chkValue)
        {
            // Only the exact string "1" checks the box. "0", an empty string and any other text
            // such as "true" or " 1" uncheck it. A null value throws at Length.
            if (chkValue.Length == 0)
            {
                objCtrl.Checked = false;
            }
            else
            {
                if (chkValue.CompareTo("1") == 0)
                {
                    objCtrl.Checked = true;
                }
                else if (chkValue.CompareTo("0") == 0)
                {
                    objCtrl.Checked = false;
                }
                else
                {
                    objCtrl.Checked = false;
                }
            }
        }

        /// <summary>
        /// ChkBoxList에 데이터를 Checked 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void ChkBoxList_Chk(CheckBoxList objCtrl, string chkValue) {
            // Matches the item by its text, not its value, and selects only that item. Other items
            // keep their state, so repeated calls add to the selection.
            if (!NBUtil.StrEmptyChk(chkValue)) {
                ListItem itemChk = objCtrl.Items.FindByText(chkValue);
                if (itemChk != null) { itemChk.Selected = true; }
            }
        }

        /// <summary>
        /// ChkBox의 비트값을 Checked 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void ChkBox_BitChk(CheckBox objCtrl, string chkValue)
        {
            // An empty value returns at once and leaves Checked unchanged. A null value throws.
            if (chkValue.Length == 0) { return; }

            string sCtrID = objCtrl.ID;
            string[] objIDs = sCtrID.Split('_');

            // The last underscore-separated part of the control ID is the bit this box stands for.
            // If the ID has no underscore, or NBUtil.ChkNumType rejects either number, Checked is
            // left as it was.
            if ((objIDs.Length > 1) && (NBUtil.ChkNumType(objIDs[objIDs.Length - 1], 0)) && (NBUtil.ChkNumType(chkValue, 0)))
            {
                // 컨트롤 ID 마지막 필드를 숫자로 변환한다.
                int nCtrlID = int.Parse(objIDs[objIDs.Length - 1]);

                // 읽어들인 값을 숫자로 변환한다.
                int nChkVal = int.Parse(chkValue);

                // 비트 값과 연산해서 해당 값이 있으면 Checked, 없으면 Uncheked 해준다.
                if ((nChkVal & nCtrlID) == nCtrlID)
                {
                    // For ID "bitchk_Opt_4", value "6" gives 6&4=4 and checks the box, while value
                    // "3" gives 3&4=0 and unchecks it.
                    objCtrl.Checked = true;
                }
                else
                {
                    objCtrl.Checked = false;
                }
            }
        }

        /// <summary>
        /// RdoBtn을 Checked 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkIdx"></param>
        public static void RdoBtn_Chk(RadioButtonList objCtrl, int chkIdx)
        {
            // Selects by position. An index of -1 clears the selection, and an index past the last
            // item makes the list control throw ArgumentOutOfRangeException.
            objCtrl.SelectedIndex = chkIdx;
        }

        /// <summary>
        /// RdoBtn을 Selected 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void RdoBtn_Chk(RadioButtonList objCtrl, string chkValue)
        {
            // Clears first so an earlier selection cannot survive. Items are matched by text. When
            // nothing matched, or the value was empty, the first item is selected.
            objCtrl.SelectedIndex = -1;
            if (!NBUtil.StrEmptyChk(chkValue)) 
            {
                ListItem curItem = objCtrl.Items.FindByText(chkValue);
                if (curItem != null) { curItem.Selected = true; }
            }


            if (objCtrl.SelectedIndex == -1)
            {
                objCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Drop Down List에 데이터를 Selected 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void DdlLst_Chk(DropDownList objCtrl, string chkValue) {
            // Unlike RdoBtn_Chk, items are matched by value. Clearing first and falling back to
            // index 0 means a value not in the list leaves the first item selected.
            objCtrl.SelectedIndex = -1;
            if (!NBUtil.StrEmptyChk(chkValue))
            {
                ListItem chkItem = objCtrl.Items.FindByValue(chkValue);
                if (chkItem != null) { chkItem.Selected = true; }
            }
            if (objCtrl.SelectedIndex == -1) {
                objCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// List Box에 데이터를 Selected 시킨다.
        /// </summary>
        /// <param name="objCtrl"></param>
        /// <param name="chkValue"></param>
        public static void DdlLst_Chk(ListBox objCtrl, string chkValue)
        {
            // Setting SelectedIndex to -1 clears every selected item, even in a multi-select list
            // box, so at most the matched item, or else the first, ends up selected.
            objCtrl.SelectedIndex = -1;
            if (!NBUtil.StrEmptyChk(chkValue))
            {
                ListItem chkItem = objCtrl.Items.FindByValue(chkValue);
                if (chkItem != null) { chkItem.Selected = true; }
            }
            if (objCtrl.SelectedIndex == -1)
            {
                objCtrl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// DataTbl에서 리스트 박스에 반영
        /// </summary>
        /// <param name="objLst"></param>
        /// <param name="lstValue"></param>
        public static void LstBox_Bind(ListBox objLst, string lstValue) 
        {
            // Text that is empty or only whitespace leaves the existing items in place. Otherwise
            // the list is rebuilt from the ';'-separated parts, the format GetListItemToStr
            // writes.
            if (lstValue.Trim().Length > 0)
            {
                objLst.Items.Clear();
                string[] arrTmpLst = lstValue.Split(';');
                foreach (string strTmpItem in arrTmpLst)
                {
                    // Empty parts are skipped, so "a;b;" gives two items, a and b. The test trims
                    // but the item does not, so " a" is added with its leading space, as both text
                    // and value.
                    if (strTmpItem.Trim().Length > 0)
                    {
                        objLst.Items.Add(new ListItem(strTmpItem, strTmpItem));
                    }
                }
            }
        }

        /// <summary>
        /// 데이타 테이블에서 받아온 값을 입력 컨트롤에 셋팅해 주는 기능
        /// </summary>
        /// <param name="dtBoardCfg">데이타 테이블</param>
        /// <param name="objContCol">폴더명_컬럼명으로 컨트롤의 아이디를 정의한다</param>
        public static void DataTbl_to_Control(DataRow dtBoardCfg, ControlCollection objContCol)
        {
            string sCtrID, sCtrType, sDataName;
            

            // Only the direct children of the collection are visited, not nested controls. The
            // column named by the ID must exist in the row, or the DataRow indexer throws.
            foreach (Control ctrl in objContCol)
            {
                if( ctrl.ID != null )
                {
                    sCtrID = ctrl.ID;
                    // IndexOf > 0 skips IDs with no underscore and IDs that begin with one. The
                    // prefix is compared case-insensitively through ToUpper.
                    if (sCtrID.IndexOf('_') > 0)
                    {
                        sCtrType = sCtrID.Substring(0, sCtrID.IndexOf('_'));
                        // Everything after the first underscore is the column name. For
                        // "txt_Title", IndexOf is 3, so Substring(4, 9-4) gives "Title".
                        sDataName = sCtrID.Substring(sCtrID.IndexOf('_') + 1, sCtrID.Length - (sCtrID.IndexOf('_') + 1));

                       

                        switch (sCtrType.ToUpper())
                        {
                            case "TXT":
                            // OTXT and LTR controls are filled here but have no case in
                            // GetUpdateFields, so their contents are shown but never sent back. A
                            // DBNull value becomes an empty string through ToString.
                            case "OTXT":

                                TextBox objTxt = (TextBox)ctrl;
                                objTxt.Text = dtBoardCfg[sDataName].ToString();

                                break;

                            case "NTXT":

                                TextBox objNTxt = (TextBox)ctrl;
                                // The column value goes through NBUtil.ConvStrToInt and back to
                                // text, so the box shows it in integer form.
                                objNTxt.Text = NBUtil.ConvStrToInt(dtBoardCfg[sDataName].ToString()).ToString();

                                break;

                            case "LTR":

                                Literal objLit = (Literal)ctrl;
                                objLit.Text = dtBoardCfg[sDataName].ToString();
                                break;
      
                            case "RDOLST":

                                RadioButtonList objRdoLst = (RadioButtonList)ctrl;
                                // The int overload of RdoBtn_Chk is used, so the stored number is
                                // taken as an item position, not an item text.
                                NBCmnUtil.RdoBtn_Chk(objRdoLst, NBUtil.ConvStrToInt(dtBoardCfg[sDataName].ToString()));

                                break;

                            case "CHK":

                                CheckBox objChk = (CheckBox)ctrl;
                                NBCmnUtil.ChkBox_Chk(objChk, dtBoardCfg[sDataName].ToString());
                                break;

                            case "BITCHK":

                                objChk = (CheckBox)ctrl;
                                // For BITCHK the column name lies between the first and last
                                // underscores. For "bitchk_Opt_4", IndexOf is 6 and LastIndexOf is
                                // 10, so Substring(7, 3) gives "Opt". The trailing "4" is the bit
                                // that ChkBox_BitChk tests, so such IDs need at least two
                                // underscores.
                                sDataName = sCtrID.Substring(sCtrID.IndexOf('_') + 1, sCtrID.LastIndexOf('_') - 1 - sCtrID.IndexOf('_'));
                                NBCmnUtil.ChkBox_BitChk(objChk, dtBoardCfg[sDataName].ToString());

                                break;

                            case "DDL":

                                DropDownList objDDL = (DropDownList)ctrl;
                                NBCmnUtil.DdlLst_Chk(objDDL, dtBoardCfg[sDataName].ToString());
                                break;

                            case "LST":

                                ListBox objLst = (ListBox)ctrl;
                                NBCmnUtil.LstBox_Bind(objLst, dtBoardCfg[sDataName].ToString());
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 컨트롤들의 활성화 여부를 변경한다.
        /// </summary>
        /// <param name="objCtrlCol"></param>
        /// <param name="bEnable"></param>
        public static void DoControlsEnableChange(ControlCollection objCtrlCol, bool bEnable)
        {
            string sCtrID, sCtrType, sDataName;

            // Only direct children with a prefixed ID are changed. OTXT, LTR and BITCHK controls
            // have no case here and keep their Enabled state.
            foreach (Control ctrl in objCtrlCol)
            {
                if (ctrl.ID != null && ctrl.ID.IndexOf('_') > 0)
                {
                    sCtrID = ctrl.ID;
                    sCtrType = sCtrID.Substring(0, sCtrID.IndexOf('_'));
                    sDataName = sCtrID.Substring(sCtrID.IndexOf('_') + 1, sCtrID.Length - sCtrID.IndexOf('_') - 1);

                    switch (sCtrType.ToUpper())
                    {
                        case "TXT":

                            TextBox objTxt = (TextBox)ctrl;
                            objTxt.Enabled = bEnable;
                            break;

                        case "NTXT":

                            TextBox objNTxt = (TextBox)ctrl;
                            objNTxt.Enabled = bEnable;
                            break;

                        case "RDOLST":

                            RadioButtonList objRdoLst = (RadioButtonList)ctrl;
                            objRdoLst.Enabled = bEnable;
                            break;

                        case "CHK":

                            CheckBox objChk = (CheckBox)ctrl;
                            objChk.Enabled = bEnable;
                            break;

                        case "DDL":
                        // UDDL is toggled and collected by GetUpdateFields but has no case in
                        // DataTbl_to_Control, so it is never filled from the row.
                        case "UDDL":

                            DropDownList objDDL = (DropDownList)ctrl;
                            objDDL.Enabled = bEnable;
                            break;

                        case "LST":

                            ListBox objLst = (ListBox)ctrl;
                            objLst.Enabled = bEnable;
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// 컨트롤에 입력되어 있는 값을 가져온다.
        /// </summary>
        /// <param name="objCtrlCol"></param>
        /// <returns></returns>
        public static ArrayList GetUpdateFields(ControlCollection objCtrlCol) {
            // One item per recognised control, in the order of the collection, each built by
            // DBUtil.InsertParamItem from the column name, a FieldQryType and the text value.
            ArrayList dbParams = new ArrayList();

            string sCtrID, sCtrType, sDataName;

            foreach (Control ctrl in objCtrlCol)
            {
                if (ctrl.ID != null && ctrl.ID.IndexOf('_') > 0)
                {
                    sCtrID = ctrl.ID;
                    sCtrType = sCtrID.Substring(0, sCtrID.IndexOf('_'));
                    sDataName = sCtrID.Substring(sCtrID.IndexOf('_') + 1, sCtrID.Length - sCtrID.IndexOf('_') - 1);
                    switch (sCtrType.ToUpper())
                    {
                        case "TXT":
                           
                            TextBox objTxt = (TextBox)ctrl;

                            dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, objTxt.Text));
                            break;

                        case "NTXT":
                            
                            TextBox objNTxt = (TextBox)ctrl;

                            // An empty NTXT box is sent as the number "0". Non-numeric text
                            // throws, and the whole call ends without returning a partial list.
                            if (objNTxt.Text.Trim().Length > 0)
                            {
                                if (NBUtil.ChkNumType(objNTxt.Text, 0))
                                {
                                    dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Num, objNTxt.Text));
                                }
                                else
                                {
                                    // The doubled backslashes leave a literal backslash-n in the
                                    // message, which sClientScriptMsgReplace keeps as a line-break
                                    // escape when the message is shown in an alert.
                                    throw new Exception("숫자로 입력해야할 필드에 문자가 입력되어 있습니다.\\n\\n다시한번 확인해 주세요.");
                                }
                            }
                            else
                            {
                                dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Num, "0"));
                            }
                            break;

                        case "RDOLST":
                            
                            RadioButtonList objRdoLst = (RadioButtonList)ctrl;
                            // Sends the selected item's value, or an empty string when nothing is
                            // selected.
                            dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, objRdoLst.SelectedValue));

                            break;

                        case "CHK":

                            CheckBox objChk = (CheckBox)ctrl;
                            if (objChk.Checked)
                            {
                                // "1" and "0" are the same strings ChkBox_Chk reads back, so a
                                // checkbox survives a save and reload unchanged.
                                dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, "1"));
                            }
                            else
                            {
                                dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, "0"));
                            }

                            break;

                        case "DDL":
                        case "UDDL":

                            DropDownList objDDL = (DropDownList)ctrl;
                            dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, objDDL.SelectedValue));

                            break;

                        case "LST":

                            ListBox objLst = (ListBox)ctrl;
                            // All items of the list box are stored, selected or not, as one
                            // ';'-terminated string.
                            dbParams.Add(DBUtil.InsertParamItem(sDataName, NBLib.FieldQryType.Char, GetListItemToStr(objLst)));
                            break;
                    }
                }
            }

            return dbParams;
        }

        /// <summary>
        /// List Box에 있는 데이타를 string으로 가져오기
        /// </summary>
        /// <param name="objLstBox"></param>
        /// <returns></returns>
        public static String GetListItemToStr(ListBox objLstBox) {
            
            String sRet = String.Empty;
            
            // Every value is followed by ';', so ["a","b"] gives "a;b;" and an empty list gives an
            // empty string, both readable by LstBox_Bind.
            if (objLstBox.Items.Count > 0) {
                foreach (ListItem listItem in objLstBox.Items) {
                    sRet += listItem.Value + ";";
                }
            }            
            return sRet;
        }

        /// <summary>
        /// 명명된 태그 사이에 있는 문자열 치환, NonCasePattern
        /// </summary>
        /// <param name="sbSrcTxt"></param>
        /// <param name="sStartStr"></param>
        /// <param name="sEndStr"></param>
        /// <param name="sReplace"></param>
        public static void GetDesignTagReplace(ref StringBuilder sbSrcTxt, String sStartStr, String sEndStr, String sReplace) { 
            // Does nothing if the text or either marker is empty, as judged by NBUtil.StrEmptyChk.
            if (!NBUtil.StrEmptyChk(sbSrcTxt.ToString()) && !NBUtil.StrEmptyChk(sStartStr) && !NBUtil.StrEmptyChk(sEndStr)) { 
                // The markers are inserted into the pattern as they are, not escaped, so any regex
                // metacharacters in them act as pattern syntax. The lazy [\s\S]*? spans line
                // breaks and stops at the nearest end marker. No RegexOptions are given, so
                // matching is case-sensitive.
                Regex re = new Regex(sStartStr + @"[\s\S]*?" + sEndStr);

                // Only the first match is used, and it is found in a copy of the text where every
                // backslash is doubled.
                Match mc = re.Match(sbSrcTxt.ToString().Replace(@"\", @"\\"));

                if (mc.Success) { 
                    // StringBuilder.Replace swaps every occurrence of the matched text, markers
                    // included. For "<!--A-->x<!--/A-->" with those two markers, the whole span
                    // becomes sReplace.
                    sbSrcTxt = sbSrcTxt.Replace(mc.Value, sReplace); 
                } 
            } 
        }

        /// <summary>
        /// 명명된 태그 사이에 있는 문자열 치환, NonCasePattern
        /// </summary>
        /// <param name="sSrcTxt"></param>
        /// <param name="sStartStr"></param>
        /// <param name="sEndStr"></param>
        /// <param name="sReplace"></param>
        public static void GetDesignTagReplace(ref String sSrcTxt, String sStartStr, String sEndStr, String sReplace) {
            // The same steps as the StringBuilder overload. Because strings are immutable, the
            // result reaches the caller through the ref parameter.
            if (!NBUtil.StrEmptyChk(sSrcTxt) && !NBUtil.StrEmptyChk(sStartStr) && !NBUtil.StrEmptyChk(sEndStr)) {
                Regex re = new Regex(sStartStr + @"[\s\S]*?" + sEndStr);

                Match mc = re.Match(sSrcTxt.Replace(@"\", @"\\"));

                if (mc.Success) {
                    // string.Replace also replaces every occurrence of the matched span, not only
                    // the one the regex found first.
                    sSrcTxt = sSrcTxt.Replace(mc.Value, sReplace);
                }
            }
        }

        /// <summary>
        /// 명명된 태그 사이에 있는 문자열을 가져온다.
        /// </summary>
        /// <param name="sSrcTxt"></param>
        /// <param name="sStartStr"></param>
        /// <param name="sEndStr"></param>
        /// <returns></returns>
        public static String GetDesignTag_Str(String sSrcTxt, String sStartStr, String sEndStr) { 

            String sRet = String.Empty; 

            // Returns the first span from start marker to nearest end marker, both markers
            // included. Empty input or no match gives an empty string.
            if (!NBUtil.StrEmptyChk(sSrcTxt) && !NBUtil.StrEmptyChk(sStartStr) && !NBUtil.StrEmptyChk(sEndStr)) { 
                Regex re = new Regex(sStartStr + @"[\s\S]*?" + sEndStr);

                Match mc = re.Match(sSrcTxt.Replace(@"\", @"\\"));

                if (mc.Success) { sRet = mc.Value; } 
            } 

            return sRet; 
        }

        /// <summary>
        /// 명명된 태그 사이에 있는 문자열을 가져온다.
        /// </summary>
        /// <param name="sSrcTxt"></param>
        /// <param name="sStartStr"></param>
        /// <param name="sEndStr"></param>
        /// <returns></returns>
        public static MatchCollection GetDesignTag_McColl(String sSrcTxt, String sStartStr, String sEndStr) {
            // Returns null, never an empty collection, when an input is empty or nothing matches,
            // so callers must check for null before iterating.
            MatchCollection mcRet = null;

            if (!NBUtil.StrEmptyChk(sSrcTxt) && !NBUtil.StrEmptyChk(sStartStr) && !NBUtil.StrEmptyChk(sEndStr)) {
                Regex re = new Regex(sStartStr + @"[\s\S]*?" + sEndStr);

                // Matches never overlap and are taken left to right, each ending at the nearest
                // end marker after its start.
                MatchCollection mCol = re.Matches(sSrcTxt.Replace(@"\", @"\\"));

                if (mCol.Count > 0) { mcRet = mCol; }
            }

            return mcRet;
        }

        /// <summary>
        /// 파일 사이즈를 계산해 준다.
        /// </summary>
        /// <param name="nFileSize">파일사이즈</param>
        public static String ByteToKB_Format(int nFileSize)
        {
            String sRet = string.Empty;

            // Divides by 1024 and rounds to one decimal; Math.Round rounds a midpoint to the even
            // digit. The format gives at least one decimal, culture-specific digit grouping and no
            // unit: 1536 gives "1.5", 2097152 gives "2,048.0" and 0 gives "0.0".
            sRet = System.Math.Round(System.Convert.ToDouble(nFileSize) / 1024, 1).ToString("#,##0.0#");


            return sRet;
        }

        /// <summary>
        /// 쿠키에 저장되어있는 값을 읽어들인다.
        /// </summary>
        /// <param name="sCookieName"></param>
        /// <returns></returns>
        public static String GetCookieValue(String sCookieName) {
            String sRet = String.Empty;

            // A missing cookie yields an empty string. A login cookie blanked by ChkLoginCookies
            // earlier in the request also reads as empty.
            if (HttpContext.Current.Request.Cookies[sCookieName] != null) {
                sRet = HttpContext.Current.Request.Cookies[sCookieName].Value;
            }

            // Decoding undoes the UrlEncode that SaveCookiValue applies before writing.
            sRet = HttpContext.Current.Server.UrlDecode(sRet);
            

            return sRet;
        }

        /// <summary>
        /// 쿠키 정보를 설정한다.
        /// </summary>
        /// <param name="cooki_id"></param>
        /// <param name="cooki_value"></param>
        /// <param name="exp_min"></param>
        public static void SaveCookiValue(string cooki_id, string cooki_value, double exp_min) { 
            // A login cookie's value is kept in the session too; ChkLoginCookies trusts the cookie
            // only while the two agree.
            if (Array.IndexOf(LoginCookies, cooki_id) > -1) { HttpContext.Current.Session[cooki_id] = cooki_value; }

            // Encoding happens after the session copy is stored, so the session holds the raw
            // value that ChkLoginCookies compares against the decoded cookie.
            cooki_value = HttpContext.Current.Server.UrlEncode(cooki_value);

            HttpCookie writeCooki = new HttpCookie(cooki_id, cooki_value);

            // Zero or a negative number sets no expiry, so the browser keeps the cookie only for
            // its session. For 30, it expires 30 minutes after the server's local time now.
            if (exp_min > 0) { 
                writeCooki.Expires = System.DateTime.Now.AddMinutes(exp_min); 
            }

            HttpContext.Current.Response.Cookies.Add(writeCooki);
        }

        /// <summary>
        /// 로그인 정보를 담은 쿠키 (회원 번호, 관리자 번호, 관리 그룹)
        /// </summary>
        public static readonly string[] LoginCookies = { "MBNO", "SYDENIX_MBNO", "SYDENIX_ADMINGROUP" };

        /// <summary>
        /// 로그인 쿠키가 로그인할 때 세션에 남긴 값과 다르면, 이 요청에서는 빈 값으로 본다.
        /// </summary>
        public static void ChkLoginCookies(HttpContext oContext) {
            // Must run before any code in the request reads these cookies. It changes only the
            // request's cookie objects, not what the browser holds.
            foreach (string sName in LoginCookies) {
                HttpCookie oCookie = oContext.Request.Cookies[sName];
                // A login cookie is blanked when there is no session, or when its decoded value
                // differs from the session entry. A missing session entry never equals a string,
                // so a cookie not set through SaveCookiValue in this session is blanked too.
                // Absent cookies are left alone.
                if (oCookie != null && (oContext.Session == null || !oContext.Server.UrlDecode(oCookie.Value).Equals(oContext.Session[sName]))) {
                    oCookie.Value = string.Empty;
                }
            }
        }

        /// <summary>
        /// 쿠키와 동시에 쿠키에 저장된 값을 제거한다.
        /// </summary>
        /// <param name="cooki_id"></param>
        public static void RemoveCookiValue(string cooki_id) {
            // Giving the response cookie an expiry one day in the past makes the browser delete
            // it. The session copy written by SaveCookiValue is not touched.
            HttpContext.Current.Response.Cookies[cooki_id].Expires = DateTime.Now.AddDays(-1);
        }

        /// <summary>
        /// 쿠키값이 이상이 있는지 체크한다.
        /// </summary>
        /// <param name="objCooki"></param>
        /// <returns></returns>
        public static bool CookiNullChk(HttpCookie objCooki) { 
            // True for a missing cookie or a value that is empty or only whitespace, including
            // login cookies blanked by ChkLoginCookies.
            bool bRet = false;

            if (objCooki == null) { 
                bRet = true; 
            } else if (objCooki.Value.Trim().Length == 0) {
                bRet = true;
            }

            return bRet; 
        }

        /// <summary>
        /// 클라이언트 스크립트 특수문자 치환
        /// </summary>
        /// <param name="sMsg"></param>
        /// <returns></returns>
        public static string sClientScriptMsgReplace(string sMsg) {  
            // Backslashes are doubled first so escapes added later are not doubled again, and then
            // a doubled backslash-n becomes a single backslash-n again. A message holding a
            // literal backslash-n therefore still breaks the line in the alert. Both kinds of
            // quote are escaped, so the result fits inside either kind of quoted JavaScript
            // string. Turning "<" into \x3C keeps any "</script>" in the message from closing the
            // block. Example: It's becomes It\'s.
            string sContent = sMsg.Replace("\\", "\\\\").Replace("\\\\n", "\\n")
                .Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r\n", "\\n").Replace("\r", "\\r").Replace("\n", "\\n")
                .Replace("<", "\\x3C"); 

            return sContent; 
        } 

        private static string ScriptStrEncode(string sVal) {
            if (sVal == null) { return string.Empty; }
            // Like sClientScriptMsgReplace, but with no exception for backslash-n, so backslashes
            // in IDs and URLs stay literal. Null becomes an empty string.
            return sVal.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
                .Replace("\r", "\\r").Replace("\n", "\\n").Replace("<", "\\x3C");
        }

        public static void ViewAlertMsg(Page oPage, string sMsg) {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            // The alert is written even for an empty message, unlike the other View* methods,
            // which skip it. A null message throws in sClientScriptMsgReplace.
            sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\");");
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }

        public static void ViewMsgAndCopy(Page oPage, string sMsg, string sTarID) {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            // Calls a client-side ClipBoardCopy function with the target ID before the alert. That
            // function must already exist on the rendered page.
            sb.WriteLine("	ClipBoardCopy ('" + ScriptStrEncode(sTarID) + "'); ");
            sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\"); ");
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }

        public static void ViewMsgGoBack(Page oPage, string sMsg) 
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            if (!NBUtil.StrEmptyChk(sMsg)) { sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\");"); }
            // The browser goes back one history entry after the optional alert.
            sb.WriteLine("	history.back();");
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }

        public static void ViewMsgAndClose(Page oPage, string sMsg)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            if (!NBUtil.StrEmptyChk(sMsg)) { sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\");"); }
            // self.close() runs after the alert is dismissed.
            sb.WriteLine("	self.close();");
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }

        public static void ViewMsgOpenerReLoad(Page oPage, string sMsg, bool bClose)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            if (!NBUtil.StrEmptyChk(sMsg)) { sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\");"); }
            sb.WriteLine("");
            sb.WriteLine("	if (self.opener) ");
            sb.WriteLine("	{ ");
            // If the window has an opener, the top frame of the opener is reloaded. Closing this
            // window afterwards happens only when bClose is true.
            sb.WriteLine("		self.opener.top.location.reload(); ");
            sb.WriteLine("	} ");
            sb.WriteLine("");
            if (bClose) { sb.WriteLine("	self.close(); "); }
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }

        public static void ViewMsgOpenerReLoadUrl(Page oPage, string sMsg, bool bClose, string sUrl)
        {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            if (!NBUtil.StrEmptyChk(sMsg)) { sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\");"); }
            sb.WriteLine("");
            sb.WriteLine("	if (self.opener) ");
            sb.WriteLine("	{ ");
            // location.replace loads the URL in the opener's top frame without adding a history
            // entry there.
            sb.WriteLine("		self.opener.top.location.replace('" + ScriptStrEncode(sUrl) + "');");
            sb.WriteLine("	} ");
            sb.WriteLine("");
            if (bClose) { sb.WriteLine("	self.close(); "); }
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }


        public static void ViewMsgGoUrl(Page oPage, string sUrl, string sMsg) {
            StringWriter sb = new StringWriter();
            sb.WriteLine("<script language=\"javascript\">");
            sb.WriteLine("<!--");
            if (!NBUtil.StrEmptyChk(sMsg)) { sb.WriteLine("	alert (\"" + sClientScriptMsgReplace(sMsg) + "\"); "); }
            // Each step is optional, so with both message and URL empty the registered block holds
            // no statements.
            if (!NBUtil.StrEmptyChk(sUrl)) { sb.WriteLine("	location.href=\"" + ScriptStrEncode(sUrl) + "\"; "); }
            sb.WriteLine("//-->");
            sb.WriteLine("</script>");

            oPage.RegisterStartupScript("errAlert", sb.ToString());
        }
    }
}
