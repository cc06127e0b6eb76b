using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using LitJson;

/// <summary>
/// Reads a config bundle into PlayerData.dataConfig. Each TextAsset in the bundle is named after
/// a table field of DataConfig and holds a JSON array of rows keyed by their "tid"; ActionPlayer
/// gathers the rows of one tid into a list. An asset named after another field of DataConfig (the
/// client's own config, guideBattle) holds that field's value. Assets without a matching field are
/// skipped.
/// </summary>
public static class MyResources
{
    public static void Parse(string name, AssetBundle bundle)
    {
        foreach (UnityEngine.Object obj in bundle.LoadAll(typeof(TextAsset)))
        {
            TextAsset asset = (TextAsset)obj;
            FieldInfo field = typeof(DataConfig).GetField(asset.name);
            if (field == null)
            {
                continue;
            }
            if (!typeof(IDictionary).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(PlayerData.dataConfig, JsonMapper.ToObject(asset.text, field.FieldType));
                continue;
            }
            IDictionary table = (IDictionary)field.GetValue(PlayerData.dataConfig);
            Type valueType = field.FieldType.GetGenericArguments()[1];
            bool isList = typeof(IList).IsAssignableFrom(valueType);
            Type rowType = isList ? valueType.GetGenericArguments()[0] : valueType;

            JsonData rows = JsonMapper.ToObject(asset.text);
            for (int i = 0; i < rows.Count; i++)
            {
                string tid = (string)rows[i]["tid"];
                object row = JsonMapper.ToObject(rows[i].ToJson(), rowType);
                if (isList)
                {
                    if (!table.Contains(tid))
                    {
                        table[tid] = Activator.CreateInstance(valueType);
                    }
                    ((IList)table[tid]).Add(row);
                }
                else
                {
                    table[tid] = row;
                }
            }
        }
    }
}
