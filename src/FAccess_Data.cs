/*
 * Keeps a growing list of EFProperty records for each integer id, adding a record each time the id
 * is added. Lookups go either by id, reading the newest record, or by field value, scanning the
 * first record of every id.
 */
using System;
using System.Collections.Generic;

public class FAccess_Data
{
    private Dictionary<int, List<EFProperty>> m_Data = new Dictionary<int, List<EFProperty>>();

    /// <summary>
    /// Returns true whenever the id is present, even if its list is empty or null, in which case
    /// data stays null. Otherwise data is the last-added record.
    /// </summary>
    public bool GetProperty(int id, ref EFProperty data)
    {
        List<EFProperty> list = null;
        data = null;
        if (m_Data.TryGetValue(id, out list))
        {
            if (list != null && list.Count > 0)
            {
                data = list[list.Count - 1];
            }
            return true;
        }
        return false;
    }

    public bool GetProperty(int id, ref List<EFProperty> data)
    {
        if (m_Data.TryGetValue(id, out data))
        {
            return true;
        }
        return false;
    }

    //判断数据中是否存在此属性
    public bool HasProperty(int aid)
    {
        if (m_Data.ContainsKey(aid))
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// A repeated id appends another blank record instead of replacing the old one, so after two
    /// calls the id holds two entries and GetProperty returns the second.
    /// </summary>
    public void AddProperty(int id)
    {
        if (!m_Data.ContainsKey(id))
        {
            List<EFProperty> pl = new List<EFProperty>();
            pl.Add(new EFProperty());
            m_Data.Add(id, pl);
        }
        else
        {
            m_Data[id].Add(new EFProperty());
        }
    }


    public T GetAccessPropValue<T>(int aid, string prop)
    {
        T rt = default(T);
        EFProperty pt = null;
        if (GetProperty(aid, ref pt))
        {
            return pt.GetValue<T>(prop);
        }
        return rt;
    }

    /// <summary>
    /// Compares only each id's first record, not its newest, and returns null rather than an empty
    /// list when no id matches.
    /// </summary>
    public List<int> GetProperty<T>(string fieldn_, T value_)
    {
        List<int> idlist = null;
        foreach (KeyValuePair<int, List<EFProperty>> kv in m_Data)
        {
            if (kv.Value.Count > 0 && kv.Value[0] != null)
            {
                T tv = kv.Value[0].GetValue<T>(fieldn_);
                if (EqualityComparer<T>.Default.Equals(tv,value_))
                {
                    if (idlist == null)
                    {
                        idlist = new List<int>();
                    }
                    idlist.Add(kv.Key);
                }
            }
        }
        return idlist;
    }
}
