// Stand-in for Easy Save 3's built-in types that the project's ES3UserType_* classes name.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ES3Types
{
    public class ES3Type_string : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_string() : base(typeof(string)) { Instance = this; }
        internal override JToken Write(object obj) => new JValue((string)obj);
        internal override object Read(JToken token) => (string)token;
    }

    public class ES3Type_int : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_int() : base(typeof(int)) { Instance = this; }
        internal override JToken Write(object obj) => new JValue((int)obj);
        internal override object Read(JToken token) => (int)token;
    }

    public class ES3Type_float : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_float() : base(typeof(float)) { Instance = this; }
        internal override JToken Write(object obj) => new JValue((float)obj);
        internal override object Read(JToken token) => (float)token;
    }

    public class ES3Type_bool : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_bool() : base(typeof(bool)) { Instance = this; }
        internal override JToken Write(object obj) => new JValue((bool)obj);
        internal override object Read(JToken token) => (bool)token;
    }

    /// <summary>Round-trip text ("o"), so the ticks and the kind come back as saved.</summary>
    public class ES3Type_DateTime : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_DateTime() : base(typeof(DateTime)) { Instance = this; }
        internal override JToken Write(object obj) => new JValue(((DateTime)obj).ToString("o", CultureInfo.InvariantCulture));
        internal override object Read(JToken token) => DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
    }

    public class ES3Type_Vector3 : ES3Type
    {
        public static ES3Type Instance;
        public ES3Type_Vector3() : base(typeof(Vector3)) { Instance = this; }
        internal override JToken Write(object obj)
        {
            var v = (Vector3)obj;
            return new JObject { ["x"] = v.x, ["y"] = v.y, ["z"] = v.z };
        }
        internal override object Read(JToken token) => new Vector3((float)token["x"], (float)token["y"], (float)token["z"]);
    }

    public class ES3Type_DateTimeArray : ES3ArrayType
    {
        public static ES3Type Instance;
        public ES3Type_DateTimeArray() : base(typeof(DateTime[]), ES3Type_DateTime.Instance) { Instance = this; }
    }

    public class ES3Type_StringArray : ES3ArrayType
    {
        public static ES3Type Instance;
        public ES3Type_StringArray() : base(typeof(string[]), ES3Type_string.Instance) { Instance = this; }
    }
}
