-- PelmeLor 2.7.000 database install script.
-- Run by NBAdminUtil.InstallQryExec: the text is split on the marker lines below and
-- every piece runs as one batch. Per-board tables and procedures (names ending in
-- _<board no>) are not here: BoardCreate builds them from CfgXml/TableCreate.xml.

-- Members; guest_no 000000 is the super admin (NBLib.SuperAdmin).
CREATE TABLE NB_MemberData (
	guest_no varchar(6) NOT NULL,
	level_code varchar(2) NULL,
	mem_id varchar(50) NULL,
	mem_pwd varchar(50) NULL,
	mem_name nvarchar(50) NULL,
	mem_email varchar(100) NULL DEFAULT '',
	nick_name nvarchar(50) NULL DEFAULT '',
	messenger_type varchar(10) NULL DEFAULT '',
	messenger_id varchar(100) NULL DEFAULT '',
	homepage varchar(200) NULL DEFAULT '',
	citizennum varchar(20) NULL DEFAULT '',
	birthday varchar(20) NULL DEFAULT '',
	lunar_use varchar(1) NULL DEFAULT '',
	sex varchar(1) NULL DEFAULT '',
	mobilephone varchar(20) NULL DEFAULT '',
	homephone varchar(20) NULL DEFAULT '',
	workphone varchar(20) NULL DEFAULT '',
	homezip varchar(10) NULL DEFAULT '',
	homeaddr nvarchar(200) NULL DEFAULT '',
	workzip varchar(10) NULL DEFAULT '',
	workaddr nvarchar(200) NULL DEFAULT '',
	passfind_q nvarchar(200) NULL DEFAULT '',
	passfind_a nvarchar(100) NULL DEFAULT '',
	point_num int NULL DEFAULT 0,
	user_enable varchar(1) NULL DEFAULT '1',
	mailling_chk varchar(1) NULL DEFAULT '0',
	mempic_name nvarchar(200) NULL DEFAULT '',
	memsign_name nvarchar(200) NULL DEFAULT '',
	mem_name_open varchar(1) NULL DEFAULT '0',
	mem_email_open varchar(1) NULL DEFAULT '0',
	nick_name_open varchar(1) NULL DEFAULT '0',
	messenger_id_open varchar(1) NULL DEFAULT '0',
	homepage_open varchar(1) NULL DEFAULT '0',
	birthday_open varchar(1) NULL DEFAULT '0',
	sex_open varchar(1) NULL DEFAULT '0',
	mobilephone_open varchar(1) NULL DEFAULT '0',
	homephone_open varchar(1) NULL DEFAULT '0',
	workphone_open varchar(1) NULL DEFAULT '0',
	homeaddr_open varchar(1) NULL DEFAULT '0',
	workaddr_open varchar(1) NULL DEFAULT '0',
	join_time datetime NULL DEFAULT (getdate()),
	lastvisit_time datetime NULL,
	CONSTRAINT PK_NB_MemberData PRIMARY KEY (guest_no)
)
-- end --

-- Extra member items shown on the join form (AddItemCfg).
CREATE TABLE NB_AddMemberDataCfg (
	add_item_code varchar(10) NOT NULL,
	add_item_name nvarchar(100) NULL,
	add_item_use varchar(1) NULL DEFAULT '1',
	add_item_type varchar(2) NULL DEFAULT '01',
	add_item_len int NULL DEFAULT 0,
	add_item_list nvarchar(4000) NULL DEFAULT '',
	priority int NULL DEFAULT 0,
	CONSTRAINT PK_NB_AddMemberDataCfg PRIMARY KEY (add_item_code)
)
-- end --

-- Values of the extra member items.
CREATE TABLE NB_AddMemberData (
	guest_no varchar(6) NOT NULL,
	add_item_code varchar(50) NOT NULL,
	add_item_value nvarchar(4000) NULL,
	open_info varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_AddMemberData PRIMARY KEY (guest_no, add_item_code)
)
-- end --

-- Join form settings and the global member settings; one row, join_idx 1.
CREATE TABLE NB_JoinItemCfg (
	join_idx int NOT NULL,
	nickname_use varchar(1) NULL DEFAULT '2',
	citizennum_use varchar(1) NULL DEFAULT '0',
	birthday_use varchar(1) NULL DEFAULT '0',
	sex_use varchar(1) NULL DEFAULT '0',
	messenger_use varchar(1) NULL DEFAULT '0',
	homepage_use varchar(1) NULL DEFAULT '2',
	homezip_use varchar(1) NULL DEFAULT '0',
	homeaddr_use varchar(1) NULL DEFAULT '0',
	homephone_use varchar(1) NULL DEFAULT '0',
	workzip_use varchar(1) NULL DEFAULT '0',
	workaddr_use varchar(1) NULL DEFAULT '0',
	workphone_use varchar(1) NULL DEFAULT '0',
	mobilephone_use varchar(1) NULL DEFAULT '0',
	mailling_use varchar(1) NULL DEFAULT '0',
	mempic_use varchar(1) NULL DEFAULT '0',
	memdesc_use varchar(1) NULL DEFAULT '0',
	openinfo_use varchar(1) NULL DEFAULT '0',
	passfind_use varchar(1) NULL DEFAULT '0',
	passfind_desc nvarchar(2000) NULL DEFAULT '',
	join_baseuse varchar(1) NULL DEFAULT '1',
	join_baselvl varchar(2) NULL DEFAULT '09',
	joinid_limit nvarchar(1000) NULL DEFAULT '',
	afterjoin_url varchar(500) NULL DEFAULT '',
	cancel_script nvarchar(1000) NULL DEFAULT '',
	sess_timeout int NULL DEFAULT 0,
	join_point int NULL DEFAULT 0,
	login_point int NULL DEFAULT 0,
	CONSTRAINT PK_NB_JoinItemCfg PRIMARY KEY (join_idx)
)
-- end --

