/*
 * Loads XML text assets from Resources, parses them with Mono's SecurityParser, and turns every
 * direct child of the root tagged "table" into one struct whose fields come from that element's
 * attributes. The four static readers follow the same steps and share no state, so they can be
 * called in any order, and each call loads and parses the asset again. Child elements with other
 * tags are skipped, and rows keep the order they have in the file. The class derives from
 * MonoBehaviour, but the readers need no instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;

public class XmlReader : MonoBehaviour
{
    /// <summary>
    /// One skin row: the four numeric fields are parsed with int.Parse, and the rest keep the raw
    /// attribute strings.
    /// </summary>
    public struct SkinData
    {
        public int SkinID;
        public string UnlockType;
        public int Price;
        public int UnlockConditions;
        public string SkinName;
        public string Description;
        public string SkinType;
        public string TaskFinish;
        public string UnlockStatus;
        public string NewItem;
    }

    /// <summary>
    /// A value type holding a reference array, so copies of one struct share the same items array.
    /// </summary>
    public struct ItemData
    {
        public int index;
        public int[] items;
    }

    /// <summary>
    /// One level row: five scalar settings plus twenty weights.
    /// </summary>
    public struct LevelData
    {
        public int level;
        public int targetCount;
        public int itemColorId;
        public int clearColorID;
        public int cylinderColorID;
        public int sum;
        public int[] weights;
    }

    /// <summary>
    /// One endless-mode row keyed by id, with ten values taken from score-named attributes.
    /// </summary>
    public struct EndlessData
    {
        public int id;
        public int[] weights;
    }

    /// <summary>
    /// The path is relative to a Resources folder and has no file extension, as Resources.Load
    /// expects.
    /// </summary>
    public static List<SkinData> ReadSkinData(string path)
    {

        List<SkinData> listData = new List<SkinData>();
        TextAsset xmlListData = new TextAsset();
        // If no asset exists at the path, the cast yields null and reading text below throws
        // NullReferenceException; an asset of another type makes the cast throw
        // InvalidCastException.
        xmlListData = (TextAsset)Resources.Load(path);

        SecurityParser xmlParser = new SecurityParser();
        // Malformed XML stops the read with an exception before any row is added.
        xmlParser.LoadXml(xmlListData.text);

        // Only the root's direct children are visited; nested elements are never read.
        foreach (SecurityElement tableElement in xmlParser.ToXml().Children)
        {
            // The tag comparison is ordinal and case-sensitive, so a "Table" element is skipped.
            if (tableElement.Tag.Equals("table"))
            {
                SkinData skinInfo = new SkinData();
                // A missing numeric attribute makes Attribute return null and int.Parse throw,
                // which aborts the whole read; non-numeric text throws FormatException.
                skinInfo.SkinID = int.Parse(tableElement.Attribute("SkinID"));
                skinInfo.UnlockType = tableElement.Attribute("UnlockType");
                skinInfo.Price = int.Parse(tableElement.Attribute("Price"));
                skinInfo.UnlockConditions = int.Parse(tableElement.Attribute("UnlockConditions"));
                skinInfo.SkinName = tableElement.Attribute("SkinName");
                skinInfo.Description = tableElement.Attribute("Description");
                skinInfo.SkinType = tableElement.Attribute("SkinType");
                skinInfo.TaskFinish = tableElement.Attribute("TaskFinish");
                skinInfo.UnlockStatus = tableElement.Attribute("UnlockStatus");
                // String fields keep the attribute text as is; an absent attribute leaves the
                // field null rather than empty.
                skinInfo.NewItem = tableElement.Attribute("NewItem");

                // The struct is copied into the list, so changing an element later means reading
                // it, changing the copy and storing it back.
                listData.Add(skinInfo);
            }
        }

        // Logged once per call, after parsing finishes.
        Debug.Log("XmlReader:ReadSkinData is reading...");

        return listData;
    }

    public static List<ItemData> ReadItemData(string path)
    {

        List<ItemData> listData = new List<ItemData>();
        // Same load and parse steps as ReadSkinData, with the same failure cases for a missing
        // asset or attribute.
        TextAsset xmlListData = new TextAsset();
        xmlListData = (TextAsset)Resources.Load(path);

        SecurityParser xmlParser = new SecurityParser();
        xmlParser.LoadXml(xmlListData.text);
        foreach (SecurityElement tableElement in xmlParser.ToXml().Children)
        {
            if (tableElement.Tag.Equals("table"))
            {
                ItemData itemInfo = new ItemData();
                // The row key comes from the level attribute; there is no attribute named index.
                itemInfo.index = int.Parse(tableElement.Attribute("level"));
                // item1 through item20 land at indices 0 through 19, and all twenty attributes
                // must be present on every row.
                itemInfo.items = new int[20];
                itemInfo.items[0] = int.Parse(tableElement.Attribute("item1"));
                itemInfo.items[1] = int.Parse(tableElement.Attribute("item2"));
                itemInfo.items[2] = int.Parse(tableElement.Attribute("item3"));
                itemInfo.items[3] = int.Parse(tableElement.Attribute("item4"));
                itemInfo.items[4] = int.Parse(tableElement.Attribute("item5"));
                itemInfo.items[5] = int.Parse(tableElement.Attribute("item6"));
                itemInfo.items[6] = int.Parse(tableElement.Attribute("item7"));
                itemInfo.items[7] = int.Parse(tableElement.Attribute("item8"));
                itemInfo.items[8] = int.Parse(tableElement.Attribute("item9"));
                itemInfo.items[9] = int.Parse(tableElement.Attribute("item10"));
                itemInfo.items[10] = int.Parse(tableElement.Attribute("item11"));
                itemInfo.items[11] = int.Parse(tableElement.Attribute("item12"));
                itemInfo.items[12] = int.Parse(tableElement.Attribute("item13"));
                itemInfo.items[13] = int.Parse(tableElement.Attribute("item14"));
                itemInfo.items[14] = int.Parse(tableElement.Attribute("item15"));
                itemInfo.items[15] = int.Parse(tableElement.Attribute("item16"));
                itemInfo.items[16] = int.Parse(tableElement.Attribute("item17"));
                itemInfo.items[17] = int.Parse(tableElement.Attribute("item18"));
                itemInfo.items[18] = int.Parse(tableElement.Attribute("item19"));
                itemInfo.items[19] = int.Parse(tableElement.Attribute("item20"));

                listData.Add(itemInfo);
            }
        }
        Debug.Log("XmlReader:ReadItemData is reading...");
        return listData;
    }

    public static List<LevelData> ReadLevelData(string path)
    {

        List<LevelData> listData = new List<LevelData>();
        TextAsset xmlListData = new TextAsset();
        xmlListData = (TextAsset)Resources.Load(path);

        SecurityParser xmlParser = new SecurityParser();
        xmlParser.LoadXml(xmlListData.text);

        foreach (SecurityElement tableElement in xmlParser.ToXml().Children)
        {
            if (tableElement.Tag.Equals("table"))
            {
                LevelData curData = new LevelData();
                curData.level = int.Parse(tableElement.Attribute("level"));
                curData.targetCount = int.Parse(tableElement.Attribute("targetCount"));
                curData.itemColorId = int.Parse(tableElement.Attribute("itemColorId"));
                curData.clearColorID = int.Parse(tableElement.Attribute("clearColorID"));
                curData.cylinderColorID = int.Parse(tableElement.Attribute("cylinderColorID"));
                // sum is stored as given and is not checked against the weights.
                curData.sum = int.Parse(tableElement.Attribute("sum"));
                // weight1 through weight20 fill indices 0 through 19, the same layout as the items
                // array in ReadItemData.
                curData.weights = new int[20];
                curData.weights[0] = int.Parse(tableElement.Attribute("weight1"));
                curData.weights[1] = int.Parse(tableElement.Attribute("weight2"));
                curData.weights[2] = int.Parse(tableElement.Attribute("weight3"));
                curData.weights[3] = int.Parse(tableElement.Attribute("weight4"));
                curData.weights[4] = int.Parse(tableElement.Attribute("weight5"));
                curData.weights[5] = int.Parse(tableElement.Attribute("weight6"));
                curData.weights[6] = int.Parse(tableElement.Attribute("weight7"));
                curData.weights[7] = int.Parse(tableElement.Attribute("weight8"));
                curData.weights[8] = int.Parse(tableElement.Attribute("weight9"));
                curData.weights[9] = int.Parse(tableElement.Attribute("weight10"));
                curData.weights[10] = int.Parse(tableElement.Attribute("weight11"));
                curData.weights[11] = int.Parse(tableElement.Attribute("weight12"));
                curData.weights[12] = int.Parse(tableElement.Attribute("weight13"));
                curData.weights[13] = int.Parse(tableElement.Attribute("weight14"));
                curData.weights[14] = int.Parse(tableElement.Attribute("weight15"));
                curData.weights[15] = int.Parse(tableElement.Attribute("weight16"));
                curData.weights[16] = int.Parse(tableElement.Attribute("weight17"));
                curData.weights[17] = int.Parse(tableElement.Attribute("weight18"));
                curData.weights[18] = int.Parse(tableElement.Attribute("weight19"));
                curData.weights[19] = int.Parse(tableElement.Attribute("weight20"));

                listData.Add(curData);
            }
        }
        Debug.Log("XmlReader:ReadLevelDatais reading...");
        return listData;
    }

    public static List<EndlessData> ReadEndlessData(string path)
    {
        List<EndlessData> listData = new List<EndlessData>();
        TextAsset xmlListData = new TextAsset();
        xmlListData = (TextAsset)Resources.Load(path);
        SecurityParser xmlParser = new SecurityParser();
        xmlParser.LoadXml(xmlListData.text);

        foreach (SecurityElement tableElement in xmlParser.ToXml().Children)
        {
            if (tableElement.Tag.Equals("table"))
            {
                EndlessData curData = new EndlessData();
                curData.id = int.Parse(tableElement.Attribute("id"));
                // Ten slots, one per fixed score attribute: weights[0] takes score20 and
                // weights[9] takes score3000, so each index is the attribute's position in the
                // list below.
                curData.weights = new int[10];
                curData.weights[0] = int.Parse(tableElement.Attribute("score20"));
                curData.weights[1] = int.Parse(tableElement.Attribute("score50"));
                curData.weights[2] = int.Parse(tableElement.Attribute("score100"));
                curData.weights[3] = int.Parse(tableElement.Attribute("score180"));
                curData.weights[4] = int.Parse(tableElement.Attribute("score250"));
                curData.weights[5] = int.Parse(tableElement.Attribute("score350"));
                curData.weights[6] = int.Parse(tableElement.Attribute("score500"));
                curData.weights[7] = int.Parse(tableElement.Attribute("score800"));
                curData.weights[8] = int.Parse(tableElement.Attribute("score1500"));
                curData.weights[9] = int.Parse(tableElement.Attribute("score3000"));

                listData.Add(curData);
            }
        }
        Debug.Log("XmlReader:ReadEndlessData is reading...");
        return listData;
    }

}
