/*
 * Installs the board's database schema. On the first request it checks whether the tables already
 * exist and, if not, fetches the creation script for the current app version from the VerCheck
 * service into a text box. The button handler repeats the check, fetches the script again and
 * executes it with NBAdminUtil.InstallQryExec.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using BoardLib;
using SydeNix.VerCheck;

namespace SydeNix.PelmeLorUpgrade
{
	/// <summary>
	/// SysInstall에 대한 요약 설명입니다.
	/// </summary>
	public class SysInstall : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txt_proc_qry;
		protected System.Web.UI.WebControls.ImageButton imgbtn_start_proc;

		#region ASP.NET Init
		private void Page_Load(object sender, System.EventArgs e)
		{
			if( !IsPostBack )
			{
				if( BoardLib.VersionInfo.GetTableExist() )
				{
					NBCmnUtil.ViewMsgGoUrl(this.Page,"../Default.aspx","이미 DB가 설치되어 있습니다.");
				}
				else
				{
					GetInstallQry();
				}
			}
		}

		private void GetInstallQry()
		{
			// Constructing the client can fail when the service cannot be reached; the empty catch
			// leaves myDrv null so the else branch reports it.
			VerCheck.VerCheck myDrv=null;

			//웹에 접속하지 못하는 환경을 대비해 try 문 추가
			try
			{
				myDrv=new VerCheck.VerCheck();
			}
			catch
			{
			}

			if( myDrv!=null )
			{
				string myCreateQry=myDrv.GetCreateQry(BoardLib.VersionInfo.GetAppVersion());
				if( NBUtil.StrEmptyChk(myCreateQry) )
				{
					// Failure texts begin with "ERROR:", which the click handler tests before it
					// will execute anything.
					txt_proc_qry.Text="ERROR: DB 설치 스크립트를 읽어올 수 없습니다.";
				}
				else
				{
					txt_proc_qry.Text=myCreateQry;
				}
			}
			else
			{
				txt_proc_qry.Text="ERROR: 웹서비스에 접속할 수 없습니다.";
			}
		}
		
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 이 호출은 ASP.NET 디자이너에 필요합니다.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.imgbtn_start_proc.Click += new System.Web.UI.ImageClickEventHandler(this.imgbtn_start_proc_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region Controller Event
		private void imgbtn_start_proc_Click(object sender,System.Web.UI.ImageClickEventArgs e)
		{
			if( BoardLib.VersionInfo.GetTableExist() )
			{
				NBCmnUtil.ViewMsgGoUrl(this.Page,"../default.aspx","이미 DB가 설치되어 있습니다.");
				return;
			}
			// This refetch replaces the text box contents, so the script executed is the one from
			// the service, not any edits made in the box.
			GetInstallQry();
			if( NBUtil.StrEmptyChk(txt_proc_qry.Text) )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"DB 생성 쿼리가 없습니다.");
				return;
			}
			if( txt_proc_qry.Text.StartsWith("ERROR:") )
			{
				NBCmnUtil.ViewAlertMsg(this.Page,"DB 생성 쿼리가 없습니다.");
				return;
			}
			else
			{
				if( NBAdminUtil.InstallQryExec(txt_proc_qry.Text) )
				{
					NBCmnUtil.ViewMsgGoUrl(this.Page,"../Default.aspx","DB 생성 작업이 성공 하였습니다.");
				}
				else
				{
					NBCmnUtil.ViewAlertMsg(this.Page,"DB 생성 중 오류가 있었습니다.");
				}
			}
		}
		#endregion
	}
}