-- Join page design; one row, jd_idx 1.
CREATE TABLE NB_JoinDesignCfg (
	jd_idx int NOT NULL,
	joinskin_path varchar(100) NULL DEFAULT 'Default',
	jointitle_view varchar(1) NULL DEFAULT '0',
	jointitle_cont nvarchar(1000) NULL DEFAULT '',
	joinbg_color varchar(20) NULL DEFAULT '',
	joinbg_img varchar(200) NULL DEFAULT '',
	joinheader_type varchar(1) NULL DEFAULT '0',
	joinheader_cont ntext NULL,
	joincopyright_type varchar(1) NULL DEFAULT '0',
	joincopyright_cont ntext NULL,
	jointail_type varchar(1) NULL DEFAULT '0',
	jointail_cont ntext NULL,
	joinsbar_style varchar(1000) NULL DEFAULT '',
	CONSTRAINT PK_NB_JoinDesignCfg PRIMARY KEY (jd_idx)
)
-- end --

-- Join page design preview (JoinDesignSet rebuilds it with SELECT INTO).
CREATE TABLE NB_JoinDesignCfg_PV (
	jd_idx int NOT NULL,
	joinskin_path varchar(100) NULL DEFAULT 'Default',
	jointitle_view varchar(1) NULL DEFAULT '0',
	jointitle_cont nvarchar(1000) NULL DEFAULT '',
	joinbg_color varchar(20) NULL DEFAULT '',
	joinbg_img varchar(200) NULL DEFAULT '',
	joinheader_type varchar(1) NULL DEFAULT '0',
	joinheader_cont ntext NULL,
	joincopyright_type varchar(1) NULL DEFAULT '0',
	joincopyright_cont ntext NULL,
	jointail_type varchar(1) NULL DEFAULT '0',
	jointail_cont ntext NULL,
	joinsbar_style varchar(1000) NULL DEFAULT ''
)
-- end --

-- Login page design; one row, ld_idx 1.
CREATE TABLE NB_LoginDesignCfg (
	ld_idx int NOT NULL,
	loginskin_path varchar(100) NULL DEFAULT 'Default',
	logintitle_view varchar(1) NULL DEFAULT '0',
	logintitle_cont nvarchar(1000) NULL DEFAULT '',
	loginbg_color varchar(20) NULL DEFAULT '',
	loginbg_img varchar(200) NULL DEFAULT '',
	loginheader_type varchar(1) NULL DEFAULT '0',
	loginheader_cont ntext NULL,
	logincopyright_type varchar(1) NULL DEFAULT '0',
	logincopyright_cont ntext NULL,
	logintail_type varchar(1) NULL DEFAULT '0',
	logintail_cont ntext NULL,
	loginsbar_style varchar(1000) NULL DEFAULT '',
	CONSTRAINT PK_NB_LoginDesignCfg PRIMARY KEY (ld_idx)
)
-- end --

-- Login page design preview (LoginDesignSet rebuilds it with SELECT INTO).
CREATE TABLE NB_LoginDesignCfg_PV (
	ld_idx int NOT NULL,
	loginskin_path varchar(100) NULL DEFAULT 'Default',
	logintitle_view varchar(1) NULL DEFAULT '0',
	logintitle_cont nvarchar(1000) NULL DEFAULT '',
	loginbg_color varchar(20) NULL DEFAULT '',
	loginbg_img varchar(200) NULL DEFAULT '',
	loginheader_type varchar(1) NULL DEFAULT '0',
	loginheader_cont ntext NULL,
	logincopyright_type varchar(1) NULL DEFAULT '0',
	logincopyright_cont ntext NULL,
	logintail_type varchar(1) NULL DEFAULT '0',
	logintail_cont ntext NULL,
	loginsbar_style varchar(1000) NULL DEFAULT ''
)
-- end --

-- Member memos (notes).
CREATE TABLE NB_MemoData (
	send_guest_no varchar(6) NULL,
	send_date datetime NULL DEFAULT (getdate()),
	rcv_guest_no varchar(6) NULL,
	memo_subject nvarchar(200) NULL,
	memo_cont nvarchar(4000) NULL,
	rcv_chk varchar(1) NULL DEFAULT '0'
)
-- end --

-- Mailing templates.
CREATE TABLE NB_MaillingData (
	mail_code varchar(10) NOT NULL,
	mail_name nvarchar(100) NULL,
	mail_subject nvarchar(200) NULL,
	mail_sender varchar(200) NULL,
	mail_bcc varchar(1000) NULL,
	mail_body ntext NULL,
	mail_body_type varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_MaillingData PRIMARY KEY (mail_code)
)
-- end --

-- Daily login count; log_date is 'yyyy.MM.dd'.
CREATE TABLE NB_Log (
	log_date varchar(10) NOT NULL,
	mem_login int NULL DEFAULT 0,
	CONSTRAINT PK_NB_Log PRIMARY KEY (log_date)
)
-- end --

-- Field mapping for importing members from another table.
CREATE TABLE NB_JoinMatchTable (
	src_field varchar(50) NOT NULL,
	tar_field varchar(100) NULL,
	tar_table varchar(100) NULL,
	src_sep varchar(10) NULL,
	tar_sep varchar(10) NULL,
	add_item varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_JoinMatchTable PRIMARY KEY (src_field)
)
-- end --

-- Board groups; a board number is the group code plus three digits.
CREATE TABLE NB_GroupInfo (
	group_code varchar(3) NOT NULL,
	group_name nvarchar(100) NULL,
	level_inherit varchar(1) NULL DEFAULT '0',
	join_level varchar(2) NULL DEFAULT '09',
	point_inherit varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_GroupInfo PRIMARY KEY (group_code)
)
-- end --

-- Boards.
CREATE TABLE NB_BoardSet (
	board_no varchar(6) NOT NULL,
	board_name nvarchar(100) NULL,
	groupboardcfg_use varchar(1) NULL DEFAULT '0',
	groupdesigncfg_use varchar(1) NULL DEFAULT '0',
	grouplevelcfg_use varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_BoardSet PRIMARY KEY (board_no)
)
-- end --

