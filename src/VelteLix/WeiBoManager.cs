/*
 * Signs a user in through an OAuth web view, keeps the token and id in PlayerPrefs, and posts
 * shares. The constructor restores saved credentials and builds a random state string, prefixed on
 * desktop platforms. login opens the authorize page, and webViewLoadComplete reacts to each page
 * load: it hides the view on the authorize page, shows it on the login page, and on the redirect
 * reads the token and expiry and requests the id endpoint. requestUrlComplete stores the id, saves
 * everything and dispatches WEIBO_AUTH, or for a share reply dispatches ADD_SHARE_COMPLETE. Each
 * dispatch reuses the single _evt object.
 */
using UnityEngine;
using System.Collections;
using VelteLix;

namespace VelteLix
{
    public class WeiBoManager:EventDispatcher
    {
        private static WeiBoManager _instance;
        private WebLoader _webLoader;
        
        private string _access_token=string.Empty;
        private string _openid=string.Empty;
        private string _oauth_consumer_key = string.Empty;
        /// <summary>
        /// Holds an absolute time in milliseconds, the request time plus the granted seconds ×
        /// 1000, or 0 after logout.
        /// </summary>
        private long _expires_in = 0;


        private string _redirect_uri = "http://game.example/return.html";
        private string _get_cllientid_uri = "https://graph.z.qq.com/moc2/me";
        private string _authorize_uri = "https://openmobile.qq.com/oauth2.0/m_authorize";
        private string _login_uri = "http://openmobile.qq.com/oauth2.0/m_show";

        private string _add_share_image_uri = "http://imgcache.qq.com/qzone/space_item/pre/0/66768.gif";
        private string _video_uri = "http://player.youku.com/player.php/Type/Folder/Fid/15442464/Ob/1/Pt/0/sid/XMzA0NDM2NTUy/v.swf";

        private string _add_share_uri = "https://graph.qq.com/share/add_share";

        private string _appid = "YOUR_QQ_APP_ID";

        private Web _web;

        /// <summary>
        /// Sent as the OAuth state on login and, in the editor or Windows player, to the game
        /// server as well.
        /// </summary>
        private string _state = string.Empty;

        private string _nick_name = string.Empty;

        /// <summary>
        /// Reused for every dispatch; only its type and the keys put just before dispatch change.
        /// </summary>
        private Events _evt = new Events();

