/*
 * Builds the T-SQL text for a board system's admin screens: member statistics, groups and boards,
 * categories, members and mailings, database backups, group administrators and permission groups,
 * member data fields, and user levels at site, group and board scope. Each public static method
 * writes statements into a StringWriter one line at a time and returns the whole batch as a
 * string. Nothing runs here; the caller executes the batch and reads any result sets in the order
 * the SELECTs appear. Most arguments are concatenated into the text directly; DBUtil helpers and
 * AdminGroupList are used in some places. Several list queries read the admin-group cookie and
 * narrow the rows to those group codes unless the user is the super administrator. Boards and
 * groups are linked by position: the first three characters of a board_no are its group_code, and
 * per-board tables are named by appending the board_no, e.g. NB_BoardData_002001.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using NBDBLib;

namespace BoardLib
{
	/// <summary>
	/// CreatedDate	: 2004. 09. 03
	/// </summary>
	public class AdminQryLib {
	    // 생성자
		public AdminQryLib() {}

		// Login이 쉼표로 이어 저장한 관리 그룹 코드 목록을 SQL 문자열 리터럴 목록으로 변환
		private static string AdminGroupList(string adminGrp) {
			// Splits the cookie value on commas, so each managed group code becomes one array
			// element that is escaped in place below.
			string[] codes = adminGrp.Split(',');
			for(int i = 0; i < codes.Length; i++) {
				// Doubling a single quote is how T-SQL keeps it inside a quoted literal, so a code
				// such as O'K becomes O''K.
				codes[i] = codes[i].Replace("'", "''");
			}
			// Joining with ',' supplies the closing and opening quotes between codes, and callers
			// wrap the result in (' and '). Worked example: the cookie value 001,O'K becomes
			// 001','O''K, and the caller writes IN ('001','O''K').
			return string.Join("','", codes);
		}


#region 게시판 관리자 SQL문 ---------------------------------------------------

		/*
		 *	회원 가입현황 구하기 (오늘, 전체 회원수)
		 */
		public static string MemberJoinState() {
			// StringWriter collects the lines, and ToString returns them joined with line breaks,
			// so each WriteLine becomes one line of the batch; every method in this class follows
			// this pattern.
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Two result sets, in this order: members whose join_time is on the current day or
			// later (a day difference below 1), then all members. Both leave out the row whose
			// guest_no equals NBLib.SuperAdmin, written through DBUtil.QryConvStr.
			strWriter.WriteLine("select count(guest_no) from NB_MemberData where datediff(d, join_time, getdate()) < 1 and guest_no != " + DBUtil.QryConvStr(NBLib.SuperAdmin, false));
			strWriter.WriteLine("select count(guest_no) from NB_MemberData where guest_no != " + DBUtil.QryConvStr(NBLib.SuperAdmin, false));
			return strWriter.ToString();
		}

		/*
		 *	게시판 전체 리스트 가져오기 (카운터)
		 */
		public static string GetBoardListAtBoardCfg() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT a.board_no, b.group_name, a.board_name");
			strWriter.WriteLine("FROM NB_BoardSet a, NB_GroupInfo b");
			// The join pairs each board with its group by the first three characters of board_no,
			// so board 002001 belongs to group 002.
			strWriter.WriteLine("WHERE SUBSTRING(a.board_no, 1, 3) = b.group_code ");
						
			// The admin-group cookie holds the comma-separated group codes this administrator
			// manages. When isSuperAdmin returns false and the cookie exists, an extra clause
			// limits the rows to those groups; otherwise every group is listed.
			string adminGrp = NBCmnUtil.GetCookieValue("SYDENIX_ADMINGROUP");
			if(!NBAdminUtil.isSuperAdmin() && adminGrp != null) {
				// AND is used here because the WHERE clause has already been opened by the join
				// condition above.
				strWriter.WriteLine("AND b.group_code IN ('" + AdminGroupList(adminGrp) + "')");
			}
			
			strWriter.WriteLine("ORDER BY b.group_code ASC, a.board_no asc");
			return strWriter.ToString();
		}

		/*
		 *	특정 그룹의 게시판 리스트 가져오기
		 */
		public static string GetGroupBoardListAtBoardCfg(string sGroupNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select a.board_no, b.group_name, a.board_name");
			strWriter.WriteLine("from NB_BoardSet a, NB_GroupInfo b");
			// Uses the same join as GetBoardListAtBoardCfg, but is fixed to one group code and has
			// no cookie-based narrowing. sGroupNo is placed inside quotes as given.
			strWriter.WriteLine("where substring(a.board_no, 1, 3) = b.group_code and b.group_code = '" + sGroupNo + "'");
			strWriter.WriteLine("order by b.group_code asc, a.board_no asc");
			return strWriter.ToString();
		}

		/*
		 *	게시판 방문현황 가져오기 (오늘, 전체)
		 */
		public static string BoardVisitState(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Five result sets come back in this order: posts written today, all posts, today's
			// visits, all visits, and posts whose display end date has passed. Each table name is
			// sBoardNo appended to a prefix, so every board has its own data and visit-log tables.
			strWriter.WriteLine("select count(idx_no)  from NB_BoardData_" + sBoardNo + " where datediff(d, write_date, getdate()) < 1");
			strWriter.WriteLine("select count(idx_no)  from NB_BoardData_" + sBoardNo);
			strWriter.WriteLine("select count(visit_time)  from NB_VisitLogData_" + sBoardNo + " where datediff(d, visit_time, getdate()) < 1");
			strWriter.WriteLine("select count(visit_time)  from NB_VisitLogData_" + sBoardNo);
			// ISNULL turns a missing disp_end_date into now, which is never strictly before now,
			// so posts without an end date are not counted. The RTRIM test also requires a
			// non-blank value.
			strWriter.WriteLine("SELECT COUNT(*) FROM NB_BoardData_" + sBoardNo + " WHERE ISNULL(disp_end_date, getdate()) < getdate() AND RTRIM(disp_end_date) != ''");	
			return strWriter.ToString();
		}

		/*
		 *	각 게시판에서 사용되는 개별 오브젝트 리턴.
		 *	sBoardNo는 각 게시판 고유번호
		 */
		public static string AllBoardObject(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// The first result set lists stored procedures (type P) and the second lists user
			// tables (type U). Both match the pattern '%_' followed by sBoardNo and are sorted by
			// name.
			strWriter.WriteLine("SELECT [name] FROM sysobjects WHERE type = 'P' AND [name] LIKE '%_" + sBoardNo + "' ORDER BY [name] ASC");
			strWriter.WriteLine("SELECT [name] FROM sysobjects WHERE type = 'U' AND [name] LIKE '%_" + sBoardNo + "' ORDER BY [name] ASC");
			return strWriter.ToString();
		}

		/*
		 *	포인트 설정 값 가져오기
		 */
		public static string PointCfg() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT write_point, cmmt_write_point, reply_write_point");
			strWriter.WriteLine("FROM NB_PointCfg");
			// NB_PointCfg is read as a single site-wide row keyed by idx_no 1. GroupPointCfg is
			// the per-group counterpart.
			strWriter.WriteLine("WHERE idx_no = 1");
			return strWriter.ToString();
		}
