// Stand-in for Easy Save 3's ES3Writer and ES3Reader: an ES3Type writes an object's properties into
// a JSON object and reads them back in the order they were saved.
using System;
using System.Collections.Generic;
using ES3Internal;
using Newtonsoft.Json.Linq;

public class ES3Writer
{
    internal readonly JObject json = new JObject();

    internal ES3Writer() { }

    public void WriteProperty(string name, object value, ES3Type type) => json[name] = Write(value, type);

    /// <summary>A private field of the object (or of a base class), written with its field type's ES3Type.</summary>
    public void WritePrivateField(string name, object objectContainingField)
    {
        var field = ES3TypeMgr.Field(objectContainingField.GetType(), name);
        WriteProperty(name, field.GetValue(objectContainingField), ES3TypeMgr.GetOrCreateES3Type(field.FieldType));
    }

    internal static JToken Write(object value, ES3Type type) =>
        value == null ? JValue.CreateNull() : (type ?? ES3TypeMgr.GetOrCreateES3Type(value.GetType())).Write(value);
}

public class ES3Reader
{
    readonly JObject json;
    JToken current;

    internal ES3Reader(JObject json) { this.json = json; }

    /// <summary>The names of the saved properties, in order; each Read reads the current one.</summary>
    public IEnumerable<string> Properties
    {
        get
        {
            foreach (JProperty property in json.Properties())
            {
                current = property.Value;
                yield return property.Name;
            }
        }
    }

    public T Read<T>() => Read<T>(null);

    public T Read<T>(ES3Type type) => (T)Read(current, type ?? ES3TypeMgr.GetOrCreateES3Type(typeof(T)));

    /// <summary>Nothing to step over: the next property is taken by Properties.</summary>
    public void Skip() { }

    public object SetPrivateField(string name, object value, object objectContainingField)
    {
        ES3TypeMgr.Field(objectContainingField.GetType(), name).SetValue(objectContainingField, value);
        return objectContainingField;
    }

    internal static object Read(JToken token, ES3Type type)
    {
        if (token == null || token.Type == JTokenType.Null) return type.type.IsValueType ? Activator.CreateInstance(type.type) : null;
        return type.Read(token);
    }
}
