/*
 * Maps XML with a PromoAppCollection root, holding a PromoApps list of PromoApp elements, onto
 * objects. Each app keeps its name, image URI, ID and description as attributes. PromoAppContainer
 * reads this XML from a string or a file and writes it back to a file with XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[System.Xml.Serialization.XmlRoot("PromoAppCollection")]
public class PromoAppContainer
{

    [System.Xml.Serialization.XmlArray("PromoApps")]
    [System.Xml.Serialization.XmlArrayItem("PromoApp")]
    public List<PromoApps> PromoApps;

    public static PromoAppContainer LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        // Malformed XML makes Deserialize throw rather than return null.
        return serializer.Deserialize(new StringReader(text)) as PromoAppContainer;
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        // FileMode.Create overwrites any existing file at path.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static PromoAppContainer Load(string path)  //For UnityRuntime Mod
    {
        var serializer = new XmlSerializer(typeof(PromoAppContainer));
        // FileMode.Open throws if no file exists at path.
        using (var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as PromoAppContainer;
        }
    }
}

public class PromoApps
{
    [System.Xml.Serialization.XmlAttribute("AppName")]
    public string AppName;

    [System.Xml.Serialization.XmlAttribute("AppImageUri")]
    public string AppImageUri;

    [System.Xml.Serialization.XmlAttribute("AppID")]
    public string AppID;

    [System.Xml.Serialization.XmlAttribute("AppDescription")]
    public string AppDescription;
}
