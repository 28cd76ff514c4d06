/*
 * Saves and loads ActionEnergyData through the ES3 serializer by writing its two float properties
 * under fixed names and reading them back by name. A second class registers the matching array
 * type and reuses the element serializer through its static Instance.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("CurrentEnergy", "MaxEnergy")]
    public class ES3UserType_ActionEnergyData : ES3ObjectType
    {
        /// <summary>
        /// Set by the constructor. The array type below reads it when that type is built, so this
        /// type has to be constructed first or the array type gets a null element type.
        /// </summary>
        public static ES3Type Instance;

        public ES3UserType_ActionEnergyData() : base(typeof(WELVAZA.ActionEnergyData))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.ActionEnergyData)obj;

            writer.WriteProperty("CurrentEnergy", instance.CurrentEnergy, ES3Type_float.Instance);
            writer.WriteProperty("MaxEnergy", instance.MaxEnergy, ES3Type_float.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.ActionEnergyData)obj;
            // Each stored name is matched against the cases. A member whose name is absent from
            // the data keeps the value the instance already had.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "CurrentEnergy":
                        instance.CurrentEnergy = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "MaxEnergy":
                        instance.MaxEnergy = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    // Unknown names are skipped so that data holding extra properties still loads.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new WELVAZA.ActionEnergyData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_ActionEnergyDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_ActionEnergyDataArray() : base(typeof(WELVAZA.ActionEnergyData[]), ES3UserType_ActionEnergyData.Instance)
        {
            Instance = this;
        }
    }
}
