/*
 * Saves AdaptationNodeStateList for ES3 by writing its private _items, _size and _version fields
 * by name and restoring them the same way. _items is stored as an AdaptationNodeState array, and
 * _size and _version are stored as separate integers. Loading constructs a new list object and
 * overwrites those fields on it. The array class wraps this serializer as its element type.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("_items", "_size", "_version")]
    public class ES3UserType_AdaptationNodeStateList : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeStateList() : base(typeof(WELVAZA.AdaptationNodeStateList))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.AdaptationNodeStateList)obj;

            // The three names must match private fields of AdaptationNodeStateList exactly. They
            // are written and read independently, so _size is restored as stored and not
            // recomputed from _items.
            writer.WritePrivateField("_items", instance);
            writer.WritePrivateField("_size", instance);
            writer.WritePrivateField("_version", instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.AdaptationNodeStateList)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "_items":
                        // Each SetPrivateField result replaces the local instance before the next
                        // stored name is handled.
                        instance = (WELVAZA.AdaptationNodeStateList)reader.SetPrivateField("_items", reader.Read<WELVAZA.AdaptationNodeState[]>(), instance);
                        break;
                    case "_size":
                        instance = (WELVAZA.AdaptationNodeStateList)reader.SetPrivateField("_size", reader.Read<System.Int32>(), instance);
                        break;
                    case "_version":
                        instance = (WELVAZA.AdaptationNodeStateList)reader.SetPrivateField("_version", reader.Read<System.Int32>(), instance);
                        break;
                    default:
                        // Unknown stored names are skipped so that the rest of the list still
                        // loads.
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new WELVAZA.AdaptationNodeStateList();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_AdaptationNodeStateListArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeStateListArray() : base(typeof(WELVAZA.AdaptationNodeStateList[]), ES3UserType_AdaptationNodeStateList.Instance)
        {
            Instance = this;
        }
    }
}
