/*
 * Loads the "HitballStrings" XML resource into a table keyed by element name. Each entry maps
 * child element names, used as language codes, to their text.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

internal class LanguageString
{
    Dictionary<string, string> lans = new Dictionary<string, string>();

    public LanguageString(XmlNode node)
    {
        foreach (XmlNode cn in node.ChildNodes)
        {
            // If two children share a name, the later one wins.
            lans[cn.Name] = cn.InnerText;
        }
    }

    public string Get(string language)
    {
        string text;
        // A known key with a missing language returns an empty string.
        return lans.TryGetValue(language, out text) ? text : "";
    }
}

public static class GameStrings
{
    private static Dictionary<string, LanguageString> strings = new Dictionary<string, LanguageString>();

    /// <summary>
    /// 按语言取文字，第一次用时加载表
    /// </summary>
    public static string Get(string key, string language)
    {
        // The table loads lazily on first use. If the XML yields no entries, the next call tries
        // Load again.
        if (strings.Count == 0)
        {
            Load();
        }
        LanguageString texts;
        // An unknown key returns the key itself, so missing text shows the lookup name.
        return strings.TryGetValue(key, out texts) ? texts.Get(language) : key;
    }

    public static void Load()
    {
        {
            var doc_cfg = Resources.Load<TextAsset>("HitballStrings");
            XmlDocument xmlDoc = new XmlDocument();
            // With the resolver cleared, the parser does not fetch external resources the XML
            // refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(doc_cfg.text);
            XmlElement rootElement = xmlDoc.DocumentElement;
            if (rootElement != null)
            {
                for (int i = 0; i < rootElement.ChildNodes.Count; i++)
                {
                    XmlNode node = rootElement.ChildNodes.Item(i);
                    // Every child of the root element becomes one key. Calling Load again
                    // overwrites entries with the same key.
                    strings[node.Name] = new LanguageString(node);
                }
            }
        }
      
    }
}