        public WeiBoManager()
        {
            // 获取 PlayerPrefs 存储的 openid
            _openid = PlayerPrefs.GetString("openid");
            _access_token = PlayerPrefs.GetString("access_token");
            _oauth_consumer_key = PlayerPrefs.GetString("oauth_consumer_key");
            // Saved as a decimal string by saveOpenID and parsed back here.
            _expires_in = StringUtil.chgLong(PlayerPrefs.GetString("expires_in"));
            _nick_name = PlayerPrefs.GetString("nick_name");

            _web = Web.instance;

            _state = StringUtil.passwordBuilder(20);
            // Any "win_" inside the random part is replaced, so the only "win_" in the state is
            // the prefix added below.
            _state = _state.Replace("win_", "1234");

            // 根据运行环境设置state前缀
            if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // "com" must appear after position 0 in the host for the remote prefix, e.g. a
                // host ending in ".com" gives "win_remote" followed by the random part.
                if (GameConstants.MAIN_SERVER_HOST.IndexOf("com") > 0)
                {
                    _state = "win_remote" + _state;
                }
                else
                {
                    _state = "win_local" + _state;
                }
            }
        }
        public static WeiBoManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new WeiBoManager();
                }
                return _instance;
            }
        }
        /// <summary>
        /// 保存OpenID
        /// </summary>
        public void saveOpenID()
        {
            PlayerPrefs.SetString("openid", _openid);
            PlayerPrefs.SetString("access_token", _access_token);
            PlayerPrefs.SetString("oauth_consumer_key", _oauth_consumer_key);
            // The empty-string prefix turns the long into text for PlayerPrefs.
            PlayerPrefs.SetString("expires_in", string.Empty + _expires_in);
            PlayerPrefs.SetString("nick_name", string.Empty + _nick_name);
        }
        public void logout()
        {
            _openid = string.Empty;
            _access_token = string.Empty;
            _oauth_consumer_key = string.Empty;
            _nick_name = string.Empty;
            _expires_in = 0;
            // Persisting the cleared values means the next run starts signed out as well.
            saveOpenID();
        }
        public string getOpenid()
        {
            return StringUtil.chgSpace(_openid);
        }
        public string getAccessToken()
        {
            return StringUtil.chgSpace(_access_token);
        }
        public long getExpiresIn()
        {
            return _expires_in;
        }
        public string getNickName()
        {
            return StringUtil.chgSpace(_nick_name);
        }

        public void addShare(string title, string comment, string summary)
        {
            string __url = _add_share_uri;
            __url += "?";
            __url += "access_token=" + WWW.EscapeURL(_access_token) + "&";
            __url += "oauth_consumer_key=" + WWW.EscapeURL(_appid) + "&";
            __url += "openid=" + WWW.EscapeURL(_openid) + "&";
            // The url, images and playurl values each get "#" and the current milliseconds
            // appended, so they differ on every call.
            __url += "url=" + WWW.EscapeURL("http://www.game.example#" + TimeUtil.currentTimeMillis()) + "&";
            __url += "title=" + WWW.EscapeURL(title) + "&";
            __url += "comment=" + WWW.EscapeURL(comment) + "&";
            __url += "summary=" + WWW.EscapeURL(summary) + "&";
            __url += "images=" + WWW.EscapeURL(_add_share_image_uri + "#" + TimeUtil.currentTimeMillis()) + "&";
            __url += "type=5&";
            __url += "playurl=" + WWW.EscapeURL(_video_uri + "#" + TimeUtil.currentTimeMillis());

            // Listeners are added on every call and none are ever removed; adding a pair that is
            // already registered does nothing, so each reply is handled once.
            _web.addEventListener(Events.REQUEST_URL_COMPLETE, new Dispatcher.Method(requestUrlComplete));
            _web.addEventListener(Events.REQUEST_URL_ERROR, new Dispatcher.Method(requestUrlError));
            _web.request(__url, "POST");

            //显示转圈等待
            WaitingModule.instance.show();
        }
        /// <summary>
        /// 登录
        /// </summary>
        public bool login()
        {
            // Returns false only when building or opening the request throws; true does not mean
            // the sign-in succeeded.
            try
            {
                //----- EDITOR & STANDALONE ------//
                if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    Hashtable __expires_in = new Hashtable();
                    // The socket message carries the command name and the same state as the
                    // authorize URL.
                    __expires_in["cmd"] = "weibo_authorize";
                    __expires_in["state"] = _state;
                    GameData.socket.send(__expires_in);
                }

                string __url = _authorize_uri + "?response_type=token&redirect_uri=" + WWW.EscapeURL(_redirect_uri) + "&scope=all&state=" + _state + "&display=mobile&client_id=" + _appid;
                _web.addEventListener(Events.WEB_VIEW_LOAD_COMPLETE, new Dispatcher.Method(webViewLoadComplete));
                _web.addEventListener(Events.WEB_VIEW_LOAD_ERROR, new Dispatcher.Method(webViewLoadError));
                _web.open(__url);

            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 设置授权码
        /// </summary>
        public void setAccessToken(string access_token, int expires_in)
        {
            Events __evt = new Events();
            // Builds a fake redirect URL so the token runs through the same branch as a real
            // redirect; e.g. token "abc" and 7200 give _expires_in = now + 7,200,000 ms.
            __evt.data.put("url", _redirect_uri + "?access_token=" + access_token + "&expires_in=" + expires_in);
            webViewLoadComplete(__evt);
        }
        /// <summary>
        /// 设置昵称
        /// </summary>
        /// <param name="name"></param>
        public void setNickName(string name)
        {
            _nick_name = name;
            saveOpenID();
        }

        private void webViewLoadComplete(Events evt)
        {
            if (evt == null)
            {
                return;
            }

            string __url = (string)evt.data.get("url");
            if (__url == null || __url == string.Empty)
            {
                return;
            }

            // Pages are matched by a substring of the URL with its scheme removed; the login URI
            // has both schemes stripped.
            if (__url.IndexOf(_authorize_uri.Replace("https://", string.Empty)) >= 0)
            {
                if (_web != null)
                {
                    _web.hideView();
                }
            }
            else if (__url.IndexOf(_login_uri.Replace("https://", string.Empty).Replace("http://", string.Empty)) >= 0)
            {
                if (_web != null)
                {
                    _web.showView();
                }
            }
            else if (__url.IndexOf(_redirect_uri.Replace("http://",string.Empty)) >= 0)
            {
                _access_token = StringUtil.getHttpParams(__url, "access_token");
                // e.g. expires_in=3600 stores the current milliseconds plus 3,600,000.
                _expires_in = TimeUtil.currentTimeMillis() + (StringUtil.chgLong(StringUtil.getHttpParams(__url, "expires_in")) * 1000);
                
                _web.close();
                
                // The spinner stays up until requestUrlComplete or requestUrlError hides it.
                WaitingModule.instance.show();
                _web.addEventListener(Events.REQUEST_URL_COMPLETE, new Dispatcher.Method(requestUrlComplete));
                _web.addEventListener(Events.REQUEST_URL_ERROR, new Dispatcher.Method(requestUrlError));
                _web.request(_get_cllientid_uri + "?access_token=" + _access_token, "GET");
            }
        }

        private void requestUrlComplete(Events evt)
        {
            if (evt == null)
            {
                return;
            }

            string __url = (string)evt.data.get("url");
            if (__url == null || __url == string.Empty)
            {
                return;
            }

            // The response body is read for both branches: as query parameters for the id, as JSON
            // for a share.
            string __response = (string)evt.data.get("response");

            //------- 请求  获取openid -------//
            if (__url.IndexOf(_get_cllientid_uri.Replace("https://", string.Empty)) >= 0)
            {
                _openid = StringUtil.getHttpParams(__response, "openid");

                // Saving here writes the token and expiry from the redirect together with the new
                // id.
                saveOpenID();

                WaitingModule.instance.hide();

                _evt.type = Events.WEIBO_AUTH;
                _evt.data.put("uid", _openid);
                // The expiry is passed on as a string, together with the id under "uid" and the
                // token.
                _evt.data.put("expires_in", string.Empty + _expires_in);
                _evt.data.put("access_token", _access_token);
                dispatch(_evt);
            }

            //------- 请求  QQ空间分享 -------//
            else if (__url.IndexOf(_add_share_uri.Replace("https://", string.Empty)) >= 0)
            {
                WaitingModule.instance.hide();

                Hashtable __evt = JsonUtil.toHashtable(__response);
                _evt.type = Events.ADD_SHARE_COMPLETE;
                // Only the "ret" and "msg" fields of the JSON reply reach listeners.
                _evt.data.put("ret", __evt["ret"]);
                _evt.data.put("msg", __evt["msg"]);
                dispatch(_evt);
            }
        }
        private void requestUrlError(Events evt)
        {
            if (evt == null)
            {
                return;
            }

            string __url = (string)evt.data.get("url");
            if (__url == null || __url == string.Empty)
            {
                return;
            }

            // On failure only the spinner is hidden; no event is dispatched, so listeners hear
            // nothing.
            WaitingModule.instance.hide();
        }
        private void webViewLoadError(Events evt)
        {
            // A failed page load closes the web view and dispatches no event.
            _web.close();
        }
         public bool showUser(string access_token, string uid, string client_id, string client_secret)
        {
            try
            {
            }
            catch (System.Exception ex)
            {

                Debug.Log(ex.Message);
                return false;
            }

            return true;
        }
         public bool upload(string source, string file, string status, string access_token, string client_secret, byte[] bytes)
         {
             try
             {
             }
             catch (System.Exception ex)
             {

                 Debug.Log(ex.Message);
                 return false;
             }

             return true;
         }
    }
}
