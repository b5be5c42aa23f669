using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// One scene of the downloadable scene package, as listed by the web server's
/// streamedSceneInfo.xml: the scene name and how many asset files it has.
/// </summary>
public class StreamedSceneInfo
{
    [XmlAttributeAttribute]
    public string sceneName;
    [XmlAttributeAttribute]
    public int fileCount;

    // Where the list is published for this platform.
    public static string RunTimeFilePath
    {
        get { return "http://" + CsConst.WEB_SERVER_ROOT_URL + "/" + CsConst.PlatformPrefix + "/streamedSceneInfo.xml"; }
    }

    public static List<StreamedSceneInfo> RuntimeLoadFromXml(string xmlString)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<StreamedSceneInfo>));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlString));
        return serializer.Deserialize(stream) as List<StreamedSceneInfo>;
    }
}