#endregion
#region 그룹, 게시판 생성/수정/삽제 관련 SQL문 -------------------------------
		/* 그룹코드에 대한 입출력
		 */
		// 새로운 그룹코드 가져오기
		public static string NewGroupCode() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("declare @group_code int, @code_cnt smallint");
			// Runs as one batch. It counts the existing groups, then picks 1 for an empty table or
			// the largest numeric code plus one. The value comes back as an int, so codes 001 and
			// 003 give 4, not 004; the batch does no zero padding.
			strWriter.WriteLine("select @code_cnt = count(group_code) from NB_GroupInfo");
			strWriter.WriteLine("if @code_cnt = 0");
			strWriter.WriteLine("begin");
			strWriter.WriteLine("set @group_code = 1");
			strWriter.WriteLine("end");
			strWriter.WriteLine("else");
			// convert(int, ...) makes the maximum numeric, so '010' outranks '009'. A group_code
			// that is not numeric makes the conversion fail.
			strWriter.WriteLine("select @group_code = max(convert(int, group_code) + 1) from NB_GroupInfo");
			strWriter.WriteLine("select @group_code");
			return strWriter.ToString();
		}

		// 그룹별 총 게시판수 포함, 이름과 게시판수, 레벨상속 여부 가져오기
		public static string GroupListMemDetail() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("a.group_code, a.group_name, a.level_inherit, a.join_level, ");
			// The correlated subquery counts boards per group by matching the first three
			// characters of board_no. A group with no boards still appears, with board_cnt 0.
			strWriter.WriteLine("(SELECT COUNT(*) FROM NB_BoardSet WHERE a.group_code = SUBSTRING(board_no, 1, 3)) AS board_cnt ");
			
			strWriter.WriteLine("FROM NB_GroupInfo a");
			// Groups with level_inherit '1' are left out. A NULL level_inherit counts as '0', so
			// that group stays in.
			strWriter.WriteLine("WHERE ISNULL(a.level_inherit, '0') <> '1'");
						
			string adminGrp = NBCmnUtil.GetCookieValue("SYDENIX_ADMINGROUP");
			if(!NBAdminUtil.isSuperAdmin() && adminGrp != null) {
				// The cookie restriction is appended with AND because the inheritance filter has
				// already opened the WHERE clause.
				strWriter.WriteLine("AND a.group_code IN ('" + AdminGroupList(adminGrp) + "')");
			}
			
			strWriter.WriteLine("ORDER BY a.group_code ASC");
			return strWriter.ToString();
			
		}
		
		// 그룹별 총 게시판수 포함, 이름과 게시판수, 레벨상속 여부 가져오기
		public static string GroupList() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("a.group_code, a.group_name, a.level_inherit, a.join_level, ");
			// Returns the same columns as GroupListMemDetail but without the level_inherit filter,
			// so groups that inherit levels are listed too.
			strWriter.WriteLine("(SELECT COUNT(*) FROM NB_BoardSet WHERE a.group_code = SUBSTRING(board_no, 1, 3)) AS board_cnt ");
			strWriter.WriteLine("FROM NB_GroupInfo a");
						
			string adminGrp = NBCmnUtil.GetCookieValue("SYDENIX_ADMINGROUP");
			if(!NBAdminUtil.isSuperAdmin() && adminGrp != null) {
				// Here the cookie restriction must open the WHERE clause itself, since no other
				// filter comes before it. When it is skipped, ORDER BY follows FROM directly and
				// every group is returned.
				strWriter.WriteLine("WHERE a.group_code IN ('" + AdminGroupList(adminGrp) + "')");
			}
			
			strWriter.WriteLine("ORDER BY a.group_code ASC");
			return strWriter.ToString();
		}

		// 그룹명 하나만 가져오기
		public static string GetGroupName(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select ");
			strWriter.WriteLine("group_name ");
			strWriter.WriteLine("from NB_GroupInfo");
			// Returns zero rows when the code does not exist. group_code is compared as a quoted
			// string.
			strWriter.WriteLine("where group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}

		// 그룹 삭제
		public static string GroupDelete(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Removes the group row and its board and design configuration rows in one batch.
			// Boards whose board_no starts with this code, and their per-board tables, are not
			// touched here.
			strWriter.WriteLine("DELETE NB_GroupInfo WHERE group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("DELETE NB_GroupBoardCfg WHERE group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("DELETE NB_GroupDesignCfg WHERE group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}

		// 그룹에 소속된 게시판의 게시물,댓글 테이블명 가져오기
		public static string GroupBoardRefTableName(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select [name] from sysobjects ");
			strWriter.WriteLine("where type = 'U' and [name] != 'dtproperties' and ");
			// Matches data and comment tables whose names start with the prefix followed by the
			// group code. This works because a board's number begins with its group code, so group
			// 002 matches NB_BoardData_002001 and NB_CommentData_002001.
			strWriter.WriteLine("[name] like 'NB_BoardData_" + sGroupCode + "%' or [name] like 'NB_CommentData_" + sGroupCode + "%'");
			return strWriter.ToString();
		}

		// 포인트 설정 값 가져오기
		public static string GroupPointCfg(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT a.write_point, a.cmmt_write_point, a.reply_write_point, b.point_inherit ");
			strWriter.WriteLine("FROM NB_GroupPointCfg a, NB_GroupInfo b ");
			// Inner join on group_code: a group without a NB_GroupPointCfg row yields no row.
			// point_inherit comes from NB_GroupInfo, not from the point table.
			strWriter.WriteLine("WHERE a.group_code = b.group_code AND a.group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}


		/* 게시판 코드에 대한 입출력
		 */
		// 간단한 그룹 목록 가져오기
		public static string GroupListSimple() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT group_code, group_name");
			strWriter.WriteLine("FROM NB_GroupInfo");
			strWriter.WriteLine("ORDER BY group_code ASC");
			return strWriter.ToString();
		}

		// 간단한 게시판 목록 가져오기
		public static string BoardListSimple() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT board_no, board_name");
			strWriter.WriteLine("FROM NB_BoardSet");
			strWriter.WriteLine("ORDER BY board_no ASC");
			return strWriter.ToString();
		}

		// 새로운 게시판 코드 가져오기
		public static string NewBoardNo(string sGroupNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("declare @board_no int, @code_cnt smallint");
			strWriter.WriteLine("select @code_cnt = count(board_no) from NB_BoardSet");
			// Counts the boards already in the group by the first three characters of board_no.
			// sGroupNo is trimmed and its quotes are doubled. A null sGroupNo throws
			// NullReferenceException at Trim before any SQL is returned.
			strWriter.WriteLine("  where substring(board_no, 1, 3) = '" + sGroupNo.Trim().Replace("'", "''") + "'");
			strWriter.WriteLine("if @code_cnt = 0");
			strWriter.WriteLine("begin");
			// For the first board in a group, '000' is appended to the group code, the text is
			// converted to int and then incremented, so group 002 gives 2001. As an int the
			// leading zeros are gone; the six-character form 002001 is not rebuilt in this batch.
			strWriter.WriteLine("set @board_no = convert(int, '" + sGroupNo.Trim().Replace("'", "''") + "' + '000') + 1");
			strWriter.WriteLine("end");
			strWriter.WriteLine("else");
			// For later boards, the result is the largest numeric board_no in the group plus one,
			// so boards 002001 and 002004 give 2005. The WHERE on the next line belongs to this
			// SELECT, which keeps the maximum inside the group.
			strWriter.WriteLine("select @board_no = max(convert(int, board_no) + 1) from NB_BoardSet");
			strWriter.WriteLine("where substring(board_no, 1, 3) = '" + sGroupNo.Trim().Replace("'", "''") + "'");
			strWriter.WriteLine("select @board_no");
			return strWriter.ToString();
		}

		// 특정 게시판 설정 값만 가져오기
		public static string GetBoardCfgData(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Joins the board's name with every NB_BoardCfg column. A board without a
			// configuration row returns nothing.
			strWriter.WriteLine("select a.board_name, b.* from NB_BoardSet a, NB_BoardCfg b where a.board_no = b.board_no AND a.board_no = '" + sBoardNo + "'");
			return strWriter.ToString();
		}

		// 특정 그룹에 속한 게시판 설정 값만 가져오기
		public static string GetGroupBoardCfgData(string sGrpCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Reads the group-wide board configuration by group_code, which is quoted as given.
			strWriter.WriteLine("select * from NB_GroupBoardCfg b where group_code = '" + sGrpCode + "'");
			return strWriter.ToString();
		}

		// 게시판 디자인 설정 값만 가져오기
		public static string GetBoardDesignCfgData(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Design settings are stored per board in NB_DesignCfg and per group in
			// NB_GroupDesignCfg. GroupDelete also clears the group table.
			strWriter.WriteLine("select * from NB_DesignCfg where board_no = '" + sBoardNo + "'");
			return strWriter.ToString();
		}

		// 그룹 디자인 설정 값만 가져오기
		public static string GetGroupDesignCfgData(string sGrpCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select * from NB_GroupDesignCfg where group_code = '" + sGrpCode + "'");
			return strWriter.ToString();
		}

        // 가입페이지 디자인 설정 가져오기 (2006. 07. 09)
        public static string GetJoinDesignCfgData() {
            System.IO.StringWriter strWriter = new System.IO.StringWriter();
            // The join page and login page design settings are each a single row, fixed at index 1
            // in jd_idx and ld_idx.
            strWriter.WriteLine("select * from NB_JoinDesignCfg where jd_idx = 1");
            return strWriter.ToString();
        }

        // 로그인페이지 디자인 설정 가져오기 (2006. 07. 21)
        public static string GetLoginDesignCfgData() {
            System.IO.StringWriter strWriter = new System.IO.StringWriter();
            strWriter.WriteLine("select * from NB_LoginDesignCfg where ld_idx = 1");
            return strWriter.ToString();
        }
#endregion
#region 카테고리 추가/수정/삭제 관련 SQL문 --------------------------------------

		// 새로운 카테고리코드 가져오기
		public static string NewCatCode(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("declare @cat_code int, @code_cnt smallint");
			// Category codes are numbered per board. Both the count and the maximum are limited to
			// sBoardNo, so every board starts again at 1.
			strWriter.WriteLine("select @code_cnt = count(cat_code) from NB_CategoryData where board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("if @code_cnt = 0");
			strWriter.WriteLine("begin");
			strWriter.WriteLine("set @cat_code = 1");
			strWriter.WriteLine("end");
			strWriter.WriteLine("else");
			// convert(int, ...) gives a numeric maximum, so codes 1, 2 and 10 give 11. The int
			// result is returned by the final SELECT.
			strWriter.WriteLine("select @cat_code = max(convert(int, cat_code) + 1) from NB_CategoryData where board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("select @cat_code");
			return strWriter.ToString();
		}
		
		// 카테고리 리스트 가져오기 
		public static string CatList(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select a.cat_code, a.cat_name, ");
			// A correlated count of posts per category, taken from this board's own data table.
			// sBoardNo is used twice: here as a table-name suffix and below as a quoted filter
			// value.
			strWriter.WriteLine("(select count(idx_no) from NB_BoardData_" + sBoardNo + " where cat_code = a.cat_code) content_cnt");
			strWriter.WriteLine("from NB_CategoryData a ");
			strWriter.WriteLine("where a.board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("order by a.cat_code asc");
			return strWriter.ToString();
		}



		// 카테고리 리스트 가져오기 -- 하나의 게시판의 카테고리코드와 카테고리명만 가져온다.
		public static string CatListSimple(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT cat_code, cat_name ");
			strWriter.WriteLine("FROM NB_CategoryData ");
			strWriter.WriteLine("WHERE board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("ORDER BY cat_code ASC");
			return strWriter.ToString();
		}

		// 카테고리 삭제
		public static string CatDelete(string sBoardNo, string sCatCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// The category row is deleted first, then cat_code is cleared to an empty string on
			// its posts. No post is left pointing at a missing category, and those posts are then
			// counted by NoneCatCnt.
			strWriter.WriteLine("DELETE NB_CategoryData WHERE board_no = '" + sBoardNo + "' AND cat_code = '" + sCatCode + "'");
			strWriter.WriteLine("UPDATE NB_BoardData_" + sBoardNo + " SET cat_code = '' WHERE cat_code = '" + sCatCode + "'");
			return strWriter.ToString();
		}


		// 카테고리에 포함되지 않은 게시물 갯수 가져오기
		public static string NoneCatCnt(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// ISNULL maps NULL to '', so posts with a NULL cat_code and posts cleared by CatDelete
			// are both counted as having no category.
			strWriter.WriteLine("SELECT COUNT(idx_no) FROM NB_BoardData_" + sBoardNo + " WHERE ISNULL(cat_code, '') = ''");
			return strWriter.ToString();
		}
#endregion
#region 회원관리 SQL문 -----------------------------------------------
		//	검색된 회원 리스트 가져오기
		public static string MemSearch(string sWhere) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("	guest_no, mem_id, mem_email, mem_name, point_num, join_time, lastvisit_time, ");
			// A user_enable of '1' is shown as the approved label; every other value, NULL
			// included, is shown as the not-approved label. The alias keeps the original column
			// name.
			strWriter.WriteLine("	(CASE user_enable WHEN '1' THEN '승인' ELSE '미승인' END) AS user_enable ");
			strWriter.WriteLine("FROM NB_MemberData ");
			// sWhere is written whole on its own line, so it must be empty or a complete clause
			// that begins with WHERE, e.g. WHERE mem_id LIKE 'a%'. ORDER BY follows it directly.
			strWriter.WriteLine(sWhere);
			strWriter.WriteLine("ORDER BY join_time DESC");
			return strWriter.ToString();
		}

		// 회원상태 변경
		public static string MemStateChg(string sState, string sGuestNos) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("update NB_MemberData set ");
			strWriter.WriteLine("user_enable = '" + sState + "' ");
			// sGuestNos is placed inside IN ( ) as written, so it must be a non-empty list already
			// in SQL form, e.g. '000012','000015'. An empty list makes the statement a syntax
			// error.
			strWriter.WriteLine("where guest_no in (" + sGuestNos + ")");
			return strWriter.ToString();
		}

		// 회원 삭제
		public static string MemDelete(string sGuestNos) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Removes the listed members from the member table and from the additional data,
			// per-group level and group administrator tables in one batch. The same IN list is
			// repeated in each statement.
			strWriter.WriteLine("DELETE NB_MemberData WHERE guest_no in (" + sGuestNos + ")");
			strWriter.WriteLine("DELETE NB_AddMemberData WHERE guest_no in (" + sGuestNos + ")");
			strWriter.WriteLine("DELETE NB_UserLevelInGroup WHERE guest_no in (" + sGuestNos + ")");
			strWriter.WriteLine("DELETE NB_GroupAdminInfo WHERE guest_no in (" + sGuestNos + ")");
			
			return strWriter.ToString();
		}
		
		
		// 메일 리스트 가져오기 (간편모드)
		public static string MaillingListSimple() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Returns code and name only, in ascending order; MaillingListData gives the detailed
			// view in descending order.
			strWriter.WriteLine("select mail_code, mail_name from NB_MaillingData order by mail_code asc");
			return strWriter.ToString();
		}

		// 회원가입 정보 설정상태 값 가져오기
		public static string GetJoinItemCfgData() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT nickname_use, citizennum_use, birthday_use, ");
			strWriter.WriteLine("sex_use, messenger_use, homepage_use, homeaddr_use, homephone_use, workaddr_use, ");
			strWriter.WriteLine("workphone_use, mobilephone_use, mailling_use, mempic_use, memdesc_use, passfind_use, ");
			strWriter.WriteLine("openinfo_use, isnull(join_baseuse, '0') as join_baseuse, afterjoin_url, joinid_limit, ");
			strWriter.WriteLine("homezip_use, workzip_use, sess_timeout, passfind_desc, join_point, login_point, cancel_script ");
			strWriter.WriteLine("FROM NB_JoinItemCfg WHERE join_idx = 1");
			return strWriter.ToString();
		}

#endregion
#region 메일링 관련 SQL문 -----------------------------------------------
		// 메일 리스트 가져오기 (상세모드)

		public static string MaillingListData() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select ");
			strWriter.WriteLine("mail_code, mail_name, mail_subject, ");
			// The CASE has no ELSE, so a body type other than '0' or '1' comes back as NULL.
			strWriter.WriteLine("(case mail_body_type when '0' then 'TEXT' when '1' then 'HTML' end) as mail_body_type ");
			strWriter.WriteLine("from NB_MaillingData ");
			strWriter.WriteLine("order by mail_code desc ");
			return strWriter.ToString();
		}

		// 새로운 메일 코드 가져오기
		public static string NewMailCode() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("declare @mail_code int, @code_cnt smallint");
			// Uses the same numbering rule as NewGroupCode: 1 for an empty table, otherwise the
			// largest numeric mail_code plus one.
			strWriter.WriteLine("select @code_cnt = count(mail_code) from NB_MaillingData");
			strWriter.WriteLine("if @code_cnt = 0");
			strWriter.WriteLine("begin");
			strWriter.WriteLine("set @mail_code = 1");
			strWriter.WriteLine("end");
			strWriter.WriteLine("else");
			strWriter.WriteLine("select @mail_code = max(convert(int, mail_code) + 1) from NB_MaillingData");
			strWriter.WriteLine("select @mail_code");
			return strWriter.ToString();
		}

		// 메일 삭제
		public static string MaillingDelete(string sMailCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("delete NB_MaillingData where mail_code = '" + sMailCode + "'");
			return strWriter.ToString();
		}

		// 특정 메일 정보 가져오기
		public static string MaillingData(string sMailCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select mail_code, mail_name, mail_subject, mail_sender, mail_bcc, mail_body, mail_body_type ");
			// mail_body_type is returned raw here as stored, unlike the labelled form in
			// MaillingListData.
			strWriter.WriteLine("from NB_MaillingData where mail_code = '" + sMailCode + "'");
			return strWriter.ToString();
		}

		//메일 발송을 위한 데이터 리턴 - 회원번호에 해당되는 값만 가져온다.
		public static string MemDataForMailling(string sGuestNos, bool bMaillingChk) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select guest_no, mem_id, mem_pwd, mem_name, mem_email, nick_name");
			strWriter.WriteLine("from NB_MemberData");
			// WHERE 1=1 lets each optional filter below start with AND, whichever of them are
			// written.
			strWriter.WriteLine("where 1=1 ");
			// When bMaillingChk is false, only members with mailling_chk '1' are returned. When it
			// is true, the mailing flag is ignored.
			if(!bMaillingChk) {
				strWriter.WriteLine("and mailling_chk = '1'");
			}
			// A list that NBUtil.StrEmptyChk reports as empty adds no guest filter, so every
			// member who passes the mailing test is returned.
			if(!NBUtil.StrEmptyChk(sGuestNos)) {
				strWriter.WriteLine("and guest_no in (" + sGuestNos + ")");
			}
			strWriter.WriteLine("Order By guest_no ASC");
			return strWriter.ToString();
		}
		
		//회원 아이디로 세부내용을 가져온다.
		public static string MemDataFromGuestNo(string MemID) 
		{

			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Looks up by mem_id rather than guest_no and returns every member column. No row
			// comes back for an unknown id.
			strWriter.WriteLine("select * from NB_MemberData where mem_id = '" + MemID + "'");
			return strWriter.ToString();
		}
		

		//각각 회원의 CSV 파일준비를 위한 데이터 리턴 -
		//모든 값을 가져온다.
		public static string MemDataForCsv(string sGuestNos) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("	* ");
			strWriter.WriteLine(" FROM NB_MemberData ");
			// The guest_no '000000' row is always excluded. The optional IN list narrows the rows
			// further; without it, the export covers all other members.
			strWriter.WriteLine("where guest_no != '000000' ");
			if(!NBUtil.StrEmptyChk(sGuestNos)) {
				strWriter.WriteLine("and guest_no in (" + sGuestNos + ")");
			}
			strWriter.WriteLine("ORDER BY guest_no ASC");
			return strWriter.ToString();
		}
