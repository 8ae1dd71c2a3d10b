using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Web;


namespace BoardLib
{
	/// <summary>
	/// NBLib에 대한 요약 설명입니다.
	/// </summary>
	public class NBLib
	{
		/// <summary>
		/// Returns one {code, label} pair per management right, in display order. The codes come
		/// from MngAuthRole, where 012 and 013 are not assigned, so the codes are not contiguous.
		/// </summary>
		public static ArrayList GetMngAuthRole()
		{
			// The capacity of 17 matches the number of entries added below. Adding an entry only
			// makes the list grow past it.
			ArrayList arMngAuthRole = new ArrayList(17);

			arMngAuthRole.Add(new string[]{MngAuthRole.GrpInfoMod, "그룹 정보 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardCreate, "게시판 생성"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardDel, " 게시판 삭제"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardMainCfgMod, "게시판 환경 설정 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardBasicCfgMod, "게시판 기본 설정 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardItemUseMod, "게시판 항목별 사용 여부 설정 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardItemViewMod, "게시판 표시 여부 설정 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.BoardDesignMod, "게시판 디자인 변경"});
			arMngAuthRole.Add(new string[]{MngAuthRole.CategoryMod, "카테고리 관리"});
			arMngAuthRole.Add(new string[]{MngAuthRole.MemSearch, "회원 정보 조회"});
			arMngAuthRole.Add(new string[]{MngAuthRole.MemInfoMod, "회원 정보 수정/삭제"});
			arMngAuthRole.Add(new string[]{MngAuthRole.MaillingSend, "메일링 발송"});
			arMngAuthRole.Add(new string[]{MngAuthRole.MaillingMod, "메일링 리스트 관리"});
			arMngAuthRole.Add(new string[]{MngAuthRole.DBBackUp, "DB 백업"});
			arMngAuthRole.Add(new string[]{MngAuthRole.AttachArrang, "첨부파일 정리"});
			arMngAuthRole.Add(new string[]{MngAuthRole.AllBoardSearch, "전체 게시물 검색"});
			arMngAuthRole.Add(new string[]{MngAuthRole.PointCfgMod, "포인트 설정 변경"});

			return arMngAuthRole;
		}

		/// <summary>
		/// Returns one {code, label} pair per user-level right. The codes run 001 to 020 with no
		/// gaps, in the same order as UserLvlRole.
		/// </summary>
		public static ArrayList GetUseLvlRole()
		{
			// The capacity of 20 matches the number of entries added below.
			ArrayList arUseLvlRole = new ArrayList(20);

			arUseLvlRole.Add(new string[]{UserLvlRole.ViewList, "글 목록 보기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ViewContent, "글 내용 보기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.WriteModify, " 글 쓰기/수정"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ViewCmmt, "코멘트 보기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.CmmtWrite, "코멘트 쓰기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ViewReply, "답글 보기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ReplyWrite, "답글 쓰기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ContentDel, "글 삭제"});
			arUseLvlRole.Add(new string[]{UserLvlRole.AdvHtmlUse, "고급 HTML 사용"});
			arUseLvlRole.Add(new string[]{UserLvlRole.NoticeWrite, "공지글 쓰기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.PrivateWrite, "비밀글 쓰기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.FileUpload, "파일 업로드"});
			arUseLvlRole.Add(new string[]{UserLvlRole.FileDownload, "파일 다운로드"});
			arUseLvlRole.Add(new string[]{UserLvlRole.GoodUse, "추천 하기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ListenMusic, "음악 듣기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.VoteUse, "투표 하기"});
			arUseLvlRole.Add(new string[]{UserLvlRole.VoteWrite, "투표 작성"});
			arUseLvlRole.Add(new string[]{UserLvlRole.SearchBoard, "게시물 검색"});
			arUseLvlRole.Add(new string[]{UserLvlRole.ReadCntUse, "읽은 수 업데이트"});
			arUseLvlRole.Add(new string[]{UserLvlRole.BoardAdmin, "게시물 관리"});

			return arUseLvlRole;
		}

		/// <summary>
		/// Depends on HttpContext.Current, so it works only on a request thread; elsewhere Current
		/// is null and this throws. If the SydeNixPath key is missing, null concatenates as an
		/// empty string and the path maps from the site root.
		/// </summary>
		public static string BoardCfgFilePath()
		{
			return HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["SydeNixPath"] + "/PelmeLorCfg/PelmeLorCfg.aspx");
		}

		/// <summary>
		/// Same rules as BoardCfgFilePath: needs a live request, and a missing SydeNixPath key maps
		/// from the site root.
		/// </summary>
		public static string PelmeLorSettingFilePath()
		{
			return HttpContext.Current.Server.MapPath(System.Configuration.ConfigurationSettings.AppSettings["SydeNixPath"] + "/CfgXml/PelmeLorSetting.xml");
		}

		#region . PelmeLor4.0 구조 변경으로 인한 구조의 소스들
		/// <summary>
		/// Value type, so assigning it copies every field. bps_level_info is a reference, though,
		/// so all copies share one list. Most counts and sizes are held as strings, and readers
		/// must parse them.
		/// </summary>
		public struct CurBoardCfg
		{
			public double bgc_sess_timeout;
			public string bgc_mempic_use;						// 회원 사진 사용
			public string bgc_passfind_use;				// 비밀번호 찾기
			public int bgc_join_point;							// 회원 가입시 포인트
			public int bgc_login_point;							// 로그인시 포인트
			public string bgc_join_baseuse;					// 비회원 가입
			public string bnc_board_name;						// 게시판 이름 사용여부
			public string bnc_hitfire_cnt;							// 조회 일정 수
			public string bnc_goodfire_cnt;						// 추천 일정 수
			public string bnc_listrow_cnt;						// 리스트 줄 수
			public string bnc_pagingnum_cnt;						// 페이징 숫자
			public string bnc_newicon_term;						// N아이콘 마킹 기간
			public string bnc_updateicon_term;						// U아이콘 마킹 기간
			public string bnc_homebtn_url;				// 게시판 바로가기 주소
			public string bnc_write_viewtype;					// 작성 유형
			public string bnc_writer_with_id;					// 작성자 지정
			public string bnc_subjectlen_cnt;					// 글 제목 길이
			public string bnc_fileup_size;				// 파일 업로드용량
			public string bnc_fileup_ext_use;				// 파일 업로드확장자 사용
			public string bnc_fileup_ext;				// 파일 업로드확장자
			public string bnc_badword_word;				// 나쁜말 모음
			public string bnc_use_htmltag;				// HTML 사용시 단지 태그 사용가능
			public string bnc_cut_ip_use;					// 아이피 끊기 사용
			public string bnc_cut_ip;						// 아이피 끊기
			public string bnc_writer_limit;						// 개인당 글 등록 갯수
			public string bnc_cmmt_sort;						// 코멘트 정렬 순서
			public string bnc_list_imgview;					// 이미지 리스트 여부
			public string bnc_list_imgview_width;		// 리스트 이미지 표시 폭
			public string bnc_list_imgview_height;	// 리스트 이미지 표시 높이
			public string bnc_img_thumb_width;				// 이미지 축소 폭
			public string bnc_img_thumb_height;		// 이미지 축소 높이
			public string bnc_file_up_cnt;						// 파일 업로드 갯수
			public string bnc_reply_use;							// 댓글 사용
			public string bnc_cmmt_use;							// 코멘트 사용
			public string bnc_good_use;						// 추천 사용
			public string bnc_replymail_use;					// 답글 메일 알림
			public string bnc_cmmtmail_use;			// 코멘트 메일 알림
			public string bnc_agree_use;						// 게시물 내용 동의
			public string bnc_hitfire_use;						// 조회 일정수 사용
			public string bnc_goodfire_use;						// 추천 일정수 사용
			public string bnc_notice_use;						// 공지글 기능 사용
			public string bnc_private_use;						// 비밀글 기능 사용
			public string bnc_previewcont_use;			// 게시물 미리보기 사용
			public string bnc_category_use;					// 카테고리 사용
			public string bnc_memo_use;						// 쪽지 기능 사용
			public string bnc_html_use;						// HTML 사용
			public string bnc_badword_use;					// 나쁜 말 사용
			public string bnc_sitelink_use;					// site link 사용
			public string bnc_fileupdown_use;					// 파일 업로드/다운로드 사용
			public string bnc_sumview_use;						// 리스트 요약 보기 기능 사용
			public string bnc_autolink_use;					// 글 내용 auto link 사용
			public string bnc_view_userlevel;					// 게시판 볼 수 있는 최저 레벨
			public string bnc_homebtn_use;						// 게시판 바로 가기 사용
			public string bnc_listrownum_use;				// 게시판 리스트 번호 사용
			public string bnc_listview_use;						// 게시판 리스트 보기 사용
			public string bnc_homepage_use;					// 홈페이지 url 입력 사용
			public string bnc_wdate_use;						// 쓴날짜 입력 사용
			public string bnc_email_use;						// 이메일 입력사용
			public string bnc_hit_use;							// 조회수 기능 사용
			public string bnc_ip_use;							// ip 표시 사용
			public string bnc_replyview_use;					// 댓글 보기 사용
			public string bnc_memboard_use;						// 회원 게시판 사용
			public string bnc_write_alert;						// 글쓰기 전 알림말
			public string bnc_cmmt_alert;						// 코멘트 작성전 알림말
			public string bnc_default_cont;					// 기본 게시물 작성내용
			public string bnc_afterlogin_url;					// 로그인 후 이동 페이지
			public string bnc_afterwrite_url;		// 글 쓰기 후 이동 페이지
			public string bnc_afteredit_url;		// 글 고친 후 이동 페이지
			public string bnc_musicboard_use;					// 음악 게시판 사용
			public string bnc_musicplayer_skin;		// 음악 듣기 Player Skin
			public string bnc_voteboard_use;					// 투표 게시판 사용
			public string bnc_revote_limit;					// 투표 재투표 금지
			public string bnc_adminbtn_use;						// 관리매뉴 게시판 지정
			public string bnc_rssbtn_use;						// RSS 버튼 사용
			public string bnc_async_update_use;						// 추천/조회수 Async 기능 사용
		
			public string bnd_skin_path;						// 스킨 경로
			public string bnd_boardtitle_view;		// 게시판 타이틀 사용 여부
			public string bnd_boardtitle_cont;		// 게시판 타이틀 내용
			public string bnd_pagebg_color;					// 페이지 배경색
			public string bnd_pagebg_img;					// 페이지 배경 이미지
			public string bnd_boardbg_color;					// 게시판 배경 색상
			public string bnd_boardbg_img;					// 게시판 배경 이미지
			public string bnd_board_width;						// 게시판 폭
			public string bnd_board_align;						// 게시판 정렬
			public string bnd_noticebg_color;					// 공지글 배경 색상
			public string bnd_noticefont_color;				// 공지글 글자 색상
			public string bnd_noticeover_color;				// 공지글 mouse over 색상
			public string bnd_evenbg_color;					// 홀수라인 배경 색상
			public string bnd_evenfont_color;					// 홀수라인 글자 색상
			public string bnd_evenover_color;					// 홀수라인 mouse over 색상
			public string bnd_oddbg_color;					// 짝수라인 배경 색상
			public string bnd_oddfont_color;					// 짝수라인 글자 색상
			public string bnd_oddover_color;					// 짝수라인 mouse over 색상
			public string bnd_hitfire_color;					// 조회일정수 색상
			public string bnd_goodfire_color;					// 추천 일정수 색상
			public string bnd_header_type;					// 머리말 타입
			public string bnd_header_cont;					// 머리말 내용
			public string bnd_copyright_type;					// Copyright 타입
			public string bnd_copyright_cont;					// Copyright 내용
			public string bnd_tail_type;						// 꼬리말 타입
			public string bnd_tail_cont;						// 꼬리말 내용
			public string bnd_sbar_style;						// 스크롤바 색상값
			public string bnd_browser_title;					// Internet Explorer Title 표시

			public string bld_loginskin_path;					// 로그인 스킨 경로
			public string bld_logintitle_view;					// 로그인 타이틀 사용 여부
			public string bld_logintitle_cont;					// 로그인 타이틀 내용
			public string bld_loginbg_color;					// 로그인창 배경 색상
			public string bld_loginbg_img;					// 로그인 배경 이미지
			public string bld_loginheader_type;				// 로그인 머리말 타입
			public string bld_loginheader_cont;				// 로그인 머리말 내용
			public string bld_logincopyright_type;	// 로그인 Copyright 타입
			public string bld_logincopyright_cont;	// 로그인 Copyright 내용
			public string bld_logintail_type;					// 로그인 꼬리말 타입
			public string bld_logintail_cont;					// 로그인 꼬리말 내용
			public string bld_loginsbar_style;					// 로그인 스크롤바 색상값

			public string bjd_joinskin_path;						// 조인 스킨 경로
			public string bjd_jointitle_view;					// 조인 타이틀 사용 여부
			public string bjd_jointitle_cont;					// 조인 타이틀 내용
			public string bjd_joinbg_color;						// 조인 배경 색상
			public string bjd_joinbg_img;					// 조인폼 배경 이미지
			public string bjd_joinheader_type;				// 조인 머리말 타입
			public string bjd_joinheader_cont;				// 조인 머리말 내용
			public string bjd_joincopyright_type;		// 조인 Copyright 타입
			public string bjd_joincopyright_cont;		// 조인 Copyright 내용
			public string bjd_jointail_type;					// 조인 꼬리말 타입
			public string bjd_jointail_cont;					// 조인 꼬리말 내용
			public string bjd_joinsbar_style;					// 조인 스크롤바 색상

			/// <summary>
			/// Shared by reference between copies of this struct. A change made through one copy
			/// shows in all of them.
			/// </summary>
			public ArrayList bps_level_info;					// 포인트에 따른 회원 레벨

			public int bpd_write_point;				// 글 작성 포인트
			public int bpd_cmmt_write_point;			// 코멘트 포인트
			public int bpd_reply_write_point;			// 답글 포인트
		}

		/// <summary>
		/// Each flag is false in a default instance, so every button starts hidden until set.
		/// </summary>
		public struct PageBtnView
		{
			public bool home_btn;
			public bool write_btn;
			public bool admin_btn;
			public bool login_btn;
			public bool logout_btn;
			public bool signup_btn;
			public bool myinfo_btn;
			public bool memo_box;
			public bool replay_btn;
			public bool delete_btn;
			public bool listen_btn;
			public bool rss_btn;
		}
		#endregion

		/// <summary>
		/// Each value is a distinct power of two, so modes combine with | and are tested with
		/// &amp;. For example, NormViewUseFlag | ListViewFlag = 17, and 17 &amp; 16 is non-zero.
		/// Bits 4 and 8 are not defined here.
		/// </summary>
		public struct ViewModeBit
		{
			// 게시물 보여주기/숨김 Mode
			public static readonly int NormViewUseFlag = 16;			// 일반 보기
			public static readonly int AdminViewUseFlag = 32;			// 관리자 보기
			public static readonly int WriteUseFlag = 2;				// 글 쓰기
			public static readonly int ListViewFlag = 1;				// 목록 보기
		}

		/// <summary>
		/// Markers for the file-upload template. The _S/_E pair brackets the block repeated per
		/// upload slot. As HTML comments, any marker left in the output does not render.
		/// </summary>
		public struct NBFileUpDesignTag
		{
			public static readonly string FileUpRepeat_S = "<!--NB_FileUp_Repeat:S-->";
			public static readonly string FileUpRepeat_E = "<!--NB_FileUp_Repeat:E-->";
			public static readonly string FileUp_Count = "<!--FileUp_Count-->";
			public static readonly string FileUpPlace_ID = "<!--FileUp_ID-->";
			public static readonly string FileUpPlace_Style = "<!--FileUp_Style-->";
			public static readonly string FileUp_Input = "<!--FileUp_Input-->";
			public static readonly string FileUp_Desc = "<!--FileUp_Desc-->";
			public static readonly string FileUp_InTag = "<!--FileUp_InTag-->";
			public static readonly string FileUp_Delete = "<!--FileUp_Delete-->";
			public static readonly string FileUp_OldFile = "<!--FileUp_OldFile-->";
			public static readonly string PreImg_ID = "<!--PreImg_ID-->";
		}

		public struct NBCmmtDesignTag
		{
			/// <summary>
			/// Cmmt_Repeat_S and Cmmt_Repeat_E bracket the block repeated once per comment.
			/// </summary>
			public static readonly string Cmmt_Repeat_S = "<!--NB_Cmmt_Repeat:S-->";
			public static readonly string Writer_Name = "<!--Writer_Name-->";
			public static readonly string Write_Date = "<!--Write_Date-->";
			/// <summary>
			/// The marker text is Writer_IP while the member is Write_IP. Search templates for the
			/// marker text.
			/// </summary>
			public static readonly string Write_IP = "<!--Writer_IP-->";
			public static readonly string Del_Link = "<!--Del_Link-->";
			public static readonly string Cmmt_Content = "<!--Cmmt_Content-->";
			public static readonly string Cmmt_Repeat_E = "<!--NB_Cmmt_Repeat:E-->";
		}

		/// <summary>
		/// Markers for the list template. Header_*:S/E pairs bracket header cells, Body_Repeat
		/// brackets the per-row block, and Item_*:S/E pairs bracket per-column cells. The Item_*
		/// markers without a suffix are value slots that line up by name with the ListItemValue
		/// fields.
		/// </summary>
		public struct NBListDesignTag
		{
			public static readonly string TableStyle = "<!--NB_Table_Style-->";

			public static readonly string HeaderLstChk_S = "<!--NB_Header_LstChk:S-->";
			public static readonly string HeaderLstChk_E = "<!--NB_Header_LstChk:E-->";

			public static readonly string HeaderLstNum_S = "<!--NB_Header_LstNum:S-->";
			public static readonly string HeaderLstNum_E = "<!--NB_Header_LstNum:E-->";

			public static readonly string HeaderMusicChkBox_S = "<!--NB_Header_MusicChkBox:S-->";
			public static readonly string HeaderMusicChkBox_E = "<!--NB_Header_MusicChkBox:E-->";

			public static readonly string HeaderUPFile_S = "<!--NB_Header_UPFile:S-->";
			public static readonly string HeaderUPFile_E = "<!--NB_Header_UPFile:E-->";

			public static readonly string HeaderSubject_S = "<!--NB_Header_Subject:S-->";
			public static readonly string HeaderSubject_E = "<!--NB_Header_Subject:E-->";

			public static readonly string HeaderWriter_S = "<!--NB_Header_Writer:S-->";
			public static readonly string HeaderWriter_E = "<!--NB_Header_Writer:E-->";

			public static readonly string HeaderWDate_S = "<!--NB_Header_WDate:S-->";
			public static readonly string HeaderWDate_E = "<!--NB_Header_WDate:E-->";

			public static readonly string HeaderReadCnt_S = "<!--NB_Header_ReadCnt:S-->";
			public static readonly string HeaderReadCnt_E = "<!--NB_Header_ReadCnt:E-->";

			public static readonly string HeaderGoodCnt_S = "<!--NB_Header_GoodCnt:S-->";
			public static readonly string HeaderGoodCnt_E = "<!--NB_Header_GoodCnt:E-->";

			public static readonly string HeaderMusicPlay_S = "<!--NB_Header_MusicPlay:S-->";
			public static readonly string HeaderMusicPlay_E = "<!--NB_Header_MusicPlay:E-->";

			/// <summary>
			/// Everything between these two markers forms one list row.
			/// </summary>
			public static readonly string ListBodyRepeat_S = "<!--NB_Body_Repeat:S-->";
			public static readonly string ListBodyRepeat_E = "<!--NB_Body_Repeat:E-->";

			public static readonly string ListBodyItem_S = "<!--NB_Body_Item:S-->";
			public static readonly string ListBodyItem_E = "<!--NB_Body_Item:E-->";

			public static readonly string ItemChkBox_S = "<!--Item_ChkBox:S-->";
			public static readonly string ItemLstNum_S = "<!--Item_LstNum:S-->";
			public static readonly string ItemMusicChkBox_S = "<!--Item_MusicChkBox:S-->";
			public static readonly string ItemUPFile_S = "<!--Item_UPFile:S-->";
			public static readonly string ItemSubject_S = "<!--Item_Subject:S-->";
			public static readonly string ItemContent_S = "<!--Item_Content:S-->";
			public static readonly string ItemWriter_S = "<!--Item_Writer:S-->";
			public static readonly string ItemWDate_S = "<!--Item_WDate:S-->";
			public static readonly string ItemReadCnt_S = "<!--Item_ReadCnt:S-->";
			public static readonly string ItemGoodCnt_S = "<!--Item_GoodCnt:S-->";
			public static readonly string ItemMusicPlay_S = "<!--Item_MusicPlay:S-->";
			public static readonly string ItemChkBox_E = "<!--Item_ChkBox:E-->";
			public static readonly string ItemLstNum_E = "<!--Item_LstNum:E-->";
			public static readonly string ItemMusicChkBox_E = "<!--Item_MusicChkBox:E-->";
			public static readonly string ItemUPFile_E = "<!--Item_UPFile:E-->";
			public static readonly string ItemSubject_E = "<!--Item_Subject:E-->";
			public static readonly string ItemContent_E = "<!--Item_Content:E-->";
			public static readonly string ItemWriter_E = "<!--Item_Writer:E-->";
			public static readonly string ItemWDate_E = "<!--Item_WDate:E-->";
			public static readonly string ItemReadCnt_E = "<!--Item_ReadCnt:E-->";
			public static readonly string ItemGoodCnt_E = "<!--Item_GoodCnt:E-->";
			public static readonly string ItemMusicPlay_E = "<!--Item_MusicPlay:E-->";
			/// <summary>
			/// Single placeholders, as opposed to the :S/:E pairs above. Each one matches the
			/// ListItemValue field of the same name, e.g. ItemSubject to Subject.
			/// </summary>
			public static readonly string ItemChkBox = "<!--Item_ChkBox-->";
			public static readonly string ItemLstNum = "<!--Item_LstNum-->";
			public static readonly string ItemMusicChkBox = "<!--Item_MusicChkBox-->";
			public static readonly string ItemUPFile = "<!--Item_UPFile-->";
			public static readonly string ItemSubject = "<!--Item_Subject-->";
			public static readonly string ItemContent = "<!--Item_Content-->";
			public static readonly string ItemWriter = "<!--Item_Writer-->";
			public static readonly string ItemWDate = "<!--Item_WDate-->";
			public static readonly string ItemReadCnt = "<!--Item_ReadCnt-->";
			public static readonly string ItemGoodCnt = "<!--Item_GoodCnt-->";
			public static readonly string ItemMusicPlay = "<!--Item_MusicPlay-->";
			/// <summary>
			/// Colour slots for a row. They line up with FontColor, HoverColor and BackColor in
			/// ListItemValue.
			/// </summary>
			public static readonly string ItemFontColor = "<!--Item_FontColor-->";
			public static readonly string ItemHoverColor = "<!--Item_HoverColor-->";
			public static readonly string ItemBackColor = "<!--Item_BackColor-->";
		}

		/// <summary>
		/// Root-relative URLs. A browser resolves them against the site root, not the application's
		/// virtual directory.
		/// </summary>
		public struct NBPreFixImg
		{
			public static readonly string PagingFirstArrow = "/Images/arrow_first.gif";
			public static readonly string PagingPreviewArrow = "/Images/arrow_prev.gif";
			public static readonly string PagingNextArrow = "/Images/arrow_next.gif";
			public static readonly string PagingLastArrow = "/Images/arrow_last.gif";
		}

		/// <summary>
		/// Paging, search and reply position state for one request. In a default instance the
		/// numbers are 0, the flags false and the strings null.
		/// </summary>
		public struct PageQryStr
		{
			public string sBoardNo;
			public int nGoPage;
			public bool bSearchYN;
			public string sSearchTxt;
			public int nSearchOpt;
			public string sIdxNo;
			public bool bReplyYN;
			public int nRefNo;
			public int nLevelNo1;
			public int nLevelNo2;
			public string sCatName;
			public string sViewMode;
		}

		/// <summary>
		/// RefNo, LevelNo1 and LevelNo2 carry the same kind of position as nRefNo, nLevelNo1 and
		/// nLevelNo2 in PageQryStr.
		/// </summary>
		public struct RefContentInfo
		{
			public bool PrivateYn;
			public bool NoticeYn;
			public string Pwd;
			public int RefNo;
			public int LevelNo1;
			public int LevelNo2;
			public bool VoteYn;
		}

		/// <summary>
		/// MemLvl is a string, so level comparisons are string comparisons unless the caller parses
		/// it.
		/// </summary>
		public struct LoginInfo
		{
			public string MemNo;
			public string MemLvl;
			public string MemEmail;
			public string MemHomePg;
			public string MemName;
			public bool AdminUser;
		}

		public enum FieldQryType
		{
			Char,
			Num,
			Func
		}

		/// <summary>
		/// One row's values for the Item_* placeholders in NBListDesignTag, one field per
		/// placeholder.
		/// </summary>
		public struct ListItemValue
		{
			public string	FontColor;
			public string	HoverColor;
			public string	BackColor;

			public string	ChkBox;
			public string	LstNum;
			public string	MusicChkBox;
			public string	UPFile;
			public string	Subject;
			public string	Content;
			public string	Writer;
			public string	WDate;
			public string	ReadCnt;
			public string	GoodCnt;
			public string	MusicPlay;
		}

		/// <summary>
		/// The name clashes with System.IO.FileInfo, which this file imports. Inside NBLib the
		/// nested struct wins; outside, write NBLib.FileInfo. FileSize is an int, so it caps at
		/// 2,147,483,647 bytes.
		/// </summary>
		public struct FileInfo
		{
			public string FileName;
			public string FileExt;
			public int FileSize;
			public string FullPath;
			public string FileDesc;
		}

		/// <summary>
		/// Codes are three-digit zero-padded strings, so "010" and "10" are different codes. They
		/// also overlap with MngAuthRole, where "001" means a different right, so the two sets must
		/// not be mixed.
		/// </summary>
		public struct UserLvlRole
		{
			public static readonly string ViewList = "001";
			public static readonly string ViewContent = "002";
			public static readonly string WriteModify = "003";
			public static readonly string ViewCmmt = "004";
			public static readonly string CmmtWrite = "005";
			public static readonly string ViewReply = "006";
			public static readonly string ReplyWrite = "007";
			public static readonly string ContentDel = "008";
			public static readonly string AdvHtmlUse = "009";
			public static readonly string NoticeWrite = "010";
			public static readonly string PrivateWrite = "011";
			public static readonly string FileUpload = "012";
			public static readonly string FileDownload = "013";
			public static readonly string GoodUse = "014";
			public static readonly string ListenMusic = "015";
			public static readonly string VoteUse = "016";
			public static readonly string VoteWrite = "017";
			public static readonly string SearchBoard = "018";
			public static readonly string ReadCntUse = "019";
			public static readonly string BoardAdmin = "020";
		}

		/// <summary>
		/// 012 and 013 are not assigned. Keep these codes in step with the entries in
		/// GetMngAuthRole.
		/// </summary>
		public struct MngAuthRole
		{
			public static readonly string GrpInfoMod = "001";
			public static readonly string BoardCreate = "002";
			public static readonly string BoardDel = "003";
			public static readonly string BoardMainCfgMod = "004";
			public static readonly string BoardBasicCfgMod = "005";
			public static readonly string BoardItemUseMod = "006";
			public static readonly string BoardItemViewMod = "007";
			public static readonly string BoardDesignMod = "008";
			public static readonly string CategoryMod = "009";
			public static readonly string MemSearch = "010";
			public static readonly string MemInfoMod = "011";
			public static readonly string MaillingSend = "014";
			public static readonly string MaillingMod = "015";
			public static readonly string DBBackUp = "016";
			public static readonly string AttachArrang = "017";
			public static readonly string AllBoardSearch = "018";
			public static readonly string PointCfgMod = "019";
		}

		/// <summary>
		/// Six digits long, so it cannot equal any of the three-digit role codes above. Static and
		/// shared by every request in the application domain.
		/// </summary>
		public static string SuperAdmin = "000000";
		/// <summary>
		/// Held in upper case, so matching a request path needs a case-insensitive comparison or an
		/// upper-cased path.
		/// </summary>
		public static string PrivateAllowURL = "PRIVATEWIN.ASPX";
	}
}
