/*
 * Hooks the ASP.NET application pipeline. Only the post-acquire-request-state handler does work:
 * it passes each request's context to a login-cookie check in BoardLib, while the other event
 * handlers are left empty.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Net.Mail;

using BoardLib;

namespace SydeNix
{
	/// <summary>
	/// Global에 대한 요약 설명입니다.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		public Global()
		{
			InitializeComponent();
		}	
		
		protected void Application_Start(Object sender, EventArgs e)
		{
		}
 
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_PostAcquireRequestState(Object sender, EventArgs e)
		{
			// Runs at this stage because ASP.NET has by now loaded the request's session state,
			// which is not yet available in earlier events such as BeginRequest or
			// AuthenticateRequest.
			NBCmnUtil.ChkLoginCookies(Context);
		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
		#region Web Form 디자이너에서 생성한 코드
		/// <summary>
		/// 디자이너 지원에 필요한 메서드입니다. 
		/// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion
	}
}