#endregion
#region DB 관리 SQL문 ----------------------------------------
		//DB사이즈, 테이블 개수
		public static string DBBackupState() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// sp_spaceused with no argument returns two result sets: the database name, size and
			// unallocated space, then reserved, data, index and unused space. A third result set
			// counts user tables, leaving out dtproperties.
			strWriter.WriteLine("exec sp_spaceused");
			strWriter.WriteLine("select count([name]) as tbl_cnt from sysobjects where type = 'U' and [name] != 'dtproperties'");
			return strWriter.ToString();
		}
		//백업 디바이스 리스트 가져오기
		public static string DBBackupList() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// sp_helpdevice returns one row per registered backup or database device.
			strWriter.WriteLine("exec sp_helpdevice");
			return strWriter.ToString();
		}

		//특정 백업 디바이스 삭제
		public static string DBBackupDelete(string sDeviceName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// With 'DELFILE', sp_dropdevice removes the device definition and also deletes its
			// physical file.
			strWriter.WriteLine("exec sp_dropdevice '" + sDeviceName + "', 'DELFILE'");
			return strWriter.ToString();
		}

		//DB 백업 생성하기
		public static string DBBackupMake(string sDBName, string sDeviceName, string sBackupPath) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Order matters: sp_addumpdevice must register the disk device named sDeviceName at
			// sBackupPath before BACKUP DATABASE can write to it by that name. sDBName and
			// sDeviceName are written unquoted, so they must be valid identifiers.
			strWriter.WriteLine("exec sp_addumpdevice 'disk', '" + sDeviceName + "', ");
			strWriter.WriteLine("'" + sBackupPath + "'");
			strWriter.WriteLine("BACKUP DATABASE " + sDBName + " TO " + sDeviceName);
			return strWriter.ToString();
		}

		//DB 오브젝트 리스트 가져오기
		public static string DBObjectList() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Lists user tables whose names match 'NB_%', with their creation date taken from
			// sysobjects.
			strWriter.WriteLine("SELECT [name], crdate FROM SYSOBJECTS WHERE TYPE = 'U' AND [NAME] LIKE 'NB_%' ORDER BY [NAME] ASC");
			return strWriter.ToString();
		}
		
		//DB 오브젝트 자세한 정보 가져오기 (오브젝트명을 넘겨야 함)
		public static string DBObjectSpaceUsed(string objName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Given a table name, sp_spaceused returns that object's row count and its reserved,
			// data, index and unused space.
			strWriter.WriteLine("exec sp_spaceused '" + objName + "'");
			return strWriter.ToString();
		}

		/// <summary>
		/// Lists every per-board post table by name, e.g. NB_BoardData_002001. GetFileTableList
		/// does the same for the NB_FileData_ tables.
		/// </summary>
		public static string GetBoardTableList() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select [name] from sysobjects where type = 'U' and [name] like 'NB_BoardData_%' order by [name] asc");
			return strWriter.ToString();
		}
		public static string GetFileTableList()	{
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select [name] from sysobjects where type = 'U' and [name] like 'NB_FileData_%' order by [name] asc");
			return strWriter.ToString();
		}
		/// <summary>
		/// Reads attachment rows from the table named in sTblName and joins file_name and file_ext
		/// into fname. Rows whose file_name is NULL, empty or only spaces are skipped, and the rest
		/// are ordered by idx_no.
		/// </summary>
		public static string GetBoardFiles(string sTblName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT idx_no, fidx_no, (file_name + file_ext) AS fname FROM " + sTblName);
			strWriter.WriteLine("WHERE LTRIM(RTRIM(ISNULL(file_name, ''))) != ''");
			strWriter.WriteLine("ORDER BY idx_no");
			return strWriter.ToString();
		}
		/// <summary>
		/// Blanks the attachment columns of the row identified by idx_no and fidx_no. Both numbers
		/// are written without quotes, so they must be numeric text, and sBoardName must be the
		/// full table name.
		/// </summary>
		public static string DoBoardFileClear(string sBoardName, string sIdxNo, string sFIdxNo)
		{
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("UPDATE " + sBoardName + " SET file_name = '', file_ext = '', file_size = '', file_desc = '' WHERE idx_no = " + sIdxNo + " AND fidx_no = " + sFIdxNo);
			return strWriter.ToString();
		}
		/// <summary>
		/// Pairs each NB_BoardData_ table with its board name. substring(name, 14, 6) skips the 13
		/// characters of NB_BoardData_ and takes the next six, e.g. 002001. The *= operator is SQL
		/// Server's old left outer join, so a table with no NB_BoardSet row still appears, with
		/// board_name ''.
		/// </summary>
		public static string GetBoardTableListWithName()
		{
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select a.[name], isnull(b.board_name, '') as board_name from sysobjects a, NB_BoardSet b ");
			strWriter.WriteLine("where type = 'U' and [name] like 'NB_BoardData_%' and ");
			strWriter.WriteLine("substring(a.[name], 14, 6) *= b.board_no ");
			strWriter.WriteLine("order by [name] asc ");
			return strWriter.ToString();
		}
                        
				
		/// <summary>
		/// Builds a search over one table. sTopNum goes right after select, e.g. TOP 20, or an
		/// empty string for all rows. The columns use alias a, so sBoardName must carry it, e.g.
		/// NB_BoardData_002001 a. sWhereStr must be a non-empty condition because where is always
		/// written.
		/// </summary>
		public static string GetFindAllQry(string sBoardName, string sTopNum, string sWhereStr)
		{
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select " + sTopNum + " a.idx_no, a.subject, a.write_date ");
			strWriter.WriteLine("from " + sBoardName);
			strWriter.WriteLine("where " + sWhereStr);
			strWriter.WriteLine("order by a.write_date desc");
			return strWriter.ToString();
		}
				

		// 쪽지 가져오기
		public static string GetMemoData(string sGuestNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("select b.mem_name, a.send_guest_no, a.send_date, a.memo_subject, a.rcv_chk");
			strWriter.WriteLine("from NB_MemoData a, NB_MemberData b ");
			// The *= join keeps memos whose sender has no member row, with mem_name NULL. Only
			// memos received by sGuestNo are listed, and no ORDER BY is applied.
			strWriter.WriteLine("where a.send_guest_no *= b.guest_no and a.rcv_guest_no = '" + sGuestNo + "' ");
			return strWriter.ToString();
		}
