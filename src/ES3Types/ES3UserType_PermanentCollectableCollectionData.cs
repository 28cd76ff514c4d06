/*
 * Serializes PermanentCollectableCollectionData for ES3 as a private _id string plus the
 * _itemValues list. The id is reached by name through WritePrivateField and SetPrivateField.
 * _itemValues is accessed directly as a member and saved with a serializer looked up from its list
 * type. Loading creates a new instance, fills whichever of the two names are present and skips any
 * others. The array class wraps this serializer for arrays.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("_id", "_itemValues")]
    public class ES3UserType_PermanentCollectableCollectionData : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_PermanentCollectableCollectionData() : base(typeof(WELVAZA.PermanentCollectableCollectionData))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.PermanentCollectableCollectionData)obj;

            // _id is written by field name, so the string must match the private field in the
            // target type.
            writer.WritePrivateField("_id", instance);
            // _itemValues is written straight from the member. Each of its entries is a
            // PermanentCollectableItemValueData.
            writer.WriteProperty("_itemValues", instance._itemValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<WELVAZA.PermanentCollectableItemValueData>), true));
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.PermanentCollectableCollectionData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "_id":
                        // The object SetPrivateField returns replaces the local instance, which
                        // later cases then use.
                        instance = (WELVAZA.PermanentCollectableCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
                        break;
                    case "_itemValues":
                        instance._itemValues = reader.Read<List<WELVAZA.PermanentCollectableItemValueData>>();
                        break;
                    default:
                        // Names other than the two known ones are skipped so the load continues.
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new WELVAZA.PermanentCollectableCollectionData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_PermanentCollectableCollectionDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_PermanentCollectableCollectionDataArray() : base(typeof(WELVAZA.PermanentCollectableCollectionData[]), ES3UserType_PermanentCollectableCollectionData.Instance)
        {
            Instance = this;
        }
    }
}