-- Board settings (nbsp_get_board_cfg); NB_GroupBoardCfg has the same columns per group.
CREATE TABLE NB_BoardCfg (
	board_no varchar(6) NOT NULL,
	listrow_cnt int NULL DEFAULT 10,
	pagingnum_cnt int NULL DEFAULT 10,
	hitfire_cnt int NULL DEFAULT 0,
	goodfire_cnt int NULL DEFAULT 0,
	newicon_term int NULL DEFAULT 1,
	updateicon_term int NULL DEFAULT 24,
	subjectlen_cnt int NULL DEFAULT 0,
	errlog_limitcnt int NULL DEFAULT 0,
	fileup_size int NULL DEFAULT 0,
	file_up_cnt int NULL DEFAULT 2,
	list_imgview_width int NULL DEFAULT 80,
	list_imgview_height int NULL DEFAULT 60,
	img_thumb_width int NULL DEFAULT 500,
	img_thumb_height int NULL DEFAULT 0,
	revote_limit int NULL DEFAULT 0,
	write_viewtype varchar(3) NULL DEFAULT '49',
	writer_with_id varchar(3) NULL DEFAULT '0',
	listrownum_use varchar(3) NULL DEFAULT '1',
	wdate_use varchar(3) NULL DEFAULT '49',
	hit_use varchar(3) NULL DEFAULT '49',
	good_use varchar(3) NULL DEFAULT '49',
	email_use varchar(3) NULL DEFAULT '50',
	homepage_use varchar(3) NULL DEFAULT '50',
	ip_use varchar(3) NULL DEFAULT '32',
	reply_use varchar(1) NULL DEFAULT '1',
	replyview_use varchar(1) NULL DEFAULT '1',
	cmmt_use varchar(1) NULL DEFAULT '1',
	cmmt_sort varchar(1) NULL DEFAULT '0',
	notice_use varchar(1) NULL DEFAULT '1',
	private_use varchar(1) NULL DEFAULT '1',
	fileupdown_use varchar(1) NULL DEFAULT '1',
	fileup_ext_use varchar(1) NULL DEFAULT '0',
	listview_use varchar(1) NULL DEFAULT '1',
	memboard_use varchar(1) NULL DEFAULT '1',
	adminbtn_use varchar(1) NULL DEFAULT '1',
	html_use varchar(1) NULL DEFAULT '1',
	autolink_use varchar(1) NULL DEFAULT '1',
	replymail_use varchar(1) NULL DEFAULT '0',
	cmmtmail_use varchar(1) NULL DEFAULT '0',
	write_alert varchar(1) NULL DEFAULT '0',
	cmmt_alert varchar(1) NULL DEFAULT '0',
	agree_use varchar(1) NULL DEFAULT '0',
	hitfire_use varchar(1) NULL DEFAULT '0',
	goodfire_use varchar(1) NULL DEFAULT '0',
	previewcont_use varchar(1) NULL DEFAULT '0',
	category_use varchar(1) NULL DEFAULT '0',
	memo_use varchar(1) NULL DEFAULT '0',
	badword_use varchar(1) NULL DEFAULT '0',
	cut_ip_use varchar(1) NULL DEFAULT '0',
	sitelink_use varchar(1) NULL DEFAULT '0',
	sumview_use varchar(1) NULL DEFAULT '0',
	homebtn_use varchar(1) NULL DEFAULT '0',
	list_imgview varchar(1) NULL DEFAULT '0',
	musicboard_use varchar(1) NULL DEFAULT '0',
	voteboard_use varchar(1) NULL DEFAULT '0',
	rssbtn_use varchar(1) NULL DEFAULT '0',
	async_update_use varchar(1) NULL DEFAULT '0',
	vote_disp_type varchar(1) NULL DEFAULT '0',
	view_userlevel varchar(2) NULL DEFAULT '',
	homebtn_url varchar(500) NULL DEFAULT '',
	fileup_ext nvarchar(1000) NULL DEFAULT '',
	badword_word nvarchar(2000) NULL DEFAULT '',
	use_htmltag nvarchar(1000) NULL DEFAULT '',
	cut_ip varchar(2000) NULL DEFAULT '',
	writer_limit nvarchar(1000) NULL DEFAULT '',
	rss_encoding varchar(20) NULL DEFAULT 'utf-8',
	musicplayer_skin varchar(100) NULL DEFAULT '',
	vote_start varchar(20) NULL DEFAULT '',
	vote_end varchar(20) NULL DEFAULT '',
	afterlogin_url varchar(500) NULL DEFAULT '',
	afterwrite_url varchar(500) NULL DEFAULT '',
	afteredit_url varchar(500) NULL DEFAULT '',
	default_cont ntext NULL,
	CONSTRAINT PK_NB_BoardCfg PRIMARY KEY (board_no)
)
-- end --