#endregion

		
#region 그룹관리자 설정 관리 SQL문 ---------------------------------------------------

		//	특정 그룹의 권한 목록 가져오기
		public static string GetGroupAllowAuth(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// The rights a group may grant are stored as one row per auth_code in
			// NB_GroupAllowAuth.
			strWriter.WriteLine("SELECT auth_code FROM NB_GroupAllowAuth WHERE group_code = '" + sGroupCode + "' ORDER BY auth_code ASC");
			return strWriter.ToString();
		}

		//	특정 그룹의 권한 추가/삭제 하기
		public static string InOutAllowAuth(string sInOut, string sGroupCode, string sAuthCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			
			// The mode is compared after ToUpper, so in and IN both insert. A null sInOut throws
			// NullReferenceException.
			if(sInOut.ToUpper().Equals("IN")) {
				strWriter.WriteLine("INSERT INTO NB_GroupAllowAuth (group_code, auth_code) VALUES ('" + sGroupCode + "', '" + sAuthCode + "')");
			}
			else if(sInOut.ToUpper().Equals("OUT")) {
				// Removing a right from a group also removes it from every permission group of
				// that group in NB_AuthGroupInfo_Detail. No permission group keeps a right the
				// group no longer allows.
				strWriter.WriteLine("DELETE NB_GroupAllowAuth WHERE group_code = '" + sGroupCode + "' AND auth_code = '" + sAuthCode + "'");
				strWriter.WriteLine("DELETE NB_AuthGroupInfo_Detail WHERE group_code = '" + sGroupCode + "' AND auth_code = '" + sAuthCode + "'");
			}
			else {
				// Any other mode returns only a line break and writes no statement.
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}

		//	특정 그룹의 관리자 목록 가져오기
		public static string GetAdminList(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("	a.guest_no, a.group_admin, b.mem_name, b.mem_id");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_GroupAdminInfo a, NB_MemberData b");
			strWriter.WriteLine("WHERE");
			// Inner join on guest_no, so an administrator row whose member row is gone is not
			// listed.
			strWriter.WriteLine("	a.guest_no = b.guest_no AND");
			strWriter.WriteLine("	a.group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}

		//	관리자 상세정보 가져오기
		public static string GetAdminDetail(string sGroupCode, string sGuestNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE");
			strWriter.WriteLine("	@group_admin CHAR(1),");
			strWriter.WriteLine("	@allow_code INT,");
			strWriter.WriteLine("	@deny_code INT,");
			strWriter.WriteLine("	@allow_name VARCHAR(100),");
			strWriter.WriteLine("	@deny_name VARCHAR(100)");
			strWriter.WriteLine("SELECT");
			// If the member is not an administrator of the group, this SELECT matches no row and
			// all three variables stay NULL.
			strWriter.WriteLine("	@group_admin = group_admin, @allow_code = allow_authgroup_code, @deny_code = deny_authgroup_code");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_GroupAdminInfo");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND");
			strWriter.WriteLine("	guest_no = '" + sGuestNo + "'");
			// The names of the allow and deny permission groups are looked up separately, within
			// the same group. A code with no matching NB_AuthGroupInfo row leaves that name NULL.
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	@allow_name = authgroup_name");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_AuthGroupInfo");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND");
			strWriter.WriteLine("	authgroup_code = @allow_code");
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	@deny_name = authgroup_name");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_AuthGroupInfo");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND");
			strWriter.WriteLine("	authgroup_code = @deny_code");
			// The last SELECT always returns exactly one row, whatever the lookups found, with
			// NULL in place of anything missing.
			strWriter.WriteLine("SELECT @group_admin AS group_admin, @allow_code AS allow_code, ");
			strWriter.WriteLine("	@deny_code AS deny_code, @allow_name AS allow_name, @deny_name AS deny_name");
			return strWriter.ToString();
		}
		
		//	관리자 추가 - 회원 목록 가져오기
		public static string GetMemList_ForAdmin(string sSearchTxt) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT ");
			strWriter.WriteLine("	guest_no, mem_id, mem_name");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_MemberData");
			strWriter.WriteLine("WHERE");
			// The search text is wrapped in % on both sides, so it matches anywhere in mem_id or
			// mem_name, and an empty text matches every member. The parentheses make the guest_no
			// test apply to both alternatives.
			strWriter.WriteLine("	(mem_id LIKE '%" + sSearchTxt + "%' OR ");
			strWriter.WriteLine("	mem_name LIKE '%" + sSearchTxt + "%') AND");
			strWriter.WriteLine("	guest_no <> '000000'");
			strWriter.WriteLine("ORDER BY");
			strWriter.WriteLine("	mem_id ASC");
			return strWriter.ToString();
		}
		
		//	그룹관리자 추가/삭제 하기
		public static string InOutGroupAdmin(string sInOut, string sGroupCode, string sGuestNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			
			if(sInOut.ToUpper().Equals("IN")) {
				// Only group_code and guest_no are inserted. group_admin and the permission group
				// codes are not set here; UpdateAuthGroupInfo and the other updates below write
				// them.
				strWriter.WriteLine("INSERT INTO NB_GroupAdminInfo");
				strWriter.WriteLine("	(group_code, guest_no)");
				strWriter.WriteLine("VALUES");
				strWriter.WriteLine("	('" + sGroupCode + "', '" + sGuestNo + "')");
			}
			else if(sInOut.ToUpper().Equals("OUT")) {
				strWriter.WriteLine("DELETE NB_GroupAdminInfo");
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND guest_no = '" + sGuestNo + "'");
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}

		//	그룹관리자 설정 값 업데이트
		public static string UpdateAuthGroupInfo(string sGroupCode, string sGuestNo, string sGroupAdmin, string sAllowCode, string sDenyCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("UPDATE");
			strWriter.WriteLine("	NB_GroupAdminInfo");
			strWriter.WriteLine("SET");
			// All three values are written as quoted strings, including the two permission group
			// codes.
			strWriter.WriteLine("	group_admin='" + sGroupAdmin + "', ");
			strWriter.WriteLine("	allow_authgroup_code='" + sAllowCode + "', ");
			strWriter.WriteLine("	deny_authgroup_code='" + sDenyCode + "' ");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND ");
			strWriter.WriteLine("	guest_no = '" + sGuestNo + "'");
			return strWriter.ToString();
		}

		//	그룹관리자 승인/거부 권한 설정 값 업데이트
		public static string UpdateAuthGroupCode(string sAllowDeny, string sAuthGroupCode, string sGroupCode, string sGuestNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("UPDATE");
			strWriter.WriteLine("	NB_GroupAdminInfo");
			strWriter.WriteLine("SET");
			// sAllowDeny, compared case-insensitively, chooses which column receives
			// sAuthGroupCode. The code is written unquoted, so it must be numeric text.
			if(sAllowDeny.ToUpper().Equals("ALLOW")) {
				strWriter.WriteLine("	allow_authgroup_code = " + sAuthGroupCode);
			}
			else if(sAllowDeny.ToUpper().Equals("DENY")) {
				strWriter.WriteLine("	deny_authgroup_code = " + sAuthGroupCode);
			}
			else {
				strWriter.WriteLine("");
			}
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND ");
			strWriter.WriteLine("	guest_no = '" + sGuestNo + "'");
			return strWriter.ToString();
		}

		//	그룹관리자 여부 업데이트
		public static string UpdateGroupAdminChk(string sGroupAdmin, string sGroupCode, string sGuestNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("UPDATE");
			strWriter.WriteLine("	NB_GroupAdminInfo");
			strWriter.WriteLine("SET");
			strWriter.WriteLine("	group_admin = '" + sGroupAdmin + "'");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' AND ");
			strWriter.WriteLine("	guest_no = '" + sGuestNo + "'");
			return strWriter.ToString();
		}

		//	권한그룹 목록 가져오기
		public static string GetAuthGroupList(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	authgroup_code, authgroup_name ");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_AuthGroupInfo");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "' ");
			strWriter.WriteLine("ORDER BY");
			strWriter.WriteLine("	authgroup_code ASC");
			return strWriter.ToString();
		}

		//	새로운 권한그룹 코드 리턴
		public static string GetNewAuthGroupCode(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @authgroup_code INT, @code_cnt SMALLINT");
			// Permission group codes are numbered within one group. Here sGroupCode goes through
			// DBUtil.QryConvStr rather than being quoted by hand.
			strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_AuthGroupInfo WHERE group_code = " + DBUtil.QryConvStr(sGroupCode, false));
			strWriter.WriteLine("IF @code_cnt = 0");
			strWriter.WriteLine("	SET @authgroup_code = 1");
			strWriter.WriteLine("ELSE");
			// ISNULL counts a NULL code as 0, so codes 1, 2 and 5 give 6, and a group whose only
			// code is NULL gives 1.
			strWriter.WriteLine("	SELECT @authgroup_code = (MAX(ISNULL(authgroup_code, 0)) + 1) FROM NB_AuthGroupInfo WHERE group_code = " + DBUtil.QryConvStr(sGroupCode, false));
			strWriter.WriteLine("SELECT @authgroup_code");
			return strWriter.ToString();
		}

		//	권한그룹 업데이트 (신규등록/수정)
		public static string UpdateAuthGroup(string sMode, string sGroupCode, string sAuthGroupCode, string sAuthGroupName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Mode N inserts a new permission group and mode U renames an existing one. Any other
			// mode returns only a line break.
			if(sMode.ToUpper().Equals("N")) {
				strWriter.WriteLine("INSERT INTO NB_AuthGroupInfo (group_code, authgroup_code, authgroup_name)");
				strWriter.WriteLine("VALUES (");
				// Each DBUtil call writes one value on its own line. The boolean is true for every
				// value except the last one before the closing parenthesis.
				strWriter.WriteLine(DBUtil.QryConvStr(sGroupCode, true));
				strWriter.WriteLine(DBUtil.QryConvInt(sAuthGroupCode, "", true));
				strWriter.WriteLine(DBUtil.QryConvStr(sAuthGroupName, false));
				strWriter.WriteLine(")");
			}
			else if(sMode.ToUpper().Equals("U")) {
				strWriter.WriteLine("UPDATE NB_AuthGroupInfo SET");
				strWriter.WriteLine("	authgroup_name = " + DBUtil.QryConvStr(sAuthGroupName, false));
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	group_code = " + DBUtil.QryConvStr(sGroupCode, false) + " AND ");
				// The pair of group_code and authgroup_code identifies the row, so only the name
				// changes here.
				strWriter.WriteLine("	authgroup_code = " + DBUtil.QryConvInt(sAuthGroupCode, "", false));
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}

		//	권한그룹 권한목록 가져오기
		public static string GetAuthGroupItems(string sGroupCode, string sAuthGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT auth_code FROM NB_AuthGroupInfo_Detail");
			// sAuthGroupCode is written unquoted and must be numeric text, while group_code is
			// quoted.
			strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND authgroup_code = " + sAuthGroupCode);
			strWriter.WriteLine("ORDER BY auth_code ASC");
			return strWriter.ToString();
		}

		//	권한그룹 권한목록 추가/삭제 하기
		public static string InOutAuthGroupAuth(string sInOut, string sGroupCode, string sAuthGroupCode, string sAuthCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			
			// IN adds one right to a permission group and OUT removes it. Both statements match on
			// group_code, authgroup_code and auth_code.
			if(sInOut.ToUpper().Equals("IN")) {
				strWriter.WriteLine("INSERT INTO NB_AuthGroupInfo_Detail (group_code, authgroup_code, auth_code) VALUES ");
				strWriter.WriteLine("('" + sGroupCode + "', " + sAuthGroupCode + ", '" + sAuthCode + "')");
			}
			else if(sInOut.ToUpper().Equals("OUT")) {
				strWriter.WriteLine("DELETE NB_AuthGroupInfo_Detail ");
				strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND authgroup_code = " + sAuthGroupCode + " AND auth_code = '" + sAuthCode + "'");
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}

		//	권한그룹 삭제
		public static string DeleteAuthGroup(string sGroupCode, string sAuthGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Runs in this order: the permission group and its rights are deleted, then any
			// administrator who referenced it as the allow or deny group has that column set to
			// ''.
			strWriter.WriteLine("DELETE NB_AuthGroupInfo ");
			strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND authgroup_code = " + sAuthGroupCode);
			strWriter.WriteLine("DELETE NB_AuthGroupInfo_Detail ");
			strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND authgroup_code = " + sAuthGroupCode);
			strWriter.WriteLine("UPDATE NB_GroupAdminInfo SET allow_authgroup_code = '' ");
			strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND allow_authgroup_code = " + sAuthGroupCode);
			strWriter.WriteLine("UPDATE NB_GroupAdminInfo SET deny_authgroup_code = '' ");
			strWriter.WriteLine("WHERE group_code = '" + sGroupCode + "' AND deny_authgroup_code = " + sAuthGroupCode);
			return strWriter.ToString();
		}
		#endregion

		
#region 회원정보 기본항목 설정(NB_AddMemberDataCfg) 테이블 관련 쿼리 -----------
		
		//	회원기본정보 항목 리스트 가져오기
		public static string GetMemberDataCfg_List() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Items are listed by priority, which is the order MoveMemberDataCfg changes.
			strWriter.WriteLine("SELECT add_item_code, add_item_name FROM NB_AddMemberDataCfg");
			strWriter.WriteLine("ORDER BY priority ASC");
			return strWriter.ToString();
		}
		
		//	회원기본정보 상세값 리스트 가져오기
		public static string GetMemberDataCfg_Detail(string sAddItemCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT add_item_code, add_item_name, add_item_use, add_item_type, add_item_len, add_item_list");
			strWriter.WriteLine("FROM NB_AddMemberDataCfg");
			strWriter.WriteLine("WHERE add_item_code = '" + sAddItemCode + "'");
			return strWriter.ToString();
		}
		
		//	새로운 회원기본정보 항목코드 리턴
		public static string GetNewMemberDataItemCode() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @item_code INT, @code_cnt SMALLINT");
			strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_AddMemberDataCfg");
			strWriter.WriteLine("IF @code_cnt = 0");
			strWriter.WriteLine("	SET @item_code = 1");
			strWriter.WriteLine("ELSE");
			// CONVERT to INT makes the maximum numeric, and ISNULL treats a NULL code as 0, so
			// codes 001 and 007 give 8. The result is an int with no padding.
			strWriter.WriteLine("	SELECT @item_code = (MAX(ISNULL(CONVERT(INT, add_item_code), 0)) + 1) FROM NB_AddMemberDataCfg");
			strWriter.WriteLine("SELECT @item_code");
			return strWriter.ToString();
		}
		
		//	기본정보 등록 (신규/수정)
		public static string UpdateMemberDataCfg(string sMode, string sAddItemCode, string sAddItemName, string sAddItemUse, string sAddItemType, string sAddItemLen, string sAddItemList) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			
			if(sMode.ToUpper().Equals("N")) {
				// A new item is appended at the end: its priority is one past the current maximum,
				// or 1 when the table is empty. The count, maximum and insert run as one batch so
				// @next_prio is still in scope for the VALUES list.
				strWriter.WriteLine("DECLARE @code_cnt SMALLINT, @next_prio INT");
				strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_AddMemberDataCfg");
				strWriter.WriteLine("IF @code_cnt = 0");
				strWriter.WriteLine("	SET @next_prio = 1");
				strWriter.WriteLine("ELSE");
				strWriter.WriteLine("	SELECT @next_prio = (MAX(ISNULL(priority, 0)) + 1) FROM NB_AddMemberDataCfg");
				strWriter.WriteLine("INSERT INTO NB_AddMemberDataCfg (add_item_code, add_item_name, add_item_use, add_item_type, ");
				strWriter.WriteLine("	add_item_len, add_item_list, priority)");
				strWriter.WriteLine("VALUES (");
				strWriter.WriteLine(DBUtil.QryConvStr(sAddItemCode, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sAddItemName, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sAddItemUse, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sAddItemType, true));
				// The length goes through QryConvInt with "0" as its second argument, unlike the
				// permission group code, which passes an empty string.
				strWriter.WriteLine(DBUtil.QryConvInt(sAddItemLen, "0", true));
				strWriter.WriteLine(DBUtil.QryConvStr(sAddItemList, true));
				strWriter.WriteLine("@next_prio");
				strWriter.WriteLine(")");
			}
			else if(sMode.ToUpper().Equals("U")) {
				strWriter.WriteLine("UPDATE NB_AddMemberDataCfg SET");
				strWriter.WriteLine("	add_item_name = " + DBUtil.QryConvStr(sAddItemName, true));
				strWriter.WriteLine("	add_item_use = " + DBUtil.QryConvStr(sAddItemUse, true));
				strWriter.WriteLine("	add_item_type = " + DBUtil.QryConvStr(sAddItemType, true));
				strWriter.WriteLine("	add_item_len = " + DBUtil.QryConvInt(sAddItemLen, "0", true));
				// In the U branch, the boolean is false only on the last SET item and on the WHERE
				// value, where each list ends.
				strWriter.WriteLine("	add_item_list = " + DBUtil.QryConvStr(sAddItemList, false));
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	add_item_code = " + DBUtil.QryConvStr(sAddItemCode, false));
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}
		
		//	기본정보 삭제, 회원기본정보 항목 리스트 테이블 및 회원 확장정보 테이블에서 선택항목에 해당하는 내용 삭제
		public static string DoAddMemberDataDelete(string sAddItemCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Removing an item deletes its definition and every member's stored value for it in
			// NB_AddMemberData.
			strWriter.WriteLine("DELETE NB_AddMemberDataCfg WHERE add_item_code = '" + sAddItemCode + "'");
			strWriter.WriteLine("DELETE NB_AddMemberData WHERE add_item_code = '" + sAddItemCode + "'");
			return strWriter.ToString();
		}
		
		//	기본정보 항목 리스트 이동 (UP, DOWN)
		public static string MoveMemberDataCfg(string sMode, string sAddItemCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @tar_item_code CHAR(3), @tar_priority INT, @src_priority INT");
			// Moving swaps priorities with the nearest neighbour. Worked example: items A, B and C
			// have priorities 1, 3 and 4; moving C UP finds B, the highest priority below 4, then
			// sets C to 3 and B to 4.
			strWriter.WriteLine("SELECT @src_priority = priority FROM NB_AddMemberDataCfg WHERE add_item_code = '" + sAddItemCode + "'");
			
			// UP and DOWN are tested separately. Any other mode writes no neighbour lookup, so
			// both target variables stay NULL and neither update changes a row.
			if(sMode.ToUpper().Equals("UP")) {
				// The strict < and > mean an item with the same priority is never chosen as the
				// neighbour.
				strWriter.WriteLine("SELECT TOP 1 @tar_item_code = add_item_code, @tar_priority = priority FROM NB_AddMemberDataCfg WHERE priority < @src_priority ORDER BY priority DESC");
			}
			if(sMode.ToUpper().Equals("DOWN")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_item_code = add_item_code, @tar_priority = priority FROM NB_AddMemberDataCfg WHERE priority > @src_priority ORDER BY priority ASC");
			}
			
			// At the top or bottom of the list no neighbour exists, so @tar_priority stays NULL
			// and the IS NOT NULL guard keeps the moved item's priority. The second update then
			// matches no row, because comparing with a NULL @tar_item_code is never true. Each
			// update picks its row by code, so the first does not disturb the second.
			strWriter.WriteLine("UPDATE NB_AddMemberDataCfg SET priority = @tar_priority WHERE add_item_code = '" + sAddItemCode + "' AND @tar_priority IS NOT NULL");
			strWriter.WriteLine("UPDATE NB_AddMemberDataCfg SET priority = @src_priority WHERE add_item_code = @tar_item_code");
			return strWriter.ToString();
		}
		
		#endregion

		
