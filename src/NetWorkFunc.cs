/*
 * Sends JSON request lists to the server's cmds endpoint as POST bodies and passes the decoded
 * replies back through coroutines. Req serializes the list, gzips larger bodies, attaches the
 * session cookie and starts RGet, which waits for the reply, clears the loading toast and unzips
 * gzip replies. RGet hands every parsed Response to DataFactory before calling the callback. Send
 * and CGet are a plainer path that pass the raw WWW to the caller when there is no error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using LitJson;
public class NetWorkFunc : MonoBehaviour {
    int i;
    /// <summary>
    /// hideLoading skips the loading toast; zip only matters for bodies over 256 bytes.
    /// </summary>
    public void Req(List<object> req, Action<Response> actAfter, bool hideLoading = false, bool zip = true) {
        if (!hideLoading) {
            Toast.Loading();
        }
        string json = JsonMapper.ToJson(req);
        Debug.Log(json);
        byte[] postDate = System.Text.Encoding.UTF8.GetBytes(json);
        WWWForm form = new WWWForm();
        //加入请求的数据
        form.AddField("jsonstring", JsonMapper.ToJson(req));
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json;charset=UTF-8";
        headers.Add("Accept-Encoding", "gzip, deflate");
        //判断是否需要压缩
        if (zip && postDate.Length>256) {
            headers.Add("Content-Encoding", "gzip");
            postDate = GZIP.Zip(postDate);
        }

        // The session is carried as a JSESSIONID cookie whenever the stored id is non-empty.
        if (PlayerData.loginInfo.seesionId != string.Empty) {
            headers.Add("Cookie", "JSESSIONID=" + PlayerData.loginInfo.seesionId);//设置cookie，发送给服务器
		}
        this.StartCoroutine(RGet(() => new WWW(CommParameter.ServerIP + "/cmds/", postDate, headers), actAfter));
    }

    //获得返回后的数据
    IEnumerator RGet(Func<WWW> funcBefore, Action<Response> actAfter) {
        WWW www = funcBefore();
        yield return www;
        // The toast is removed before the error check, so it clears on failed requests too.
        Toast.RemoveLoad();
        if (www.error != null) {
            print("Error www:" + www.error);
            // Only this exact error text opens the timeout dialog; other errors are only printed.
            if (www.error == "couldn't connect to host") {
                Dialog.Show("网络请求超时，请重新登录游戏!", "是", string.Empty, Tools.timeOut, false);
            }
        } else {
            string wwwText = www.text;

            if (www.responseHeaders.ContainsValue("gzip")) {
                wwwText = GZIP.UnzipString(www.bytes);
            }
            Debug.Log(wwwText);
            var data = JsonMapper.ToObject<Response>(wwwText);
            
            // Every parsed reply reaches DataFactory whatever its code, but actAfter runs only
            // when the code is "OK".
            DataFactory.GetInstence().Handle(data);
            if (data.code == "OK") {
                actAfter(data);
            }
        }
    }

    public void Send(Func<WWW> funcBefore, Action<WWW> actAfter) {
        this.StartCoroutine(CGet(funcBefore, actAfter));
    }
    /// <summary>
    /// On error the message is printed and actAfter is never called.
    /// </summary>
    IEnumerator CGet(Func<WWW> funcBefore, Action<WWW> actAfter) {
        WWW www = funcBefore();
        yield return www;
        if (www.error != null) {
            print("Error www:" + www.error);
        } else {
            actAfter(www);
        }
    }
}
