using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Loads each design-data table once, on first request, from Resources/Data/&lt;name&gt;: tab-separated,
/// a row of column names (the first is the id), a row of column types (int, float, string), then one
/// row per id.
/// </summary>
public class FAccess_Loader
{
    private static FAccess_Loader s_Handle;
    private Dictionary<string, FAccess_Data> m_Tables = new Dictionary<string, FAccess_Data>();

    public static FAccess_Loader Handle()
    {
        if (s_Handle == null)
        {
            s_Handle = new FAccess_Loader();
        }
        return s_Handle;
    }

    /// <summary>
    /// A missing or unreadable table gives false and a null data.
    /// </summary>
    public bool GetAccessData(string name, ref FAccess_Data data)
    {
        if (!m_Tables.TryGetValue(name, out data))
        {
            data = Load(name);
            m_Tables.Add(name, data);
        }
        return data != null;
    }

    private static FAccess_Data Load(string name)
    {
        TextAsset ta = Resources.Load("Data/" + name) as TextAsset;
        if (ta == null)
        {
            return null;
        }
        string[] lines = ta.text.Replace("\r", "").Split('\n');
        if (lines.Length < 2)
        {
            return null;
        }
        string[] columns = lines[0].Split('\t');
        string[] types = lines[1].Split('\t');
        FAccess_Data data = new FAccess_Data();
        try
        {
            for (int i = 2; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                int id = int.Parse(cells[0]);
                EFProperty p = null;
                data.AddProperty(id);
                data.GetProperty(id, ref p);
                for (int c = 1; c < columns.Length; c++)
                {
                    if (types[c] == "int")
                    {
                        p.SetValue(columns[c], int.Parse(cells[c]));
                    }
                    else if (types[c] == "float")
                    {
                        p.SetValue(columns[c], float.Parse(cells[c], CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        p.SetValue(columns[c], cells[c]);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Data/" + name + ": " + e.Message);
            return null;
        }
        return data;
    }
}