-- Group board settings, used by boards whose NB_BoardSet.groupboardcfg_use is 1.
CREATE TABLE NB_GroupBoardCfg (
	group_code varchar(3) NOT NULL,
	listrow_cnt int NULL DEFAULT 10,
	pagingnum_cnt int NULL DEFAULT 10,
	hitfire_cnt int NULL DEFAULT 0,
	goodfire_cnt int NULL DEFAULT 0,
	newicon_term int NULL DEFAULT 1,
	updateicon_term int NULL DEFAULT 24,
	subjectlen_cnt int NULL DEFAULT 0,
	errlog_limitcnt int NULL DEFAULT 0,
	fileup_size int NULL DEFAULT 0,
	file_up_cnt int NULL DEFAULT 2,
	list_imgview_width int NULL DEFAULT 80,
	list_imgview_height int NULL DEFAULT 60,
	img_thumb_width int NULL DEFAULT 500,
	img_thumb_height int NULL DEFAULT 0,
	revote_limit int NULL DEFAULT 0,
	write_viewtype varchar(3) NULL DEFAULT '49',
	writer_with_id varchar(3) NULL DEFAULT '0',
	listrownum_use varchar(3) NULL DEFAULT '1',
	wdate_use varchar(3) NULL DEFAULT '49',
	hit_use varchar(3) NULL DEFAULT '49',
	good_use varchar(3) NULL DEFAULT '49',
	email_use varchar(3) NULL DEFAULT '50',
	homepage_use varchar(3) NULL DEFAULT '50',
	ip_use varchar(3) NULL DEFAULT '32',
	reply_use varchar(1) NULL DEFAULT '1',
	replyview_use varchar(1) NULL DEFAULT '1',
	cmmt_use varchar(1) NULL DEFAULT '1',
	cmmt_sort varchar(1) NULL DEFAULT '0',
	notice_use varchar(1) NULL DEFAULT '1',
	private_use varchar(1) NULL DEFAULT '1',
	fileupdown_use varchar(1) NULL DEFAULT '1',
	fileup_ext_use varchar(1) NULL DEFAULT '0',
	listview_use varchar(1) NULL DEFAULT '1',
	memboard_use varchar(1) NULL DEFAULT '1',
	adminbtn_use varchar(1) NULL DEFAULT '1',
	html_use varchar(1) NULL DEFAULT '1',
	autolink_use varchar(1) NULL DEFAULT '1',
	replymail_use varchar(1) NULL DEFAULT '0',
	cmmtmail_use varchar(1) NULL DEFAULT '0',
	write_alert varchar(1) NULL DEFAULT '0',
	cmmt_alert varchar(1) NULL DEFAULT '0',
	agree_use varchar(1) NULL DEFAULT '0',
	hitfire_use varchar(1) NULL DEFAULT '0',
	goodfire_use varchar(1) NULL DEFAULT '0',
	previewcont_use varchar(1) NULL DEFAULT '0',
	category_use varchar(1) NULL DEFAULT '0',
	memo_use varchar(1) NULL DEFAULT '0',
	badword_use varchar(1) NULL DEFAULT '0',
	cut_ip_use varchar(1) NULL DEFAULT '0',
	sitelink_use varchar(1) NULL DEFAULT '0',
	sumview_use varchar(1) NULL DEFAULT '0',
	homebtn_use varchar(1) NULL DEFAULT '0',
	list_imgview varchar(1) NULL DEFAULT '0',
	musicboard_use varchar(1) NULL DEFAULT '0',
	voteboard_use varchar(1) NULL DEFAULT '0',
	rssbtn_use varchar(1) NULL DEFAULT '0',
	async_update_use varchar(1) NULL DEFAULT '0',
	vote_disp_type varchar(1) NULL DEFAULT '0',
	view_userlevel varchar(2) NULL DEFAULT '',
	homebtn_url varchar(500) NULL DEFAULT '',
	fileup_ext nvarchar(1000) NULL DEFAULT '',
	badword_word nvarchar(2000) NULL DEFAULT '',
	use_htmltag nvarchar(1000) NULL DEFAULT '',
	cut_ip varchar(2000) NULL DEFAULT '',
	writer_limit nvarchar(1000) NULL DEFAULT '',
	rss_encoding varchar(20) NULL DEFAULT 'utf-8',
	musicplayer_skin varchar(100) NULL DEFAULT '',
	vote_start varchar(20) NULL DEFAULT '',
	vote_end varchar(20) NULL DEFAULT '',
	afterlogin_url varchar(500) NULL DEFAULT '',
	afterwrite_url varchar(500) NULL DEFAULT '',
	afteredit_url varchar(500) NULL DEFAULT '',
	default_cont ntext NULL,
	CONSTRAINT PK_NB_GroupBoardCfg PRIMARY KEY (group_code)
)
-- end --

-- Board design (nbsp_get_design_cfg); skin_path is a folder of /PelmeLor/SkinTemplates/BoardSkin/.
CREATE TABLE NB_DesignCfg (
	board_no varchar(6) NOT NULL,
	skin_path varchar(100) NULL DEFAULT 'Default',
	browser_title nvarchar(200) NULL DEFAULT '',
	boardtitle_view varchar(1) NULL DEFAULT '1',
	boardtitle_cont nvarchar(1000) NULL DEFAULT '[BRD_NAME]',
	pagebg_color varchar(20) NULL DEFAULT '#FFFFFF',
	pagebg_img varchar(200) NULL DEFAULT '',
	boardbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	boardbg_img varchar(200) NULL DEFAULT '',
	board_width varchar(10) NULL DEFAULT '100',
	board_align varchar(1) NULL DEFAULT '2',
	noticebg_color varchar(20) NULL DEFAULT '#F7F7F7',
	noticefont_color varchar(20) NULL DEFAULT '#333333',
	noticeover_color varchar(20) NULL DEFAULT '#FF6600',
	evenbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	evenfont_color varchar(20) NULL DEFAULT '#333333',
	evenover_color varchar(20) NULL DEFAULT '#FF6600',
	oddbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	oddfont_color varchar(20) NULL DEFAULT '#333333',
	oddover_color varchar(20) NULL DEFAULT '#FF6600',
	hitfire_color varchar(20) NULL DEFAULT '#FF0000',
	goodfire_color varchar(20) NULL DEFAULT '#0000FF',
	header_type varchar(1) NULL DEFAULT '0',
	header_cont ntext NULL,
	copyright_type varchar(1) NULL DEFAULT '0',
	copyright_cont ntext NULL,
	tail_type varchar(1) NULL DEFAULT '0',
	tail_cont ntext NULL,
	sbar_style varchar(1000) NULL DEFAULT '',
	CONSTRAINT PK_NB_DesignCfg PRIMARY KEY (board_no)
)
-- end --

