/*
 * Reads a data table from Resources once for each row type and caches it for the rest of the
 * process. Single-row lookups are then answered from that cached table.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BlackHole.Tools
{
    // Data tables: Resources/Json/<T>.json, an object of rows keyed by ID, read once.
    public static class JsonTools
    {
        /// <summary>
        /// Keyed by row type. Each value is the Dictionary&lt;string, T&gt; for that type, so
        /// callers of the same type share one dictionary.
        /// </summary>
        private static readonly Dictionary<Type, object> s_Tables = new Dictionary<Type, object>();

        public static Dictionary<string, T> LoadAllJsonData<T>()
        {
            object table;
            if (!s_Tables.TryGetValue(typeof(T), out table))
            {
                TextAsset asset = Resources.Load<TextAsset>("Json/" + typeof(T).Name);
                if (asset == null)
                {
                    Debug.LogError("JsonTools: no table Json/" + typeof(T).Name);
                    // A missing asset is not cached, so each later call logs again, tries again
                    // and gets a new empty table.
                    return new Dictionary<string, T>();
                }
                // JSON whose top level is null deserializes to null, so it is stored as an empty
                // table instead.
                table = JsonConvert.DeserializeObject<Dictionary<string, T>>(asset.text) ?? new Dictionary<string, T>();
                s_Tables[typeof(T)] = table;
            }
            return (Dictionary<string, T>)table;
        }

        public static T LoadJsonData<T>(string key)
        {
            T data;
            LoadAllJsonData<T>().TryGetValue(key, out data);
            // A key that isn't in the table leaves data at default(T), which is null for these row
            // classes.
            return data;
        }
    }
}
