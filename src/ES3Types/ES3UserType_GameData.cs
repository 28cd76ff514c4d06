/*
 * Saves and restores GameData through ES3: game name, integer locale, current user, API token, the
 * user list, the current player and the list of player infos. Scalars use fixed string and int
 * serializers. The lists and the nested PlayerInfo member get serializers looked up or created
 * from their types at write time. ReadObject matches each stored name to a member and assigns the
 * read value, skipping names it does not know. The parameterless ReadObject builds a new GameData
 * and fills it, and the array class uses this serializer for its elements.
 */
using UnityEngine;
using UnityEngine.Scripting;
using System.Collections.Generic;
using System.Linq;
using ES3Internal;

namespace ES3Types
{
    [UnityEngine.Scripting.Preserve]
    [ES3PropertiesAttribute("GameName", "Locale", "CurrentUser", "ApiToken", "Users", "CurrentPlayer", "PlayerInfos")]
    public class ES3UserType_GameData : ES3ObjectType
    {
        public static ES3Type Instance;

        public ES3UserType_GameData() : base(typeof(WELVAZA.GameData))
        {
            Instance = this;
            priority = 1;
        }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (WELVAZA.GameData)obj;

            writer.WriteProperty("GameName", instance.GameName, ES3Type_string.Instance);
            // Locale is held as an integer, so it round-trips through the int serializer.
            writer.WriteProperty("Locale", instance.Locale, ES3Type_int.Instance);
            writer.WriteProperty("CurrentUser", instance.CurrentUser, ES3Type_string.Instance);
            writer.WriteProperty("ApiToken", instance.ApiToken, ES3Type_string.Instance);
            writer.WriteProperty("Users", instance.Users, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.UserData>), true));
            // CurrentPlayer is of the nested GameData.PlayerInfo type, so its serializer is
            // resolved from that type and not taken from a built-in instance.
            writer.WriteProperty("CurrentPlayer", instance.CurrentPlayer, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(WELVAZA.GameData.PlayerInfo), true));
            writer.WriteProperty("PlayerInfos", instance.PlayerInfos, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.GameData.PlayerInfo>), true));
        }

        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (WELVAZA.GameData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {

                    case "GameName":
                        instance.GameName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "Locale":
                        instance.Locale = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CurrentUser":
                        instance.CurrentUser = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "ApiToken":
                        instance.ApiToken = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "Users":
                        // Collections and the nested player type are read by their generic type
                        // alone, unlike the scalars above, which pass an explicit serializer.
                        instance.Users = reader.Read<System.Collections.Generic.List<WELVAZA.UserData>>();
                        break;
                    case "CurrentPlayer":
                        instance.CurrentPlayer = reader.Read<WELVAZA.GameData.PlayerInfo>();
                        break;
                    case "PlayerInfos":
                        instance.PlayerInfos = reader.Read<System.Collections.Generic.List<WELVAZA.GameData.PlayerInfo>>();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // Any member absent from the saved data keeps the value set by the GameData
            // constructor.
            var instance = new WELVAZA.GameData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3UserType_GameDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        public ES3UserType_GameDataArray() : base(typeof(WELVAZA.GameData[]), ES3UserType_GameData.Instance)
        {
            Instance = this;
        }
    }
}