#region 가입레벨 LEVEL 관련 쿼리 -----------------------------------------------
		
		//	가입레벨 항목 리스트 가져오기
		public static string GetParentLevelList() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	level_code, level_name ");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_UserAllowLevel");
			strWriter.WriteLine("ORDER BY");
			// Levels are listed by priority, which is the order MoveParentLevel swaps.
			strWriter.WriteLine("	priority ASC");
			return strWriter.ToString();
		}
		
		//	새로운 가입레벨 항목코드 리턴
		public static string GetNewParentLevelCode() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @level_code INT, @code_cnt SMALLINT");
			strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_UserAllowLevel");
			strWriter.WriteLine("IF @code_cnt = 0");
			strWriter.WriteLine("	SET @level_code = 1");
			strWriter.WriteLine("ELSE");
			// Uses the same numbering rule as the other code generators: 1 for an empty table,
			// otherwise the largest numeric level_code plus one, so 01 and 04 give 5.
			strWriter.WriteLine("	SELECT @level_code = (MAX(ISNULL(CONVERT(INT, level_code), 0)) + 1) FROM NB_UserAllowLevel");
			strWriter.WriteLine("SELECT @level_code");
			return strWriter.ToString();
		}

		//	주어진 가입레벨이 일반회원 등급인지 체크
		public static string GetParentNotMemberChk(string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Returns the not_member flag itself; ChkNotMember answers the same question as a
			// count.
			strWriter.WriteLine("SELECT not_member FROM NB_UserAllowLevel WHERE level_code = '" + sLevelCode + "'");
			return strWriter.ToString();
		}

		//	가입레벨 삭제 - 리스트 테이블에서 선택항목 및 권한설정 테이블 해당 내용 삭제
		public static string DeleteParentLevelCode(string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Deletes the level together with its role assignments in NB_UserAllowLevel_Detail, so
			// no role row points at a removed level.
			strWriter.WriteLine("DELETE NB_UserAllowLevel ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "'");
			strWriter.WriteLine("DELETE NB_UserAllowLevel_Detail ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "'");
			return strWriter.ToString();
		}
		
		//	일반회원 등급 권한설정을 변경하기 전에 일반회원 등급인지 체크
		public static string ChkNotMember(string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT COUNT(*)");
			strWriter.WriteLine("FROM NB_UserAllowLevel");
			// COUNT(*) is 1 when the level exists with not_member '1', and 0 otherwise, including
			// for an unknown code.
			strWriter.WriteLine("WHERE not_member = '1' AND level_code = '" + sLevelCode + "'");
			return strWriter.ToString();
		}

		//	가입레벨 항목 등록 (신규/수정)
		public static string UpdateParentLevel(string sMode, string sLevelCode, string sLevelName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Applies the same append-at-end priority rule as UpdateMemberDataCfg to
			// NB_UserAllowLevel.
			if(sMode.ToUpper().Equals("N")) {
				strWriter.WriteLine("DECLARE @code_cnt SMALLINT, @next_prio INT");
				strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_UserAllowLevel");
				strWriter.WriteLine("IF @code_cnt = 0");
				strWriter.WriteLine("	SET @next_prio = 1");
				strWriter.WriteLine("ELSE");
				strWriter.WriteLine("	SELECT @next_prio = (MAX(ISNULL(priority, 0)) + 1) FROM NB_UserAllowLevel");
				strWriter.WriteLine("INSERT INTO NB_UserAllowLevel (level_code, level_name, priority)");
				strWriter.WriteLine("VALUES (");
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelCode, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelName, true));
				strWriter.WriteLine("@next_prio");
				strWriter.WriteLine(")");
			}
			else if(sMode.ToUpper().Equals("U")) {
				strWriter.WriteLine("UPDATE NB_UserAllowLevel SET");
				strWriter.WriteLine("	level_name = " + DBUtil.QryConvStr(sLevelName, false));
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	level_code = " + DBUtil.QryConvStr(sLevelCode, false));
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}

		//	가입레벨 항목 리스트 이동 (UP, DOWN)
		public static string MoveParentLevel(string sMode, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Uses the same neighbour swap and NULL guards as MoveMemberDataCfg, with the target
			// code declared as CHAR(2).
			strWriter.WriteLine("DECLARE @tar_lvl_code CHAR(2), @tar_priority INT, @src_priority INT");
			strWriter.WriteLine("SELECT @src_priority = priority FROM NB_UserAllowLevel WHERE level_code = '" + sLevelCode + "'");
			
			if(sMode.ToUpper().Equals("UP")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_UserAllowLevel WHERE priority < @src_priority ORDER BY priority DESC");
			}
			if(sMode.ToUpper().Equals("DOWN")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_UserAllowLevel WHERE priority > @src_priority ORDER BY priority ASC");
			}
			
			strWriter.WriteLine("UPDATE NB_UserAllowLevel SET priority = @tar_priority WHERE level_code = '" + sLevelCode + "' AND @tar_priority IS NOT NULL");
			strWriter.WriteLine("UPDATE NB_UserAllowLevel SET priority = @src_priority WHERE level_code = @tar_lvl_code");
			return strWriter.ToString();
		}

		//	가입레벨 권한설정 데이터 가져오기
		public static string GetAllowLevelItems() {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Two result sets: the levels in priority order with their not_member flag, then every
			// level-role pair ordered by role_code. The two sets share level_code.
			strWriter.WriteLine("SELECT level_code, level_name, not_member FROM NB_UserAllowLevel ORDER BY priority ASC");
			strWriter.WriteLine("SELECT level_code, role_code FROM NB_UserAllowLevel_Detail ORDER BY role_code");
			return strWriter.ToString();
		}
		#endregion

		#region 게시판 레벨 관련 쿼리 -----------------------------------------------
		//	사용레벨(가입레벨 설정) 추가/제거
		public static string DoUseAllowLevelDetail(string sMode, string sLevelCode, string sRoleCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// ADD deletes any existing pair before inserting, so running it twice still leaves
			// exactly one row for that level and role. The mode tests are separate ifs, and any
			// other mode returns an empty string.
			if(sMode.ToUpper().Equals("ADD")) {
				strWriter.WriteLine("DELETE NB_UserAllowLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
				strWriter.WriteLine("INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES (");
				strWriter.WriteLine("'" + sLevelCode + "',");
				strWriter.WriteLine("'" + sRoleCode + "')");
			}
			// REMOVE deletes the pair; removing a pair that is absent changes nothing.
			if(sMode.ToUpper().Equals("REMOVE")) {
				strWriter.WriteLine("DELETE NB_UserAllowLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
			}
			return strWriter.ToString();
		}
						
		// 게시판레벨 리스트 가져오기
		public static string GetBoardLevelList(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	level_code, level_name ");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_BoardUserLevel");
			strWriter.WriteLine("WHERE");
			// Board levels are scoped by board_no and group levels by group_code. Each method
			// below comes in a board form and a group form that differ only in that scope column
			// and in the table names.
			strWriter.WriteLine("	board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("ORDER BY");
			strWriter.WriteLine("	priority ASC");
			return strWriter.ToString();
		}

		// 그룹레벨 리스트 가져오기
		public static string GetGroupLevelList(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT");
			strWriter.WriteLine("	level_code, level_name ");
			strWriter.WriteLine("FROM");
			strWriter.WriteLine("	NB_GroupUserLevel");
			strWriter.WriteLine("WHERE");
			strWriter.WriteLine("	group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("ORDER BY");
			strWriter.WriteLine("	priority ASC");
			return strWriter.ToString();
		}

		// 새로운 게시판 레벨 코드 가져오기
		public static string GetNewBoardLevelCode(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @level_code INT, @code_cnt SMALLINT");
			// Level codes are numbered per board, so two boards can both have level 1. That is why
			// the later deletes, updates and moves always add the board_no filter.
			strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("IF @code_cnt = 0");
			strWriter.WriteLine("	SET @level_code = 1");
			strWriter.WriteLine("ELSE");
			strWriter.WriteLine("	SELECT @level_code = (MAX(ISNULL(CONVERT(INT, level_code), 0)) + 1) FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("SELECT @level_code");
			return strWriter.ToString();
		}

		// 새로운 그룹 레벨 코드 가져오기
		public static string GetNewGroupLevelCode(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @level_code INT, @code_cnt SMALLINT");
			strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("IF @code_cnt = 0");
			strWriter.WriteLine("	SET @level_code = 1");
			strWriter.WriteLine("ELSE");
			// Group levels are numbered per group in the same way, from 1 for a group's first
			// level.
			strWriter.WriteLine("	SELECT @level_code = (MAX(ISNULL(CONVERT(INT, level_code), 0)) + 1) FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("SELECT @level_code");
			return strWriter.ToString();
		}

		// 특정 게시판 레벨이 일반회원 등급인지 체크
		public static string GetBoardNotMemberChk(string sBoardNo, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT not_member FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "' AND level_code = '" + sLevelCode + "'");
			return strWriter.ToString();
		}

		// 특정 그룹 레벨이 일반회원 등급인지 체크
		public static string GetGroupNotMemberChk(string sGroupCode, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT not_member FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "' AND level_code = '" + sLevelCode + "'");
			return strWriter.ToString();
		}

		// 게시판레벨 삭제 - 리스트 테이블 및 권한설정 테이블 해당 내용 삭제
		public static string DeleteBoardLevelCode(string sBoardNo, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Deletes the level row and its role assignments together, both limited to this board.
			strWriter.WriteLine("DELETE NB_BoardUserLevel ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "' AND board_no = '" + sBoardNo + "'");
			strWriter.WriteLine("DELETE NB_BoardUserLevel_Detail ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "' AND board_no = '" + sBoardNo + "'");
			return strWriter.ToString();
		}

		// 그룹레벨 삭제 - 리스트 테이블 및 권한설정 테이블 해당 내용 삭제
		public static string DeleteGroupLevelCode(string sGroupCode, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DELETE NB_GroupUserLevel ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "' AND group_code = '" + sGroupCode + "'");
			strWriter.WriteLine("DELETE NB_GroupUserLevel_Detail ");
			strWriter.WriteLine("WHERE level_code = '" + sLevelCode + "' AND group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}

		//	게시판레벨 항목 등록 (신규/수정)
		public static string UpdateBoardLevel(string sBoardNo, string sMode, string sLevelCode, string sLevelName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// For a new board level, the priority is one past the board's current maximum, or 1
			// for the board's first level, so each board keeps its own order.
			if(sMode.ToUpper().Equals("N")) {
				strWriter.WriteLine("DECLARE @code_cnt SMALLINT, @next_prio INT");
				strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "'");
				strWriter.WriteLine("IF @code_cnt = 0");
				strWriter.WriteLine("	SET @next_prio = 1");
				strWriter.WriteLine("ELSE");
				strWriter.WriteLine("	SELECT @next_prio = (MAX(ISNULL(priority, 0)) + 1) FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "'");
				strWriter.WriteLine("INSERT INTO NB_BoardUserLevel (board_no, level_code, level_name, priority)");
				strWriter.WriteLine("VALUES (");
				strWriter.WriteLine(DBUtil.QryConvStr(sBoardNo, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelCode, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelName, true));
				strWriter.WriteLine("@next_prio");
				strWriter.WriteLine(")");
			}
			else if(sMode.ToUpper().Equals("U")) {
				strWriter.WriteLine("UPDATE NB_BoardUserLevel SET");
				strWriter.WriteLine("	level_name = " + DBUtil.QryConvStr(sLevelName, false));
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	level_code = " + DBUtil.QryConvStr(sLevelCode, false) + " AND ");
				strWriter.WriteLine("	board_no = " + DBUtil.QryConvStr(sBoardNo, false));
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}
		
		//	그룹레벨 항목 등록 (신규/수정)
		public static string UpdateGroupLevel(string sGroupCode, string sMode, string sLevelCode, string sLevelName) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Group form of UpdateBoardLevel: the priority and the insert are scoped by
			// group_code.
			if(sMode.ToUpper().Equals("N")) {
				strWriter.WriteLine("DECLARE @code_cnt SMALLINT, @next_prio INT");
				strWriter.WriteLine("SELECT @code_cnt = COUNT(*) FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "'");
				strWriter.WriteLine("IF @code_cnt = 0");
				strWriter.WriteLine("	SET @next_prio = 1");
				strWriter.WriteLine("ELSE");
				strWriter.WriteLine("	SELECT @next_prio = (MAX(ISNULL(priority, 0)) + 1) FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "'");
				strWriter.WriteLine("INSERT INTO NB_GroupUserLevel (group_code, level_code, level_name, priority)");
				strWriter.WriteLine("VALUES (");
				strWriter.WriteLine(DBUtil.QryConvStr(sGroupCode, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelCode, true));
				strWriter.WriteLine(DBUtil.QryConvStr(sLevelName, true));
				strWriter.WriteLine("@next_prio");
				strWriter.WriteLine(")");
			}
			else if(sMode.ToUpper().Equals("U")) {
				strWriter.WriteLine("UPDATE NB_GroupUserLevel SET");
				strWriter.WriteLine("	level_name = " + DBUtil.QryConvStr(sLevelName, false));
				strWriter.WriteLine("WHERE");
				strWriter.WriteLine("	level_code = " + DBUtil.QryConvStr(sLevelCode, false) + " AND ");
				strWriter.WriteLine("	group_code = " + DBUtil.QryConvStr(sGroupCode, false));
			}
			else {
				strWriter.WriteLine("");
			}
			return strWriter.ToString();
		}
		
		//	게시판레벨 항목 리스트 이동 (UP, DOWN)
		public static string MoveBoardLevel(string sBoardNo, string sMode, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @tar_lvl_code CHAR(2), @tar_priority INT, @src_priority INT");
			// The source priority, the neighbour search and both updates all carry the board_no
			// filter. Without it, the swap could pick a level of another board, since level codes
			// and priorities are numbered per board and repeat across boards.
			strWriter.WriteLine("SELECT @src_priority = priority FROM NB_BoardUserLevel WHERE level_code = '" + sLevelCode + "' AND board_no = '" + sBoardNo + "'");
			
			if(sMode.ToUpper().Equals("UP")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_BoardUserLevel WHERE priority < @src_priority AND board_no = '" + sBoardNo + "' ORDER BY priority DESC");
			}
			if(sMode.ToUpper().Equals("DOWN")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_BoardUserLevel WHERE priority > @src_priority AND board_no = '" + sBoardNo + "' ORDER BY priority ASC");
			}

			// Uses the same guards as MoveMemberDataCfg: at either end of the board's list,
			// nothing changes.
			strWriter.WriteLine("UPDATE NB_BoardUserLevel SET priority = @tar_priority WHERE level_code = '" + sLevelCode + "' AND board_no = '" + sBoardNo + "' AND @tar_priority IS NOT NULL");
			strWriter.WriteLine("UPDATE NB_BoardUserLevel SET priority = @src_priority WHERE level_code = @tar_lvl_code AND board_no = '" + sBoardNo + "'");
			return strWriter.ToString();
		}

		//	그룹레벨 항목 리스트 이동 (UP, DOWN)
		public static string MoveGroupLevel(string sGroupCode, string sMode, string sLevelCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("DECLARE @tar_lvl_code CHAR(2), @tar_priority INT, @src_priority INT");
			strWriter.WriteLine("SELECT @src_priority = priority FROM NB_GroupUserLevel WHERE level_code = '" + sLevelCode + "' AND group_code = '" + sGroupCode + "'");
			
			if(sMode.ToUpper().Equals("UP")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_GroupUserLevel WHERE priority < @src_priority AND group_code = '" + sGroupCode + "' ORDER BY priority DESC");
			}
			if(sMode.ToUpper().Equals("DOWN")) {
				strWriter.WriteLine("SELECT TOP 1 @tar_lvl_code = level_code, @tar_priority = priority FROM NB_GroupUserLevel WHERE priority > @src_priority AND group_code = '" + sGroupCode + "' ORDER BY priority ASC");
			}

			strWriter.WriteLine("UPDATE NB_GroupUserLevel SET priority = @tar_priority WHERE level_code = '" + sLevelCode + "' AND group_code = '" + sGroupCode + "' AND @tar_priority IS NOT NULL");
			// In the group form, every statement keeps group_code, so the swap stays within one
			// group.
			strWriter.WriteLine("UPDATE NB_GroupUserLevel SET priority = @src_priority WHERE level_code = @tar_lvl_code AND group_code = '" + sGroupCode + "'");
			return strWriter.ToString();
		}

		//	게시판레벨 권한설정 데이터 가져오기
		public static string GetBoardLevelItems(string sBoardNo) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Two result sets for one board: its levels by priority, then its level-role pairs.
			strWriter.WriteLine("SELECT level_code, level_name, not_member FROM NB_BoardUserLevel WHERE board_no = '" + sBoardNo + "' ORDER BY priority ASC");
			strWriter.WriteLine("SELECT level_code, role_code FROM NB_BoardUserLevel_Detail WHERE board_no = '" + sBoardNo + "' ORDER BY role_code");
			return strWriter.ToString();
		}
		
		//	그룹레벨 권한설정 데이터 가져오기
		public static string GetGroupLevelItems(string sGroupCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			strWriter.WriteLine("SELECT level_code, level_name, not_member FROM NB_GroupUserLevel WHERE group_code = '" + sGroupCode + "' ORDER BY priority ASC");
			strWriter.WriteLine("SELECT level_code, role_code FROM NB_GroupUserLevel_Detail WHERE group_code = '" + sGroupCode + "' ORDER BY role_code");
			return strWriter.ToString();
		}

		//	게시판 사용레벨 추가/제거
		public static string DoUseBoardLevelDetail(string sBoardNo, string sMode, string sLevelCode, string sRoleCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Works like DoUseAllowLevelDetail, but every statement also matches board_no, so ADD
			// replaces the pair only inside this board.
			if(sMode.ToUpper().Equals("ADD")) {
				strWriter.WriteLine("DELETE NB_BoardUserLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("board_no = '" + sBoardNo + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
				strWriter.WriteLine("INSERT INTO NB_BoardUserLevel_Detail (board_no, level_code, role_code) VALUES (");
				strWriter.WriteLine("'" + sBoardNo + "',");
				strWriter.WriteLine("'" + sLevelCode + "',");
				strWriter.WriteLine("'" + sRoleCode + "')");
			}
			if(sMode.ToUpper().Equals("REMOVE")) {
				strWriter.WriteLine("DELETE NB_BoardUserLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("board_no = '" + sBoardNo + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
			}
			return strWriter.ToString();
		}

		//	그룹 사용레벨 추가/제거
		public static string DoUseGroupLevelDetail(string sGroupCode, string sMode, string sLevelCode, string sRoleCode) {
			System.IO.StringWriter strWriter = new System.IO.StringWriter();
			// Group form of DoUseBoardLevelDetail, with group_code as the scope in both the delete
			// and the insert.
			if(sMode.ToUpper().Equals("ADD")) {
				strWriter.WriteLine("DELETE NB_GroupUserLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("group_code = '" + sGroupCode + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
				strWriter.WriteLine("INSERT INTO NB_GroupUserLevel_Detail (group_code, level_code, role_code) VALUES (");
				strWriter.WriteLine("'" + sGroupCode + "',");
				strWriter.WriteLine("'" + sLevelCode + "',");
				strWriter.WriteLine("'" + sRoleCode + "')");
			}
			if(sMode.ToUpper().Equals("REMOVE")) {
				strWriter.WriteLine("DELETE NB_GroupUserLevel_Detail WHERE level_code = '" + sLevelCode + "' AND ");
				strWriter.WriteLine("group_code = '" + sGroupCode + "' AND ");
				strWriter.WriteLine("role_code = '" + sRoleCode + "'");
			}
			return strWriter.ToString();
		}

		#endregion
		
	}
}
