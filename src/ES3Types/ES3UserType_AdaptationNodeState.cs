/*
 * Serializes AdaptationNodeState for ES3, mixing private fields reached by name with one public
 * list property. WriteObject stores six private fields through WritePrivateField and stores the
 * trial performance list through a serializer resolved from its generic type. ReadObject walks the
 * stored names and routes each one back to the same field. The overload without an object builds a
 * fresh node state and fills it through the other overload, and the array class wraps this
 * serializer as its element type.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Collections.Generic;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("_nodeId", "_correctAnswerAmount", "_answerAmount", "_trialAmount", "_progressValue", "_trialData", "LatestTrialPerformances")]
    public class ES3UserType_AdaptationNodeState : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeState() : base(typeof(WELVAZA.AdaptationNodeState))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.AdaptationNodeState)obj;

            // These strings must match the private field names of AdaptationNodeState exactly,
            // both here and in the read cases, because the fields are looked up by name and not
            // through the compiler.
            writer.WritePrivateField("_nodeId", instance);
            writer.WritePrivateField("_correctAnswerAmount", instance);
            writer.WritePrivateField("_answerAmount", instance);
            writer.WritePrivateField("_trialAmount", instance);
            writer.WritePrivateField("_progressValue", instance);
            writer.WritePrivateField("_trialData", instance);
            // The list has no fixed serializer instance, so one is looked up or created from the
            // list type on every write.
            writer.WriteProperty("LatestTrialPerformances", instance.LatestTrialPerformances, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.TrialPerformance>), true));
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.AdaptationNodeState)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "_nodeId":
                        // SetPrivateField hands back an object that replaces the local instance,
                        // so each later case works on that returned object.
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_nodeId", reader.Read<System.String>(), instance);
                        break;
                    case "_correctAnswerAmount":
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_correctAnswerAmount", reader.Read<System.Int32>(), instance);
                        break;
                    case "_answerAmount":
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_answerAmount", reader.Read<System.Int32>(), instance);
                        break;
                    case "_trialAmount":
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_trialAmount", reader.Read<System.Int32>(), instance);
                        break;
                    case "_progressValue":
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_progressValue", reader.Read<System.Single>(), instance);
                        break;
                    case "_trialData":
                        instance = (WELVAZA.AdaptationNodeState)reader.SetPrivateField("_trialData", reader.Read<System.Collections.Generic.Dictionary<System.String, WELVAZA.AdaptationTrialData>>(), instance);
                        break;
                    case "LatestTrialPerformances":
                        instance.LatestTrialPerformances = reader.Read<System.Collections.Generic.List<WELVAZA.TrialPerformance>>();
                        break;
                    // A stored name with no matching case is skipped and does not fail the load.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // A node state built by the parameterless constructor is filled in place. Any field
            // absent from the data keeps its constructor value.
            var instance = new WELVAZA.AdaptationNodeState();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_AdaptationNodeStateArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_AdaptationNodeStateArray() : base(typeof(WELVAZA.AdaptationNodeState[]), ES3UserType_AdaptationNodeState.Instance)
        {
            Instance = this;
        }
    }
}
