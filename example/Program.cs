using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;

namespace Example
{
    // A request as ASP.NET would hand it to the BLL: a remote address and a session.
    class Request : SimpleWorkerRequest
    {
        public Request() : base("/", AppDomain.CurrentDomain.BaseDirectory, "default.aspx", "", new StringWriter()) { }
        public override string GetRemoteAddress() { return "8.8.8.8"; }
        public override string MapPath(string virtualPath) { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('~', '/')); }
    }

    static class Program
    {
        static int Main()
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            var ctx = new HttpContext(new Request());
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer(Guid.NewGuid().ToString("N"),
                new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = ctx;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("zh-CN");
            var cfg = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration("~/web.config");
            Console.WriteLine(cfg.FilePath + " " + cfg.ConnectionStrings.ConnectionStrings.Count + " " + System.Configuration.ConfigurationManager.ConnectionStrings["Mongodb"] + " " + System.Configuration.ConfigurationManager.AppSettings["DESKey"]);
            Console.WriteLine("ip " + ctx.Request.UserHostAddress + " session " + ctx.Session.SessionID);
            Console.WriteLine("location " + new CYVATEC.SesameSpell.Library.IPScanner().IPLocation(ctx.Request.UserHostAddress));
            return 0;
        }
    }
}
