/*
 * Loads the scene text scripts for one language from the Resources asset named after that language
 * plus "Text" (for example ChineseText), and keys them by script name. Lookups go by scene name or
 * by entry within a script. LoadScriptResource does nothing once a set is loaded, so the first
 * load decides the language; reading AllSceneScripts before any explicit call loads Chinese.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using UnityEngine;


public static class StaticGameScripts
{

    static Dictionary<string, TextScript> allSceneScripts;

    static Dictionary<string, TextScript> AllSceneScripts
    {
        get
        {
            if (allSceneScripts == null)
            {
                LoadScriptResource();
            }
            return allSceneScripts;
        }
    }

    public static void LoadScriptResource(ScriptLanguage language = ScriptLanguage.Chinese)
    {
        if (allSceneScripts!=null)
        {
            // Calling again with another language returns here without reloading, so the first
            // language stays.
            return;
        }
        // A language outside the two cases leaves this empty and loads the asset named just
        // "Text".
        string strLanguage = string.Empty;
        switch (language)
        {
            case ScriptLanguage.Chinese:
                strLanguage = "Chinese";
               break;
            case ScriptLanguage.English:
                strLanguage = "English";
                break;
        }

        TextAsset txt = Resources.Load(strLanguage + "Text") as TextAsset;
        // LoadFromXml logs a parse error and returns null, which makes the foreach below throw;
        // repeated script names make Add throw.
        List<TextScript> list = TextScript.LoadFromXml(txt.text);
        allSceneScripts = new Dictionary<string, TextScript>();
        foreach(TextScript script in list)
        {
            allSceneScripts.Add(script.name, script);
        }
    }

    public static TextScript GetSceneScript(string sceneName)
    {
        if (AllSceneScripts.ContainsKey(sceneName))
        {
            return AllSceneScripts[sceneName];
        }
        return null;
    }

}

public class Text
{
    [XmlAttributeAttribute]
    public string index;
    [XmlElement]
    public string str;
}

public class TextScript
{
    [XmlAttributeAttribute]
    public string name;
    [XmlAttributeAttribute]
    public string id;
    [XmlArrayItem()]
    public List<Text> texts;

    public static List<TextScript> LoadFromXml(string xmlString)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<TextScript>));
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));//UTF-8
            return serializer.Deserialize(stream) as List<TextScript>;
        }
        catch(System.Exception excep)
        {
            Debug.LogException(excep);
        }
        return null;
    }


    //读取当前场景中对应的脚本内容
    public string GetScript(string key)
    {
        // Returns the first entry whose index attribute equals key, or an empty string when none
        // does.
        foreach (Text _text in texts)
        {
            if (_text.index == key)
            {
                return _text.str;
            }
        }
        return string.Empty;
    }

    public string GetScript(int i)
    {
        // Positional lookup; an index outside texts throws ArgumentOutOfRangeException.
        return texts[i].str;
    }
}