-- Group board design, used by boards whose NB_BoardSet.groupdesigncfg_use is 1.
CREATE TABLE NB_GroupDesignCfg (
	group_code varchar(3) NOT NULL,
	skin_path varchar(100) NULL DEFAULT 'Default',
	browser_title nvarchar(200) NULL DEFAULT '',
	boardtitle_view varchar(1) NULL DEFAULT '1',
	boardtitle_cont nvarchar(1000) NULL DEFAULT '[BRD_NAME]',
	pagebg_color varchar(20) NULL DEFAULT '#FFFFFF',
	pagebg_img varchar(200) NULL DEFAULT '',
	boardbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	boardbg_img varchar(200) NULL DEFAULT '',
	board_width varchar(10) NULL DEFAULT '100',
	board_align varchar(1) NULL DEFAULT '2',
	noticebg_color varchar(20) NULL DEFAULT '#F7F7F7',
	noticefont_color varchar(20) NULL DEFAULT '#333333',
	noticeover_color varchar(20) NULL DEFAULT '#FF6600',
	evenbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	evenfont_color varchar(20) NULL DEFAULT '#333333',
	evenover_color varchar(20) NULL DEFAULT '#FF6600',
	oddbg_color varchar(20) NULL DEFAULT '#FFFFFF',
	oddfont_color varchar(20) NULL DEFAULT '#333333',
	oddover_color varchar(20) NULL DEFAULT '#FF6600',
	hitfire_color varchar(20) NULL DEFAULT '#FF0000',
	goodfire_color varchar(20) NULL DEFAULT '#0000FF',
	header_type varchar(1) NULL DEFAULT '0',
	header_cont ntext NULL,
	copyright_type varchar(1) NULL DEFAULT '0',
	copyright_cont ntext NULL,
	tail_type varchar(1) NULL DEFAULT '0',
	tail_cont ntext NULL,
	sbar_style varchar(1000) NULL DEFAULT '',
	CONSTRAINT PK_NB_GroupDesignCfg PRIMARY KEY (group_code)
)
-- end --

-- Board categories.
CREATE TABLE NB_CategoryData (
	board_no varchar(6) NOT NULL,
	cat_code varchar(5) NOT NULL,
	cat_name nvarchar(100) NULL,
	CONSTRAINT PK_NB_CategoryData PRIMARY KEY (board_no, cat_code)
)
-- end --

-- Global points; one row, idx_no 1.
CREATE TABLE NB_PointCfg (
	idx_no int NOT NULL,
	write_point int NULL DEFAULT 0,
	cmmt_write_point int NULL DEFAULT 0,
	reply_write_point int NULL DEFAULT 0,
	CONSTRAINT PK_NB_PointCfg PRIMARY KEY (idx_no)
)
-- end --

-- Group points, used when NB_GroupInfo.point_inherit is 1.
CREATE TABLE NB_GroupPointCfg (
	group_code varchar(3) NOT NULL,
	write_point int NULL DEFAULT 0,
	cmmt_write_point int NULL DEFAULT 0,
	reply_write_point int NULL DEFAULT 0,
	CONSTRAINT PK_NB_GroupPointCfg PRIMARY KEY (group_code)
)
-- end --

-- Group administrators.
CREATE TABLE NB_GroupAdminInfo (
	group_code varchar(3) NOT NULL,
	guest_no varchar(6) NOT NULL,
	group_admin varchar(1) NULL DEFAULT '0',
	allow_authgroup_code int NULL,
	deny_authgroup_code int NULL,
	CONSTRAINT PK_NB_GroupAdminInfo PRIMARY KEY (group_code, guest_no)
)
-- end --

-- Administrator permission groups.
CREATE TABLE NB_AuthGroupInfo (
	group_code varchar(3) NOT NULL,
	authgroup_code int NOT NULL,
	authgroup_name nvarchar(100) NULL,
	CONSTRAINT PK_NB_AuthGroupInfo PRIMARY KEY (group_code, authgroup_code)
)
-- end --

-- Permissions (NBLib.MngAuthRole) of a permission group.
CREATE TABLE NB_AuthGroupInfo_Detail (
	group_code varchar(3) NOT NULL,
	authgroup_code int NOT NULL,
	auth_code varchar(3) NOT NULL,
	CONSTRAINT PK_NB_AuthGroupInfo_Detail PRIMARY KEY (group_code, authgroup_code, auth_code)
)
-- end --

-- Permissions a group may hand out.
CREATE TABLE NB_GroupAllowAuth (
	group_code varchar(3) NOT NULL,
	auth_code varchar(3) NOT NULL,
	CONSTRAINT PK_NB_GroupAllowAuth PRIMARY KEY (group_code, auth_code)
)
-- end --

-- Template user levels; level '10' (not_member 1) is the non-member level.
CREATE TABLE NB_UserAllowLevel (
	level_code varchar(2) NOT NULL,
	level_name nvarchar(50) NULL,
	priority int NULL DEFAULT 0,
	not_member varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_UserAllowLevel PRIMARY KEY (level_code)
)
-- end --

-- Roles (NBLib.UserLvlRole) of a template level.
CREATE TABLE NB_UserAllowLevel_Detail (
	level_code varchar(2) NOT NULL,
	role_code varchar(3) NOT NULL,
	CONSTRAINT PK_NB_UserAllowLevel_Detail PRIMARY KEY (level_code, role_code)
)
-- end --

-- User levels of a group.
CREATE TABLE NB_GroupUserLevel (
	group_code varchar(3) NOT NULL,
	level_code varchar(2) NOT NULL,
	level_name nvarchar(50) NULL,
	priority int NULL DEFAULT 0,
	not_member varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_GroupUserLevel PRIMARY KEY (group_code, level_code)
)
-- end --

-- Roles of a group level.
CREATE TABLE NB_GroupUserLevel_Detail (
	group_code varchar(3) NOT NULL,
	level_code varchar(2) NOT NULL,
	role_code varchar(3) NOT NULL,
	CONSTRAINT PK_NB_GroupUserLevel_Detail PRIMARY KEY (group_code, level_code, role_code)
)
-- end --

-- User levels of a board (BoardCreate fills them from CfgXml/BoardDefaultData.xml).
CREATE TABLE NB_BoardUserLevel (
	board_no varchar(6) NOT NULL,
	level_code varchar(2) NOT NULL,
	level_name nvarchar(50) NULL,
	priority int NULL DEFAULT 0,
	not_member varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_BoardUserLevel PRIMARY KEY (board_no, level_code)
)
-- end --

