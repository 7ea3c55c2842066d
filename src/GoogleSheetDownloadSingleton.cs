/*
 * Holds one lazily created instance per T and a list of K rows loaded from the JSON file at
 * JsonPath. SynchGoogleSheet instead downloads the sheet at GoogleSheetPath and parses it as CSV.
 * It turns each row after the header into a K through the subclass's Resolve, optionally writes
 * the list back to JsonPath, and then calls OnResolveEnd.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

public abstract class GoogleSheetDownloadSingleton<T, K> : IGoogleDownload
    where T : IGoogleDownload, new()
    where K : class
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            // The instance is created and initialized only on first access; later calls reuse the
            // stored object.
            if (_Instance == null)
            {
                _Instance = new T();
                _Instance.Init();
            }
            return _Instance;
        }
    }

    private List<K> _data;

    public List<K> DB
    {
        get
        {
            // A null list, such as after a missing JSON file, makes every access rerun Init and
            // log the error again.
            if (_data == null)
                Init();
            return _data;
        }
    }

    public virtual void Init()
    {
        _data = LoadJsonConfig();
    }

    private List<K> LoadJsonConfig()
    {
       
        if (!File.Exists(JsonPath))
        {
            Debug.LogError("路径不存在 ： " + JsonPath);

            return null;
        }

        string json;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            {
                // File.Exists passed, so the file is in the virtual file system and reads synchronously.
                json = File.ReadAllText(JsonPath);
            }
        }
        else
        {
            json = File.ReadAllText(JsonPath);
        }
        return JsonMapper.ToObject<List<K>>(json);
    }

    protected abstract K Resolve(string[] pItem);


    
    protected bool writeJson = false;//是否在同步表格时顺便生成json文件

    public void SynchGoogleSheet()
    {
        string[][] data = LoadFromWeb(GoogleSheetPath);
        if (data == null)
            return;

        // This replaces any list loaded from JSON. Rows that Resolve maps to null are dropped, so
        // the list can be shorter than the sheet.
        _data = new List<K>();

        for (int i = 1; i < data.Length; i++) //排除第一行 第0位不取出来
        {
            K item = Resolve(data[i]);
            if (item != null)
                _data.Add(item);
        }

       
      
        if (writeJson)
        {
            string data2 = JsonMapper.ToJson(_data);//LitJson  formatted lead to exception so formatted set to false
            File.WriteAllText(JsonPath, data2);
        }
     

        OnResolveEnd();
    }

    protected virtual void OnResolveEnd()
    {

    }




    public abstract string JsonPath { get; }


    protected virtual string[][] LoadFromWeb(string url)
    {
        WWW load = new WWW(url);
        string[][] grid = null;

        Debug.LogError("开始下载表格数据");

        // This spins until the request finishes and blocks the caller. On error the grid stays
        // null, so SynchGoogleSheet returns early and keeps its previous list.
        while (!load.isDone) { }
        if (load.error == null)
        {
            Debug.LogError("表格数据下载成功");

            grid = CsvParser2.Parse(load.text);
        }
        else
        {
            Debug.LogError("表格数据下载失败 需要小飞机全局翻墙!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }


        return grid;
    }

    public abstract string GoogleSheetPath { get; }
}
