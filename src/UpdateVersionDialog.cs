/*
 * Drives the in-game APK update. The first Yes click downloads PlayerData.platformLogin.updateUrl
 * with WWW, and Update mirrors the progress onto the slider and percent label. On success the
 * bytes are written to updateFile and handed to AndroidSDK.InstallApk, updateUrl is cleared, and
 * downLoadSuccess makes later Yes clicks reinstall the saved file. With a null updateUrl, Yes just
 * hides the dialog, and Exit quits the application.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class UpdateVersionDialog : MonoBehaviour
{
    /// <summary>
    /// 下载新版APK
    /// </summary>
    WWW www;
    UISlider slider;
    public UILabel _进度;
    public GameObject _buttonExit;
    public GameObject _buttonYes;
    static string updateFile = "sdcard//fkzqUpdata.apk";
    public bool downLoadSuccess;

    void Awake()
    {
        _buttonExit = transform.Find("ButtonExit").gameObject;
        _buttonYes = transform.Find("ButtonYes").gameObject;

        slider = gameObject.Binding<UISlider>("Slider");
        UIEventListener.Get(_buttonExit).onClick = delegate(GameObject g)
        {
            Application.Quit();
        };
        UIEventListener.Get(_buttonYes).onClick = delegate(GameObject g)
        {
            if (downLoadSuccess)
            {
#pragma warning disable
                AndroidSDK.InstallApk(updateFile);
#pragma warning restore
            }
            else
            {
                if (PlayerData.platformLogin.updateUrl == null)
                {
                    gameObject.SetActive(false);
                    return;
                }
                // Both buttons stay hidden while downloading and come back when it ends, on error
                // or on success.
                transform.Find("进度").gameObject.SetActive(true);
                _buttonExit.SetActive(false);
                StartCoroutine(DownLoad(PlayerData.platformLogin.updateUrl));
                _buttonYes.SetActive(false);
            }

        };
    }

    void Update()
    {
        if (www != null && !www.isDone)
        {
            slider.value = www.progress;
            // Truncates the fraction, e.g. progress 0.437 shows as 43%.
            _进度.text = (int)(slider.value * 100) + "%";
            Debug.Log(www.progress);
        }
    }

    IEnumerator DownLoad(String url)
    {
        Debug.LogError(Time.time + "开始下载");
        www = new WWW(url);
        yield return www;
        // On error updateUrl is kept, so Yes retries the same download.
        if (www.error != null)
        {
            Debug.LogWarning(www.error);
            _buttonExit.SetActive(true);
            _buttonYes.SetActive(true);
        }
        else
        {
            _进度.text = "100%";
            Debug.LogError(Time.time + "开始保存");
            SaveFile(www.bytes);
            Debug.LogError(Time.time + "开始安装");
#pragma warning disable
            AndroidSDK.InstallApk(updateFile);
#pragma warning restore
            PlayerData.platformLogin.updateUrl = null;
            _buttonExit.SetActive(true);
            _buttonYes.SetActive(true);
            downLoadSuccess = true;
        }
    }

    public static void SaveFile(byte[] info)
    {
        // FileInfo.Create overwrites any file already at updateFile.
        FileInfo file = new FileInfo(updateFile);
        FileStream fs = file.Create();
        fs.Write(info, 0, info.Length);
        fs.Close();
        fs.Dispose();
    }
}
