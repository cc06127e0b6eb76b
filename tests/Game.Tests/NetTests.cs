/*
 * Calls DataFactory.Handle directly with built Response objects and checks the toast, dialog and
 * PlayerData it leaves behind. It then runs NetWorkFunc.Req against a local HttpListener to check
 * the request on the wire and the reply handed to the callback. Each test begins with Fresh.Start
 * before it touches DataFactory or PlayerData.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>DataFactory's handling of reply codes, and NetWorkFunc's round trip to a server.</summary>
public class NetTests
{
    /// <summary>The text of the newest window of that name under UI Root.</summary>
    static string Shown(string window)
    {
        // Every child is scanned and the last match kept, so the most recently added clone wins
        // when several share the name; with no match, last stays null and the Find below throws.
        GameObject last = null;
        foreach (Transform child in Engine.FindStrict("UI Root").transform)
            if (child.name == window)
                last = child.gameObject;
        return last.transform.Find("_LabelMessage").GetComponent<UILabel>().text;
    }

    [Fact]
    public void ErrorCodesShowTheirToastOrDialogAndSkipResults()
    {
        Fresh.Start();
        // A Login result with session s1 rides along with the error code, so the empty seesionId
        // asserted below shows the result list is skipped for ROLE_DUPLICATE_NAME.
        var login = new Result { name = "Login", response = LitJson.JsonMapper.ToObject("{\"seesionId\":\"s1\"}") };
        DataFactory.GetInstence().Handle(new Response { code = "ROLE_DUPLICATE_NAME", result = new[] { login } });
        Assert.Equal("该昵称已被使用", Shown("PanelToast(Clone)"));
        Assert.Equal(string.Empty, PlayerData.loginInfo.seesionId);

        DataFactory.GetInstence().Handle(new Response { code = "HAS_ERROR_MESSAGE", message = "from server" });
        Assert.Equal("from server", Shown("PanelToast(Clone)"));

        DataFactory.GetInstence().Handle(new Response { code = "USER_LOGIN_OTHER_PLACE" });
        Assert.Equal("账号已在其它地方登录!", Shown("Dialog(Clone)"));
    }

    [Fact]
    public void OkReplyFillsPlayerDataInOrder()
    {
        Fresh.Start();
        // Login comes before an entry named Unknown; reaching the assertion with seesionId abc
        // shows the unknown name passes without an exception and leaves the Login entry in place.
        var reply = LitJson.JsonMapper.ToObject<Response>(
            "{\"code\":\"OK\",\"result\":[{\"name\":\"Login\",\"response\":{\"seesionId\":\"abc\"}},{\"name\":\"Unknown\",\"response\":{}}]}");
        DataFactory.GetInstence().Handle(reply);
        Assert.Equal("abc", PlayerData.loginInfo.seesionId);
    }

    [Fact]
    public void ReqPostsGzipWithSessionAndHandsTheReplyOn()
    {
        Fresh.Start();
        // Port 0 makes the OS pick a free port, which is read and released so HttpListener can
        // claim it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string body = null, cookie = null;
        // GetContext blocks until the request arrives, so the server runs on a worker thread; body
        // and cookie are only read after Until has seen the reply.
        var served = Task.Run(() =>
        {
            var ctx = listener.GetContext();
            cookie = ctx.Request.Headers["Cookie"];
            var raw = new MemoryStream();
            ctx.Request.InputStream.CopyTo(raw);
            // body stays null unless the request said Content-Encoding gzip, so the Contains check
            // below also covers the compression.
            body = ctx.Request.Headers["Content-Encoding"] == "gzip" ? Encoding.UTF8.GetString(GZIP.Unzip(raw.ToArray())) : null;
            var reply = GZIP.Zip("{\"code\":\"OK\",\"result\":[{\"name\":\"Login\",\"response\":{\"seesionId\":\"new\"}}]}");
            ctx.Response.AddHeader("Content-Encoding", "gzip");
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        });
        CommParameter.ServerIP = "http://127.0.0.1:" + port;
        PlayerData.loginInfo.seesionId = "old";
        Response got = null;
        var req = new List<object> { new Dictionary<string, string> { { "name", "login" }, { "pad", new string('x', 300) } } };
        NetWorkBase.NetWorkFunc.Req(req, r => got = r);
        // Req answers through the callback, so the test polls until got is set, with 10 as the
        // limit given to Until.
        Fresh.Until(() => got != null, 10);
        listener.Stop();
        Assert.Contains("\"name\":\"login\"", body);
        // The session id set before the call travels as the JSESSIONID cookie, and the one in the
        // reply replaces it afterwards.
        Assert.Equal("JSESSIONID=old", cookie);
        Assert.Equal("new", PlayerData.loginInfo.seesionId);
        Assert.Equal("OK", got.code);
    }
}
