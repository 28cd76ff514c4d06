/*
 * Serializes AdaptationTrialData for ES3 through four public members: two strings and two integer
 * counts. WriteObject stores each member under its own name with a fixed built-in serializer.
 * ReadObject reads back whatever names are present, matching on the same strings. The
 * parameterless ReadObject creates a new instance and delegates to the filling overload, and the
 * array class reuses this serializer through its static Instance.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("TrialId", "TrialName", "CorrectAnswerAmount", "AnswerAmount")]
    public class ES3UserType_AdaptationTrialData : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationTrialData() : base(typeof(WELVAZA.AdaptationTrialData))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.AdaptationTrialData)obj;

            // These property names are the keys in the saved data. Renaming one without changing
            // the matching read case leaves that value unread on load, because the default case
            // skips it.
            writer.WriteProperty("TrialId", instance.TrialId, ES3Type_string.Instance);
            writer.WriteProperty("TrialName", instance.TrialName, ES3Type_string.Instance);
            writer.WriteProperty("CorrectAnswerAmount", instance.CorrectAnswerAmount, ES3Type_int.Instance);
            writer.WriteProperty("AnswerAmount", instance.AnswerAmount, ES3Type_int.Instance);
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.AdaptationTrialData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    // Values are read with the same string and int serializers used when writing,
                    // so the stored types line up.
                    case "TrialId":
                        instance.TrialId = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "TrialName":
                        instance.TrialName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "CorrectAnswerAmount":
                        instance.CorrectAnswerAmount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AnswerAmount":
                        instance.AnswerAmount = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // Members not present in the data keep the values given by the parameterless
            // constructor.
            var instance = new WELVAZA.AdaptationTrialData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_AdaptationTrialDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationTrialDataArray() : base(typeof(WELVAZA.AdaptationTrialData[]), ES3UserType_AdaptationTrialData.Instance)
        {
            Instance = this;
        }
    }
}
