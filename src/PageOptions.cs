/*
 * Holds named values in a dictionary and reads them back with lenient conversions, falling back to
 * a default when a key is missing or a value won't convert.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

/// <summary>
/// Values handed to a page when it is shown (ids, the slide to open, data); kept in the page
/// history so going back shows the page as it was.
/// </summary>
public class PageOptions
{
    private Dictionary<string, object> _values = new Dictionary<string, object>();

    public string Slide { get; set; }
    public string SlideWithHierarchyName { get; set; }
    public JObject Data { get; set; }

    public static PageOptions GetInstance(string key, object value)
    {
        return new PageOptions().Add(key, value);
    }

    public PageOptions Add(string key, object value)
    {
        // Indexer assignment: adding an existing key replaces its value instead of throwing.
        _values[key] = value;
        return this;
    }

    public PageOptions SetData(JObject data)
    {
        Data = data;
        return this;
    }

    public bool Has(string key)
    {
        return _values.ContainsKey(key);
    }

    public object GetObject(string key, object defaultValue = null)
    {
        object value;
        return _values.TryGetValue(key, out value) ? value : defaultValue;
    }

    public string GetString(string key, string defaultValue = null)
    {
        object value = GetObject(key);
        // A key stored with a null value returns defaultValue, the same as a missing key.
        return value != null ? value.ToString() : defaultValue;
    }

    public int GetInt(string key, int defaultValue = 0)
    {
        return (int)GetLong(key, defaultValue);
    }

    public long GetLong(string key, long defaultValue = 0)
    {
        object value = GetObject(key);
        if (value == null)
        {
            return defaultValue;
        }
        if (value is JToken)
        {
            return ((JToken)value).ToObject<long>();
        }
        long result;
        if (value is string)
        {
            return long.TryParse((string)value, out result) ? result : defaultValue;
        }
        // Other values go through Convert.ToInt64: a double 2.6 gives 3, and a value that isn't
        // convertible throws.
        return Convert.ToInt64(value);
    }

    public bool GetBool(string key)
    {
        object value = GetObject(key);
        if (value is bool)
        {
            return (bool)value;
        }
        bool result;
        // Anything not a bool is parsed from its text: "true" or "True" gives true, while "1",
        // null or a missing key give false.
        return value != null && bool.TryParse(value.ToString(), out result) && result;
    }
}
