/*
 * Loads five JSON tables from Resources at startup into memory and serves typed lookups by table
 * name, row id and column key. Awake publishes the component through the static Instance, then
 * Start launches a coroutine that reads each table asynchronously, parses it with MiniJSON and
 * turns it into nested dictionaries. The ready flag is set only after the last table is stored.
 * Every public getter walks table, then row, then key through the private lookups, which return
 * null on any miss, and converts the result, logging and returning a sentinel when the conversion
 * throws. Callers should poll IsInited before reading, because lookups made earlier find no
 * tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class DatabaseManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, Instance returns the one whose Awake ran
    /// last.
    /// </summary>
    private static DatabaseManager instance;

    /// <summary>
    /// Table name -&gt; row id -&gt; column key -&gt; parsed JSON value; filled once per table by
    /// LoadAllTables and only read afterwards.
    /// </summary>
    private Dictionary<string, Dictionary<string, Dictionary<string, object>>> database = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();

    public static DatabaseManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    private void Start()
    {
        StartCoroutine(LoadAllTables());
    }

    /// <summary>
    /// Loads tables in list order and yields on each request, so later tables arrive in later
    /// frames; a name listed twice would make database.Add throw.
    /// </summary>
    private IEnumerator LoadAllTables()
    {
        List<string> databases = new List<string>()
        {
            "skills",
            "turrets",
            "enemies",
            "levels",
            "tutorial_buy"
        };

        for (int i = 0; i < databases.Count; ++i)
        {
            ResourceRequest rr = Resources.LoadAsync(string.Format("Database/{0}", databases[i]));
            yield return rr;
            byte[] tableBytes = ((TextAsset)rr.asset).bytes;
            string tableStr = StringHelper.BytesToString(tableBytes, 0, tableBytes.Length);
            database.Add(databases[i], HandleSingleTable(tableStr));
        }

        // Set only after the loop finishes, so true means every listed table is present.
        isInited = true;
    }

    //获得一个表；格式为 id -> key -> value
    private Dictionary<string, Dictionary<string, object>> HandleSingleTable(string text)
    {
        // Expects a JSON array of arrays: the first inner array is the header, and each later one
        // is a row whose first cell is its id.
        Dictionary<string, Dictionary<string, object>> table = new Dictionary<string, Dictionary<string, object>>();

        List<object> rows = (List<object>)Json.Deserialize(text);
        List<List<object>> tableAsList = new List<List<object>>();
        for (int i = 0; i < rows.Count; ++i)
        {
            tableAsList.Add((List<object>)rows[i]);
        }

        // An empty array yields an empty table instead of failing on the header lookup below.
        if (tableAsList.Count == 0)
        {
            return table;
        }
            
        //首先得到Key
        List<string> keys = new List<string>();
        for (int i = 0; i < tableAsList[0].Count; ++i)
        {
            string keyString = tableAsList[0][i].ToString();
            // Drops everything from the first parenthesis on, so a header cell "Atk(x)" becomes
            // the key "Atk"; cells without one are kept whole.
            int start = keyString.IndexOf("(");
            keys.Add(start == -1 ? keyString : keyString.Substring(0, start));
        }
            
        //更新值的信息
        for (int i = 1; i < tableAsList.Count; ++i)
        {
            Dictionary<string, object> row = new Dictionary<string, object>();
            for (int j = 0; j < keys.Count; ++j)
            {
                // Rows shorter than the header get null for the missing trailing columns, so every
                // row holds every key.
                object value = (j > tableAsList[i].Count - 1) ? null : tableAsList[i][j];
                row.Add(keys[j], value);
            }
            // Rows are keyed by the first cell's text, so a number 5 and a string "5" give the
            // same id; a repeated id makes Add throw.
            table.Add(tableAsList[i][0].ToString(), row);
        }
        return table;
    }
        
    private bool isInited = false;

    #region Private
    private void LogTableError(string msg, string table, string id, string key)
    {
        Debug.LogError(string.Format("{0},{1},{2},{3}", msg, table, id, key));
    }

    //获得一个表
    private Dictionary<string, Dictionary<string, object>> getTable(string table)
    {
        Dictionary<string, Dictionary<string, object>> result = null;
        // TryGetValue leaves result null when the name is unknown, and callers treat null as a
        // miss.
        database.TryGetValue(table, out result);
        return result;
    }

    //获得一行
    private Dictionary<string, object> getRow(string table, string id)
    {
        var tableinfo = getTable(table);
        if (tableinfo == null)
        {
            return null;
        }

        Dictionary<string, object> result = null;
        tableinfo.TryGetValue(id, out result);
        return result;
    }

    //获得数据
    private object getData(string table, string id, string key)
    {
        var row = getRow(table, id);
        if (row == null)
        {
            return null;
        }
        object result = null;
        row.TryGetValue(key, out result);
        return result;
    }
    #endregion

    #region Public
    public bool IsInited()
    {
        return isInited;
    }
    //获得整个表
    public Dictionary<string, Dictionary<string, object>> GetWholeTable(string table)
    {
        var result = getTable(table);
        if (result == null)
        {
            Debug.LogError("table error when GetWholeTable" + table);
        }
        return result;
    }

    public Dictionary<string, object> GetRow(string table, string id)
    {
        var row = getRow(table, id);
        if (row == null)
        {
            Debug.LogError("table error when GetRow" + table + "," + id);
        }
        return row;
    }

    public int GetInt(string table, string id, string key)
    {
        object data = getData(table, id, key);
        try
        {
            // Convert.ToInt32 turns null (a missing row or key) into 0 without throwing, and
            // rounds fractional numbers to even, so 2.5 gives 2; only unconvertible values reach
            // the catch and return int.MinValue.
            return System.Convert.ToInt32(data);
        }
        catch
        {
            LogTableError("table error when GetInt", table, id, key);
            return int.MinValue;
        }
    }

    public float GetFloat(string table, string id, string key)
    {
        object data = getData(table, id, key);
        try
        {
            // As with GetInt, a miss yields 0, and only an unconvertible value yields
            // float.MinValue.
            return System.Convert.ToSingle(data);
        }
        catch
        {
            LogTableError("table error when GetFloat", table, id, key);
            return float.MinValue;
        }
    }

    public string GetString(string table, string id, string key)
    {
        object data = getData(table, id, key);
        try
        {
            // A miss leaves data null, so ToString throws, and the catch logs it and returns an
            // empty string.
            return data.ToString();
        }
        catch
        {
            LogTableError("table error when GetString", table, id, key);
            return string.Empty;
        }
    }

    public List<object> GetList(string table, string id, string key)
    {
        object data = getData(table, id, key);
        try
        {
            // Casting null succeeds, so a miss returns null without logging; only a value of
            // another type is logged.
            return (List<object>)data;
        }
        catch 
        {
            LogTableError("table error when GetList", table, id, key);
            return null;
        }
    }
    public Dictionary<string, object> GetDict(string table, string id, string key)
    {
        object data = getData(table, id, key);
        try
        {
            return (Dictionary<string, object>)data;
        }
        catch
        {
            LogTableError("table error when GetDict", table, id, key);
            return null;
        }
    }
    #endregion
}
