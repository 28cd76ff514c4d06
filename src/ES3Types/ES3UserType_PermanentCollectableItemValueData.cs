/*
 * Serializes PermanentCollectableItemValueData for ES3 as three string members: Id, Name and
 * ItemId. Each is written under its own name with the built-in string serializer and read back by
 * matching the stored name, with unknown names skipped. Creating from data goes through a fresh
 * instance filled by the same loop. The array class reuses this serializer for arrays of the type.
 */
using UnityEngine;
using UnityEngine.Scripting;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("Id", "Name", "ItemId")]
    public class ES3UserType_PermanentCollectableItemValueData : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_PermanentCollectableItemValueData() : base(typeof(WELVAZA.PermanentCollectableItemValueData))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.PermanentCollectableItemValueData)obj;

            // The names written here are the keys in the saved data. They must stay identical to
            // the case labels below, or the value is skipped on load.
            writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
            writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
            writer.WriteProperty("ItemId", instance.ItemId, ES3Type_string.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.PermanentCollectableItemValueData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "Id":
                        instance.Id = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "Name":
                        instance.Name = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "ItemId":
                        instance.ItemId = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    // Skipping unknown names lets data with extra properties still load.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // Members missing from the data keep whatever the parameterless constructor gives
            // them.
            var instance = new WELVAZA.PermanentCollectableItemValueData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_PermanentCollectableItemValueDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_PermanentCollectableItemValueDataArray() : base(typeof(WELVAZA.PermanentCollectableItemValueData[]), ES3UserType_PermanentCollectableItemValueData.Instance)
        {
            Instance = this;
        }
    }
}
