/*
 * Handles login. The login button calls LoginFunc, which batches login, role, menu and guide
 * requests into one network call. It then loads Main for a player who already has a role, or Fight
 * for a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginNet : MonoBehaviour
{
    public SignUpView _SignUpView;
    public LoginView _LoginView;

    void Awake()
    {
        UIEventListener.Get(_LoginView.ButtonLogin).onClick = go =>
        {
            LoginFunc(_SignUpView.NickName.value, _SignUpView.PassWord.value);
        };
    }

    public void LoginFunc(string name, string pwd)
    {
        LoginReq loginReq = null;
        // When this flag is set, a fixed ticket and server 4001 replace the platform ticket and
        // the chosen server.
        if (PlayerData.baiduFlag)
        {
            loginReq = new LoginReq() { name = "login", ticket = "YOUR_LOGIN_TICKET", serverId = 4001 };
        }
        else
        {
            loginReq = new LoginReq()
            {
                name = "login",
                ticket = PlayerData.platformLogin.ticket,
                serverId = PlayerData.myServer.serverId,
            };
        }
        RoleReq roleReq = new RoleReq() { name = "role" };
        OpenMenuRep openMenuReq = new OpenMenuRep() { name = "openMenu" };
        GetGuideReq getGuide = new GetGuideReq() { name = "getGuide" };
        List<object> reqList = new List<object>();
        reqList.Add(loginReq);
        reqList.Add(roleReq);
        reqList.Add(openMenuReq);
        reqList.Add(getGuide);
        
        NetWorkBase.NetWorkFunc.Req(reqList, (Response data) =>
        {
            // A null rid after the batch marks a new player, who records an event and goes to the
            // Fight scene instead of Main.
            if (PlayerData.roleInfo.rid != null)
            {
                GameAnalytics.ProfileSignIn(PlayerData.roleInfo.name);
                // Fields are joined with semicolons. For example, rid 100, name A, level 5 and
                // server 2 named S2 give "100;A;5;2;S2".
                AndroidSDK.提交数据(PlayerData.roleInfo.rid + ";" + PlayerData.roleInfo.name + ";" + PlayerData.roleInfo.level + ";" + PlayerData.myServer.serverId + ";" + PlayerData.myServer.name);
                Application.LoadLevel("Main");
            }
            else
            {
                Umeng.Analytics.Event("newplayer01");
                Application.LoadLevel("Fight");
            }

        }, false, true);
    }
}
