/*
 * Lazily created singleton that builds request objects for setting a nickname, uploading a score
 * and querying the rank list, and sends them over GameData.socket. Callers set playerName or score
 * first, then call the matching send method. Exceptions while building or sending are caught and
 * logged, so callers get no failure signal.
 */
using UnityEngine;
using System;
using VelteLix;

public class RankListManager:EventDispatcher
{
    private static RankListManager _instance;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public string playerName;
    /// <summary>
    /// 改变成功的状态
    /// </summary>
    public bool isSuccess;
    /// <summary>
    /// Holds the view passed to setView; PlayerNameBasis stores itself here.
    /// </summary>
    public object obj;
    public int score;
    public RankListManager()
    {

    }

    public void setView(object obj)
    {
        this.obj = obj;
    }

    public static RankListManager instance
    {
        get
        {
            // The instance is created on first access and reused after that.
            if (_instance == null)
            {
                _instance = new RankListManager();
            }
            return _instance;
        }
    }

    public void setNickNameToServer()
    {
        try
        {
            Debug.Log("setNickNameToServer");
            NickNameSaveSendBean nsb = new NickNameSaveSendBean();
            // The cmd string selects the server operation for this request.
            nsb.cmd = "setNickName";
            nsb.id = GameData.DeviceID;
            nsb.name = playerName;
            Debug.Log("id:"+id+"  name:"+playerName);
            GameData.socket.send(nsb);
        }
        catch (Exception e)
        {

            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }

    public void uploadScoreToServer()
    {
        try
        {
            Debug.Log("uploadScoreToServer");
            UploadScoreSendBean usb = new UploadScoreSendBean();
            usb.cmd = "uploadScore";
            usb.score = this.score;
            // Sends the playerName field, while the rank query below uses PlayerStoreData's
            // nickName.
            usb.name = this.playerName;
            GameData.socket.send(usb);
        }
        catch (Exception e)
        {

            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }
	
    public void QureyRankToServer()
    {
        try
        {
            Debug.Log("QureyRankToServer");
            QueryRankSendBean usb = new QueryRankSendBean();
            usb.cmd = "qureyRank";
            usb.nickName = PlayerStoreData.Instance.nickName;
            GameData.socket.send(usb);
        }
        catch (Exception e)
        {

            Debug.Log(e.Message + "\n" + e.StackTrace);
        }
    }
}
