<%@ WebHandler Language="C#" Class="DnnImageHandler" %>
// Stand-in for DNN's thumbnail handler (a renderer, not rebuilt): answers with the image file as it is.
using System.Web;

public class DnnImageHandler : IHttpHandler
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        var path = context.Server.MapPath(context.Request.QueryString["file"]);
        context.Response.ContentType = MimeMapping.GetMimeMapping(path);
        context.Response.WriteFile(path);
    }
}