-- Roles of a board level; read by BoardQryLib.GetLevelCfg.
CREATE TABLE NB_BoardUserLevel_Detail (
	board_no varchar(6) NOT NULL,
	level_code varchar(2) NOT NULL,
	role_code varchar(3) NOT NULL,
	CONSTRAINT PK_NB_BoardUserLevel_Detail PRIMARY KEY (board_no, level_code, role_code)
)
-- end --

-- A member's level in each group (NBUtil.SetUserLevel).
CREATE TABLE NB_UserLevelInGroup (
	group_code varchar(3) NOT NULL,
	guest_no varchar(6) NOT NULL,
	level_code varchar(2) NULL,
	CONSTRAINT PK_NB_UserLevelInGroup PRIMARY KEY (group_code, guest_no)
)
-- end --

-- Level table of db 1.5.000; only SysUpgrade.DoLevelUpdate reads it (columns 2-16 by position) and then drops it.
CREATE TABLE NB_LevelCfg (
	board_no varchar(6) NOT NULL,
	level_code varchar(2) NOT NULL,
	list_use varchar(1) NULL DEFAULT '0',
	view_use varchar(1) NULL DEFAULT '0',
	write_use varchar(1) NULL DEFAULT '0',
	cmmt_write_use varchar(1) NULL DEFAULT '0',
	reply_write_use varchar(1) NULL DEFAULT '0',
	delete_use varchar(1) NULL DEFAULT '0',
	advhtml_use varchar(1) NULL DEFAULT '0',
	notice_write_use varchar(1) NULL DEFAULT '0',
	private_write_use varchar(1) NULL DEFAULT '0',
	fileup_use varchar(1) NULL DEFAULT '0',
	filedown_use varchar(1) NULL DEFAULT '0',
	good_use varchar(1) NULL DEFAULT '0',
	music_use varchar(1) NULL DEFAULT '0',
	vote_use varchar(1) NULL DEFAULT '0',
	vote_write_use varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_LevelCfg PRIMARY KEY (board_no, level_code)
)
-- end --

-- Group level table of db 1.5.000; only SysUpgrade.DoLevelUpdate reads it and then drops it.
CREATE TABLE NB_GroupLevelCfg (
	group_code varchar(3) NOT NULL,
	level_code varchar(2) NOT NULL,
	list_use varchar(1) NULL DEFAULT '0',
	view_use varchar(1) NULL DEFAULT '0',
	write_use varchar(1) NULL DEFAULT '0',
	cmmt_write_use varchar(1) NULL DEFAULT '0',
	reply_write_use varchar(1) NULL DEFAULT '0',
	delete_use varchar(1) NULL DEFAULT '0',
	advhtml_use varchar(1) NULL DEFAULT '0',
	notice_write_use varchar(1) NULL DEFAULT '0',
	private_write_use varchar(1) NULL DEFAULT '0',
	fileup_use varchar(1) NULL DEFAULT '0',
	filedown_use varchar(1) NULL DEFAULT '0',
	good_use varchar(1) NULL DEFAULT '0',
	music_use varchar(1) NULL DEFAULT '0',
	vote_use varchar(1) NULL DEFAULT '0',
	vote_write_use varchar(1) NULL DEFAULT '0',
	CONSTRAINT PK_NB_GroupLevelCfg PRIMARY KEY (group_code, level_code)
)
-- end --

-- Single-row settings read with a fixed key; the other columns take their defaults.
INSERT INTO NB_PointCfg (idx_no) VALUES (1)
INSERT INTO NB_JoinItemCfg (join_idx) VALUES (1)
INSERT INTO NB_JoinDesignCfg (jd_idx, joinskin_path) VALUES (1, 'Default')
INSERT INTO NB_JoinDesignCfg_PV (jd_idx, joinskin_path) VALUES (1, 'Default')
INSERT INTO NB_LoginDesignCfg (ld_idx, loginskin_path) VALUES (1, 'Default')
INSERT INTO NB_LoginDesignCfg_PV (ld_idx, loginskin_path) VALUES (1, 'Default')
-- end --

-- User levels '01'..'10': '01' has every role, '02'..'09' are members, '10' is the non-member level.
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('01', 'Level 1', 1, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('02', 'Level 2', 2, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('03', 'Level 3', 3, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('04', 'Level 4', 4, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('05', 'Level 5', 5, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('06', 'Level 6', 6, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('07', 'Level 7', 7, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('08', 'Level 8', 8, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('09', 'Level 9', 9, '0')
INSERT INTO NB_UserAllowLevel (level_code, level_name, priority, not_member) VALUES ('10', 'Level 10', 10, '1')
-- end --

-- Roles (NBLib.UserLvlRole) of each level.
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '009')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '010')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('01', '020')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('02', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('03', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('04', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('05', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('06', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('07', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('08', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '011')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '012')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '014')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '015')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '016')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '017')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('09', '019')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '001')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '002')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '003')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '004')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '005')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '006')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '007')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '008')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '013')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '018')
INSERT INTO NB_UserAllowLevel_Detail (level_code, role_code) VALUES ('10', '019')
-- end --

-- The super admin (guest_no 000000); the admin login compares mem_pwd as plain text.
INSERT INTO NB_MemberData (guest_no, level_code, mem_id, mem_pwd, mem_name, mem_email, user_enable, join_time)
VALUES ('000000', '01', 'admin', 'admin1234', 'Administrator', '', '1', getdate())
-- end --

-- NBUtil.GetData_BoardCfg: the board's name and whether it follows its group's settings.
CREATE PROCEDURE nbsp_get_boardset_data
	@board_no varchar(6)
AS
SELECT board_no, board_name,
	ISNULL(groupboardcfg_use, '0') AS groupboardcfg_use,
	ISNULL(groupdesigncfg_use, '0') AS groupdesigncfg_use,
	ISNULL(grouplevelcfg_use, '0') AS grouplevelcfg_use
