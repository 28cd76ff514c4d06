/*
 * Persists AdaptationNodeStateDictionary for ES3 as two private lists, keyData holding strings and
 * valueData holding AdaptationNodeState, and not as a dictionary. Both lists are written and read
 * by private field name. Reading fills a freshly constructed instance and skips names it does not
 * know. The array class reuses this serializer for each element.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Collections.Generic;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("keyData", "valueData")]
    public class ES3UserType_AdaptationNodeStateDictionary : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeStateDictionary() : base(typeof(WELVAZA.AdaptationNodeStateDictionary))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.AdaptationNodeStateDictionary)obj;

            // Keys and values are stored as two separate private lists. Both strings must match
            // the field names of the target type, as must the read cases below.
            writer.WritePrivateField("keyData", instance);
            writer.WritePrivateField("valueData", instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.AdaptationNodeStateDictionary)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "keyData":
                        // The local instance is replaced by what SetPrivateField returns, and the
                        // other list case then writes to that object.
                        instance = (WELVAZA.AdaptationNodeStateDictionary)reader.SetPrivateField("keyData", reader.Read<System.Collections.Generic.List<System.String>>(), instance);
                        break;
                    case "valueData":
                        instance = (WELVAZA.AdaptationNodeStateDictionary)reader.SetPrivateField("valueData", reader.Read<System.Collections.Generic.List<WELVAZA.AdaptationNodeState>>(), instance);
                        break;
                    default:
                        // Unrecognised names are skipped so the remaining fields still load.
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new WELVAZA.AdaptationNodeStateDictionary();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_AdaptationNodeStateDictionaryArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeStateDictionaryArray() : base(typeof(WELVAZA.AdaptationNodeStateDictionary[]), ES3UserType_AdaptationNodeStateDictionary.Instance)
        {
            Instance = this;
        }
    }
}
