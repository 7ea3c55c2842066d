using System;
using System.IO;
using UnityEngine;
using ZenmeNia;

public class CardItemData
{
    public string path;
    public string cardPath;
    public DateTime time;
    public int score;
    public WeddingResultType result;

    public CardItemData()
    {
        
    }
    

    public string GetLoadPath()
    {
       string localSavePath = LocalPathProtocalHeader() +  Path.Combine(Application.persistentDataPath, "wedding_card");
       return Path.Combine(localSavePath, path);
    }
    
    public string GetCardPath()
    {
        string localSavePath = LocalPathProtocalHeader() + Path.Combine(Application.persistentDataPath, "wedding_card");
        return Path.Combine(localSavePath, cardPath);
    }

    /// <summary>
    /// Scheme prefix that turns the local file path into a URL the WWW loader in CardImageControl
    /// can read; both path getters prepend it.
    /// </summary>
    public static string LocalPathProtocalHeader()
    {
        return "file://";
    }
}