FROM NB_BoardSet
WHERE board_no = @board_no
-- end --

-- NBUtil.GetData_BoardCfg: member settings shared by every board (NB_JoinItemCfg row 1).
CREATE PROCEDURE nbsp_get_global_cfg
AS
SELECT sess_timeout, mempic_use, passfind_use, join_point, login_point,
	ISNULL(join_baseuse, '0') AS join_baseuse
FROM NB_JoinItemCfg
WHERE join_idx = 1
-- end --

-- NBUtil.GetData_BoardCfg: points for writing, commenting and replying; the group's
-- points when the group has point_inherit 1, else the global NB_PointCfg row 1.
CREATE PROCEDURE nbsp_get_point_data
	@board_no varchar(6)
AS
DECLARE @group_code varchar(3)
SET @group_code = SUBSTRING(@board_no, 1, 3)
IF EXISTS (SELECT * FROM NB_GroupInfo g, NB_GroupPointCfg p
		WHERE g.group_code = @group_code AND p.group_code = g.group_code AND g.point_inherit = '1')
	SELECT write_point, cmmt_write_point, reply_write_point
	FROM NB_GroupPointCfg
	WHERE group_code = @group_code
ELSE
	SELECT write_point, cmmt_write_point, reply_write_point
	FROM NB_PointCfg
	WHERE idx_no = 1
-- end --

-- NBUtil.GetData_BoardCfg: board settings; @group_use 1 reads the group's NB_GroupBoardCfg
-- row (when it exists) instead of the board's NB_BoardCfg row.
CREATE PROCEDURE nbsp_get_board_cfg
	@group_use varchar(1) = '0',
	@board_no varchar(6)
AS
IF @group_use = '1' AND EXISTS (SELECT * FROM NB_GroupBoardCfg WHERE group_code = SUBSTRING(@board_no, 1, 3))
	SELECT * FROM NB_GroupBoardCfg WHERE group_code = SUBSTRING(@board_no, 1, 3)
ELSE
	SELECT * FROM NB_BoardCfg WHERE board_no = @board_no
-- end --

-- NBUtil.GetData_BoardCfg: board design; @group_use 1 reads the group's NB_GroupDesignCfg
-- row (when it exists). @preview is accepted for the caller: only the login and join designs
-- have _PV preview tables, so the board design is the same in preview.
CREATE PROCEDURE nbsp_get_design_cfg
	@group_use varchar(1) = '0',
	@board_no varchar(6),
	@preview varchar(1) = '0'
AS
IF @group_use = '1' AND EXISTS (SELECT * FROM NB_GroupDesignCfg WHERE group_code = SUBSTRING(@board_no, 1, 3))
	SELECT * FROM NB_GroupDesignCfg WHERE group_code = SUBSTRING(@board_no, 1, 3)
ELSE
	SELECT * FROM NB_DesignCfg WHERE board_no = @board_no
-- end --

-- NBUtil.do_login: the member with this ID and password (no row when they do not match).
CREATE PROCEDURE nbsp_do_login_data
	@mem_id varchar(50),
	@mem_pwd varchar(50)
AS
SELECT guest_no, mem_id, mem_name, nick_name, mem_email, homepage, level_code, point_num,
	ISNULL(user_enable, '0') AS user_enable
FROM NB_MemberData
WHERE mem_id = @mem_id AND mem_pwd = @mem_pwd
-- end --

-- Signup.FieldCheck: the join form settings.
CREATE PROCEDURE nbsp_get_joinitem_cfg
AS
SELECT * FROM NB_JoinItemCfg WHERE join_idx = 1
-- end --

-- Signup, OutMemInput: how many members already use this ID.
CREATE PROCEDURE nbsp_dup_chk_mem_id
	@mem_id varchar(50)
AS
SELECT COUNT(*) FROM NB_MemberData WHERE mem_id = @mem_id
-- end --

-- Signup.WBBtnSave_Click: @edit_mode 1 adds the member @guest_no, enabled, at the join level
-- of NB_JoinItemCfg (Signup then sets the group levels); any other mode updates the member's
-- details, keeping ID, points and join time.
CREATE PROCEDURE nbsp_join_member
	@edit_mode varchar(1) = '1',
	@guest_no varchar(6),
	@mem_id varchar(50) = '',
	@mem_pwd varchar(50) = '',
	@mem_name nvarchar(50) = '',
	@mem_email varchar(100) = '',
	@nick_name nvarchar(50) = '',
	@messenger_type varchar(10) = '',
	@messenger_id varchar(100) = '',
	@homepage varchar(200) = '',
	@citizennum varchar(20) = '',
	@birthday varchar(20) = '',
	@lunar_use varchar(1) = '',
	@sex varchar(1) = '',
	@mobilephone varchar(20) = '',
	@homephone varchar(20) = '',
	@workphone varchar(20) = '',
	@homezip varchar(10) = '',
	@homeaddr nvarchar(200) = '',
	@workzip varchar(10) = '',
	@workaddr nvarchar(200) = '',
	@passfind_q nvarchar(200) = '',
	@passfind_a nvarchar(100) = '',
	@point_num bigint = 0,
	@mailling_chk varchar(1) = '0',
	@mempic_name nvarchar(200) = '',
	@memsign_name nvarchar(200) = '',
	@mem_name_open varchar(1) = '0',
	@mem_email_open varchar(1) = '0',
	@nick_name_open varchar(1) = '0',
	@messenger_id_open varchar(1) = '0',
	@homepage_open varchar(1) = '0',
	@birthday_open varchar(1) = '0',
	@sex_open varchar(1) = '0',
	@mobilephone_open varchar(1) = '0',
	@homephone_open varchar(1) = '0',
	@workphone_open varchar(1) = '0',
	@homeaddr_open varchar(1) = '0',
	@workaddr_open varchar(1) = '0'
AS
DECLARE @level_code varchar(2)
IF ISNULL(@edit_mode, '1') = '1'
BEGIN
	SET @level_code = '09'
	SELECT @level_code = ISNULL(join_baselvl, '09') FROM NB_JoinItemCfg WHERE join_idx = 1
	INSERT INTO NB_MemberData (guest_no, level_code, mem_id, mem_pwd, mem_name, mem_email, nick_name,
		messenger_type, messenger_id, homepage, citizennum, birthday, lunar_use, sex,
		mobilephone, homephone, workphone, homezip, homeaddr, workzip, workaddr,
		passfind_q, passfind_a, point_num, user_enable, mailling_chk, mempic_name, memsign_name,
		mem_name_open, mem_email_open, nick_name_open, messenger_id_open, homepage_open, birthday_open,
		sex_open, mobilephone_open, homephone_open, workphone_open, homeaddr_open, workaddr_open,
		join_time)
	VALUES (@guest_no, @level_code, @mem_id, @mem_pwd, ISNULL(@mem_name, ''), ISNULL(@mem_email, ''), ISNULL(@nick_name, ''),
		ISNULL(@messenger_type, ''), ISNULL(@messenger_id, ''), ISNULL(@homepage, ''), ISNULL(@citizennum, ''),
		ISNULL(@birthday, ''), ISNULL(@lunar_use, ''), ISNULL(@sex, ''),
		ISNULL(@mobilephone, ''), ISNULL(@homephone, ''), ISNULL(@workphone, ''), ISNULL(@homezip, ''),
		ISNULL(@homeaddr, ''), ISNULL(@workzip, ''), ISNULL(@workaddr, ''),
		ISNULL(@passfind_q, ''), ISNULL(@passfind_a, ''), ISNULL(@point_num, 0), '1', ISNULL(@mailling_chk, '0'),
		ISNULL(@mempic_name, ''), ISNULL(@memsign_name, ''),
		ISNULL(@mem_name_open, '0'), ISNULL(@mem_email_open, '0'), ISNULL(@nick_name_open, '0'),
		ISNULL(@messenger_id_open, '0'), ISNULL(@homepage_open, '0'), ISNULL(@birthday_open, '0'),
		ISNULL(@sex_open, '0'), ISNULL(@mobilephone_open, '0'), ISNULL(@homephone_open, '0'),
		ISNULL(@workphone_open, '0'), ISNULL(@homeaddr_open, '0'), ISNULL(@workaddr_open, '0'),
		getdate())
END
ELSE
BEGIN
	UPDATE NB_MemberData SET
		mem_pwd = CASE WHEN ISNULL(@mem_pwd, '') = '' THEN mem_pwd ELSE @mem_pwd END,
		mem_name = ISNULL(@mem_name, ''),
		mem_email = ISNULL(@mem_email, ''),
		nick_name = ISNULL(@nick_name, ''),
		messenger_type = ISNULL(@messenger_type, ''),
		messenger_id = ISNULL(@messenger_id, ''),
		homepage = ISNULL(@homepage, ''),
		citizennum = ISNULL(@citizennum, ''),
		birthday = ISNULL(@birthday, ''),
		lunar_use = ISNULL(@lunar_use, ''),
		sex = ISNULL(@sex, ''),
		mobilephone = ISNULL(@mobilephone, ''),
		homephone = ISNULL(@homephone, ''),
		workphone = ISNULL(@workphone, ''),
		homezip = ISNULL(@homezip, ''),
		homeaddr = ISNULL(@homeaddr, ''),
		workzip = ISNULL(@workzip, ''),
		workaddr = ISNULL(@workaddr, ''),
		passfind_q = ISNULL(@passfind_q, ''),
		passfind_a = ISNULL(@passfind_a, ''),
		mailling_chk = ISNULL(@mailling_chk, '0'),
		mempic_name = CASE WHEN ISNULL(@mempic_name, '') = '' THEN mempic_name ELSE @mempic_name END,
		memsign_name = CASE WHEN ISNULL(@memsign_name, '') = '' THEN memsign_name ELSE @memsign_name END,
		mem_name_open = ISNULL(@mem_name_open, '0'),
		mem_email_open = ISNULL(@mem_email_open, '0'),
		nick_name_open = ISNULL(@nick_name_open, '0'),
		messenger_id_open = ISNULL(@messenger_id_open, '0'),
		homepage_open = ISNULL(@homepage_open, '0'),
		birthday_open = ISNULL(@birthday_open, '0'),
		sex_open = ISNULL(@sex_open, '0'),
		mobilephone_open = ISNULL(@mobilephone_open, '0'),
		homephone_open = ISNULL(@homephone_open, '0'),
		workphone_open = ISNULL(@workphone_open, '0'),
		homeaddr_open = ISNULL(@homeaddr_open, '0'),
		workaddr_open = ISNULL(@workaddr_open, '0')
	WHERE guest_no = @guest_no
END
-- end --

-- NBUtil.SetCatListBind: a board's categories.
CREATE PROCEDURE nbsp_get_catname_list
	@board_no varchar(6)
AS
SELECT cat_code, cat_name
FROM NB_CategoryData
WHERE board_no = @board_no
ORDER BY cat_code ASC
-- end --

-- data_proc.SetOtherBoardList: the boards of a group.
CREATE PROCEDURE nbsp_get_boardlist
	@group_code varchar(3)
AS
SELECT board_no, board_name
FROM NB_BoardSet
WHERE SUBSTRING(board_no, 1, 3) = @group_code
ORDER BY board_no ASC
-- end --

-- Schema version (VersionInfo.GetDbVersion); created last, since setup treats a filled table as an installed database.
CREATE TABLE NB_ApplicationCfg (
	app_id int NOT NULL,
	db_ver varchar(20) NULL,
	CONSTRAINT PK_NB_ApplicationCfg PRIMARY KEY (app_id)
)
-- end --

INSERT INTO NB_ApplicationCfg (app_id, db_ver) VALUES (1, '2.7.000')
-- end --
