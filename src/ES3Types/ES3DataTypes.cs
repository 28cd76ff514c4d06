/*
 * Lets the Easy Save 3 library save and load a tree of WELVAZA game data objects as named
 * properties. Each object serializer writes its fields one at a time and sends nested objects to
 * the serializer for their type, either through that serializer's static Instance or through the
 * type manager. Reading walks the property names found in the data and assigns each name it
 * recognises. PlayerGameData leads to PlayerGameSaveData, which leads to the resource,
 * collectable, quest and level serializers, and each level leads to the placeable serializers.
 * Each array serializer takes its element serializer's Instance when it is constructed, so the
 * element serializer has to exist first.
 */
using System;
using System.Collections.Generic;
using WELVAZA;
using ES3Internal;
using UnityEngine;
using UnityEngine.Scripting;

namespace ES3Types
{
	/// <summary>
	/// PreserveAttribute keeps Unity's code stripping from removing this class. The names in
	/// ES3Properties are the keys used in WriteObject and in the read switch, and all three places
	/// have to change together, or data saved under the old key is skipped on load.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"_id", "_itemValues"})]
	public class ES3UserType_PlaceableCollectionData : ES3ObjectType
	{
		// Set by the constructor, and null until this serializer has been constructed. The
		// PlayerLevelSaveData serializer and the array serializer below both read this field.
		public static ES3Type Instance = null;

		public ES3UserType_PlaceableCollectionData() : base(typeof(WELVAZA.PlaceableCollectionData)){ Instance = this; priority = 1;}


		// Writes the private _id and then the public _itemValues list. The property names written
		// here are the same strings the read switch matches.
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlaceableCollectionData)obj;
			
			// _id is private, so it is written by field name through reflection rather than as a
			// value. The string has to match the field's declared name in PlaceableCollectionData.
			writer.WritePrivateField("_id", instance);
			// The list serializer is looked up from the type manager each time this runs, and the
			// true argument lets the manager create one for List<PlaceableItemValueData> if none
			// exists yet.
			writer.WriteProperty("_itemValues", instance._itemValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.PlaceableItemValueData>), true));
		}

		// Fills an existing object. Because each property name is matched as a string, the order
		// of properties in the data does not matter. Unknown names go to reader.Skip(), and an
		// absent name leaves its field unchanged. If a name appears twice, the later value
		// overwrites the earlier one. T is only passed through and is not used in the body.
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlaceableCollectionData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "_id":
						// SetPrivateField returns the object it wrote into. Assigning that back to
						// instance makes later cases in the loop work on the returned object. The
						// string is read without an explicit serializer.
						instance = (WELVAZA.PlaceableCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "_itemValues":
						// No serializer argument is given here, so the reader resolves the list
						// type itself, matching the type-manager lookup used when writing.
						instance._itemValues = reader.Read<System.Collections.Generic.List<WELVAZA.PlaceableItemValueData>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Creates the object with its parameterless constructor and fills it through the overload
		// above. Any field missing from the data keeps the constructor's value; for example, data
		// holding only _id leaves _itemValues as new PlaceableCollectionData() set it.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlaceableCollectionData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	/// <summary>
	/// Serializer for PlaceableCollectionData[]. It adds no overrides, so all array reading and
	/// writing comes from ES3ArrayType, using the element serializer passed to the base.
	/// </summary>
	public class ES3UserType_PlaceableCollectionDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_PlaceableCollectionData.Instance is read when this constructor runs. If the
		/// element serializer has not been built yet, the base receives null.
		/// </summary>
		public ES3UserType_PlaceableCollectionDataArray() : base(typeof(WELVAZA.PlaceableCollectionData[]), ES3UserType_PlaceableCollectionData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Every field of PlaceableItemValueData is public, so all four are handled as ordinary
	/// properties, each with an explicit serializer rather than a reflection call.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"Id", "Name", "ItemId", "Position"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_PlaceableItemValueData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlaceableItemValueData() : base(typeof(WELVAZA.PlaceableItemValueData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlaceableItemValueData)obj;
			
			writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
			writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
			writer.WriteProperty("ItemId", instance.ItemId, ES3Type_string.Instance);
			// Position is stored as one property through the Vector3 serializer, and it is read
			// back with the same serializer.
			writer.WriteProperty("Position", instance.Position, ES3Type_Vector3.Instance);
		}

		// Each case reads with the same serializer its WriteProperty used, so the stored form and
		// the read form match. Unmatched names are skipped.
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlaceableItemValueData)obj;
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
					case "Position":
						instance.Position = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Returns a new PlaceableItemValueData; for example, data carrying only Id and Position
		// leaves Name and ItemId at the constructor's values.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlaceableItemValueData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_PlaceableItemValueDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlaceableItemValueDataArray() : base(typeof(WELVAZA.PlaceableItemValueData[]), ES3UserType_PlaceableItemValueData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// PlayerAdaptationData is stored as a single NodeStates array.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"NodeStates"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_PlayerAdaptationData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlayerAdaptationData() : base(typeof(WELVAZA.PlayerAdaptationData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlayerAdaptationData)obj;
			
			// The array serializer comes from the static field
			// ES3UserType_AdaptationNodeStateArray.Instance, which is read on every write and
			// holds null until that serializer has been constructed.
			writer.WriteProperty("NodeStates", instance.NodeStates, ES3UserType_AdaptationNodeStateArray.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlayerAdaptationData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "NodeStates":
						// Reading uses the same AdaptationNodeState[] serializer as writing.
						instance.NodeStates = reader.Read<WELVAZA.AdaptationNodeState[]>(ES3UserType_AdaptationNodeStateArray.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlayerAdaptationData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	/// <summary>
	/// Array serializer for PlayerAdaptationData[]. The element serializer has to be constructed
	/// before this one for the element type to be non-null.
	/// </summary>
	public class ES3UserType_PlayerAdaptationDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerAdaptationDataArray() : base(typeof(WELVAZA.PlayerAdaptationData[]), ES3UserType_PlayerAdaptationData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// PlayerGameData is the root of the saved tree: two private fields, the Users array, the
	/// player name and the whole nested game save.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"pk", "_id", "Users", "PlayerName", "GameSave"})]
	public class ES3UserType_PlayerGameData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlayerGameData() : base(typeof(WELVAZA.PlayerGameData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlayerGameData)obj;
			
			// pk and _id are private and stored by field name through reflection. On load, pk is
			// read back as Int32 and _id as String, so changing either field's type also means
			// changing its read case below.
			writer.WritePrivateField("pk", instance);
			writer.WritePrivateField("_id", instance);
			writer.WriteProperty("Users", instance.Users, ES3Type_StringArray.Instance);
			writer.WriteProperty("PlayerName", instance.PlayerName, ES3Type_string.Instance);
			// GameSave is handed to ES3UserType_PlayerGameSaveData, which writes the entire nested
			// save, including every level in it, as part of this one property.
			writer.WriteProperty("GameSave", instance.GameSave, ES3UserType_PlayerGameSaveData.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlayerGameData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "pk":
						// pk comes back as Int32 and goes into the private field by name. The
						// returned object, cast to PlayerGameData, replaces instance for the rest
						// of the loop.
						instance = (WELVAZA.PlayerGameData)reader.SetPrivateField("pk", reader.Read<System.Int32>(), instance);
						break;
					case "_id":
						instance = (WELVAZA.PlayerGameData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "Users":
						// Users is read with the same string-array serializer used to write it.
						instance.Users = reader.Read<System.String[]>(ES3Type_StringArray.Instance);
						break;
					case "PlayerName":
						instance.PlayerName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "GameSave":
						// Reading GameSave passes through the nested serializer's own
						// name-matching loop, so unknown names inside the save are skipped at that
						// level too.
						instance.GameSave = reader.Read<WELVAZA.PlayerGameSaveData>(ES3UserType_PlayerGameSaveData.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// If the data has no GameSave property, GameSave keeps whatever the PlayerGameData
		// constructor gave it.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlayerGameData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_PlayerGameDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerGameDataArray() : base(typeof(WELVAZA.PlayerGameData[]), ES3UserType_PlayerGameData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// The ten names in ES3Properties match the ten WriteProperty calls below and the ten read
	/// cases.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"LastUpdated", "InventoryData", "EnergyData", "CurrencyData", "ExperienceLevelData", "PhoneShopData", "CraftingRecipesData", "UpgradesData", "QuestsData", "LevelSaveDatas"})]
	public class ES3UserType_PlayerGameSaveData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlayerGameSaveData() : base(typeof(WELVAZA.PlayerGameSaveData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlayerGameSaveData)obj;
			
			writer.WriteProperty("LastUpdated", instance.LastUpdated, ES3Type_string.Instance);
			// Inventory, currency, experience and phone shop data all share the
			// ResourceCollectionData serializer. A change to that serializer changes how all four
			// are stored and read.
			writer.WriteProperty("InventoryData", instance.InventoryData, ES3UserType_ResourceCollectionData.Instance);
			writer.WriteProperty("EnergyData", instance.EnergyData, ES3UserType_ActionEnergyData.Instance);
			writer.WriteProperty("CurrencyData", instance.CurrencyData, ES3UserType_ResourceCollectionData.Instance);
			writer.WriteProperty("ExperienceLevelData", instance.ExperienceLevelData, ES3UserType_ResourceCollectionData.Instance);
			writer.WriteProperty("PhoneShopData", instance.PhoneShopData, ES3UserType_ResourceCollectionData.Instance);
			// Crafting recipes and upgrades share the PermanentCollectableCollectionData
			// serializer in the same way.
			writer.WriteProperty("CraftingRecipesData", instance.CraftingRecipesData, ES3UserType_PermanentCollectableCollectionData.Instance);
			writer.WriteProperty("UpgradesData", instance.UpgradesData, ES3UserType_PermanentCollectableCollectionData.Instance);
			writer.WriteProperty("QuestsData", instance.QuestsData, ES3UserType_QuestCollectionData.Instance);
			// The serializer for the List<PlayerLevelSaveData> is looked up through the type
			// manager on each write rather than held in a static field.
			writer.WriteProperty("LevelSaveDatas", instance.LevelSaveDatas, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.PlayerLevelSaveData>), true));
		}

		// LastUpdated is read as a plain string, not a DateTime, so its text is whatever was
		// assigned before saving.
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlayerGameSaveData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "LastUpdated":
						instance.LastUpdated = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "InventoryData":
						instance.InventoryData = reader.Read<WELVAZA.ResourceCollectionData>(ES3UserType_ResourceCollectionData.Instance);
						break;
					case "EnergyData":
						instance.EnergyData = reader.Read<WELVAZA.ActionEnergyData>(ES3UserType_ActionEnergyData.Instance);
						break;
					case "CurrencyData":
						instance.CurrencyData = reader.Read<WELVAZA.ResourceCollectionData>(ES3UserType_ResourceCollectionData.Instance);
						break;
					case "ExperienceLevelData":
						instance.ExperienceLevelData = reader.Read<WELVAZA.ResourceCollectionData>(ES3UserType_ResourceCollectionData.Instance);
						break;
					case "PhoneShopData":
						instance.PhoneShopData = reader.Read<WELVAZA.ResourceCollectionData>(ES3UserType_ResourceCollectionData.Instance);
						break;
					case "CraftingRecipesData":
						instance.CraftingRecipesData = reader.Read<WELVAZA.PermanentCollectableCollectionData>(ES3UserType_PermanentCollectableCollectionData.Instance);
						break;
					case "UpgradesData":
						instance.UpgradesData = reader.Read<WELVAZA.PermanentCollectableCollectionData>(ES3UserType_PermanentCollectableCollectionData.Instance);
						break;
					case "QuestsData":
						instance.QuestsData = reader.Read<WELVAZA.QuestCollectionData>(ES3UserType_QuestCollectionData.Instance);
						break;
					case "LevelSaveDatas":
						// No serializer argument is given, matching the type-manager lookup on the
						// write side.
						instance.LevelSaveDatas = reader.Read<System.Collections.Generic.List<WELVAZA.PlayerLevelSaveData>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// New PlayerGameSaveData filled from the data. A save written before a field existed loads
		// with that field at its constructor value.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlayerGameSaveData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_PlayerGameSaveDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerGameSaveDataArray() : base(typeof(WELVAZA.PlayerGameSaveData[]), ES3UserType_PlayerGameSaveData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// One level's state: a Scene string plus drop, node and placeable collections, each written
	/// through its own serializer.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"Scene", "WorldDropData", "WorldNodeData", "Placeables"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_PlayerLevelSaveData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlayerLevelSaveData() : base(typeof(WELVAZA.PlayerLevelSaveData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlayerLevelSaveData)obj;
			
			writer.WriteProperty("Scene", instance.Scene, ES3Type_string.Instance);
			writer.WriteProperty("WorldDropData", instance.WorldDropData, ES3UserType_WorldDropCollectionData.Instance);
			writer.WriteProperty("WorldNodeData", instance.WorldNodeData, ES3UserType_WorldNodeCollectionData.Instance);
			// Placeables uses ES3UserType_PlaceableCollectionData.Instance, so that serializer
			// must have been constructed before a level is saved.
			writer.WriteProperty("Placeables", instance.Placeables, ES3UserType_PlaceableCollectionData.Instance);
		}

		// Same name-matching loop; each nested collection is read with the serializer that wrote
		// it.
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlayerLevelSaveData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "Scene":
						instance.Scene = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "WorldDropData":
						instance.WorldDropData = reader.Read<WELVAZA.WorldDropCollectionData>(ES3UserType_WorldDropCollectionData.Instance);
						break;
					case "WorldNodeData":
						instance.WorldNodeData = reader.Read<WELVAZA.WorldNodeCollectionData>(ES3UserType_WorldNodeCollectionData.Instance);
						break;
					case "Placeables":
						instance.Placeables = reader.Read<WELVAZA.PlaceableCollectionData>(ES3UserType_PlaceableCollectionData.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// New PlayerLevelSaveData filled from the data; for example, a level saved with only Scene
		// and Placeables leaves the drop and node collections as the constructor set them.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlayerLevelSaveData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	/// <summary>
	/// Array serializer for PlayerLevelSaveData[], built on
	/// ES3UserType_PlayerLevelSaveData.Instance as it stands when this constructor runs.
	/// </summary>
	public class ES3UserType_PlayerLevelSaveDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerLevelSaveDataArray() : base(typeof(WELVAZA.PlayerLevelSaveData[]), ES3UserType_PlayerLevelSaveData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// PlayerTrialData holds a single list of TrialPerformance records.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"TrialPerformances"})]
	public class ES3UserType_PlayerTrialData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_PlayerTrialData() : base(typeof(WELVAZA.PlayerTrialData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.PlayerTrialData)obj;
			
			// The List<TrialPerformance> serializer comes from the type manager, which may create
			// it on first use.
			writer.WriteProperty("TrialPerformances", instance.TrialPerformances, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.TrialPerformance>), true));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.PlayerTrialData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "TrialPerformances":
						// Read without a serializer argument, so the reader resolves the list
						// type.
						instance.TrialPerformances = reader.Read<System.Collections.Generic.List<WELVAZA.TrialPerformance>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.PlayerTrialData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_PlayerTrialDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_PlayerTrialDataArray() : base(typeof(WELVAZA.PlayerTrialData[]), ES3UserType_PlayerTrialData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Same shape as the placeable collection: a private _id written by reflection and a public
	/// list, here _questValues.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"_id", "_questValues"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_QuestCollectionData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_QuestCollectionData() : base(typeof(WELVAZA.QuestCollectionData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.QuestCollectionData)obj;
			
			writer.WritePrivateField("_id", instance);
			// _questValues gets its list serializer from the type manager, created if needed.
			writer.WriteProperty("_questValues", instance._questValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.QuestValueData>), true));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.QuestCollectionData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "_id":
						// _id is read as a String and set by name. If it is absent from the data,
						// the object keeps its own value.
						instance = (WELVAZA.QuestCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "_questValues":
						instance._questValues = reader.Read<System.Collections.Generic.List<WELVAZA.QuestValueData>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// New QuestCollectionData filled from the data.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.QuestCollectionData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_QuestCollectionDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_QuestCollectionDataArray() : base(typeof(WELVAZA.QuestCollectionData[]), ES3UserType_QuestCollectionData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Amount is an int, and CompletionDateTimes is a List&lt;DateTime&gt; whose serializer comes
	/// from the type manager on both sides.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"Id", "Name", "QuestId", "Amount", "CompletionDateTimes"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_QuestValueData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_QuestValueData() : base(typeof(WELVAZA.QuestValueData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.QuestValueData)obj;
			
			writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
			writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
			writer.WriteProperty("QuestId", instance.QuestId, ES3Type_string.Instance);
			writer.WriteProperty("Amount", instance.Amount, ES3Type_int.Instance);
			// The list of completion times is stored as one property; the number of entries is
			// whatever the list held at save time.
			writer.WriteProperty("CompletionDateTimes", instance.CompletionDateTimes, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<System.DateTime>), true));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.QuestValueData)obj;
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
					case "QuestId":
						instance.QuestId = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "Amount":
						instance.Amount = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "CompletionDateTimes":
						// Read without an explicit serializer, mirroring the type-manager lookup
						// in WriteObject.
						instance.CompletionDateTimes = reader.Read<System.Collections.Generic.List<System.DateTime>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.QuestValueData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_QuestValueDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_QuestValueDataArray() : base(typeof(WELVAZA.QuestValueData[]), ES3UserType_QuestValueData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Like the other collection types, but with a public FixedSize int beside the private _id and
	/// the _itemValues list. PlayerGameSaveData reuses this one serializer for four fields.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"_id", "_itemValues", "FixedSize"})]
	public class ES3UserType_ResourceCollectionData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_ResourceCollectionData() : base(typeof(WELVAZA.ResourceCollectionData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.ResourceCollectionData)obj;
			
			writer.WritePrivateField("_id", instance);
			writer.WriteProperty("_itemValues", instance._itemValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.ResourceItemValueData>), true));
			// FixedSize uses the int serializer and is written after the list.
			writer.WriteProperty("FixedSize", instance.FixedSize, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.ResourceCollectionData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "_id":
						instance = (WELVAZA.ResourceCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "_itemValues":
						instance._itemValues = reader.Read<System.Collections.Generic.List<WELVAZA.ResourceItemValueData>>();
						break;
					case "FixedSize":
						// For example, data with _id and _itemValues but no FixedSize leaves
						// FixedSize at the value new ResourceCollectionData() gave it, because the
						// loop assigns only the names it finds.
						instance.FixedSize = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Creates a ResourceCollectionData and fills it; this runs once for each of the four
		// resource fields when a game save is read.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.ResourceCollectionData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_ResourceCollectionDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_ResourceCollectionDataArray() : base(typeof(WELVAZA.ResourceCollectionData[]), ES3UserType_ResourceCollectionData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Five public fields, among them the FixedItem flag stored through the bool serializer.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"Id", "Name", "FixedItem", "ItemId", "Amount"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_ResourceItemValueData : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_ResourceItemValueData() : base(typeof(WELVAZA.ResourceItemValueData)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.ResourceItemValueData)obj;
			
			writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
			writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
			writer.WriteProperty("FixedItem", instance.FixedItem, ES3Type_bool.Instance);
			writer.WriteProperty("ItemId", instance.ItemId, ES3Type_string.Instance);
			writer.WriteProperty("Amount", instance.Amount, ES3Type_int.Instance);
		}

		// Reads Id, Name, FixedItem, ItemId and Amount by name in any order; unknown names are
		// skipped.
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.ResourceItemValueData)obj;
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
					case "FixedItem":
						instance.FixedItem = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "ItemId":
						instance.ItemId = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "Amount":
						instance.Amount = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.ResourceItemValueData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_ResourceItemValueDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_ResourceItemValueDataArray() : base(typeof(WELVAZA.ResourceItemValueData[]), ES3UserType_ResourceItemValueData.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// _inputs and _trialAnswerTime are private, so only Correct is handled as a public property.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"_inputs", "_trialAnswerTime", "Correct"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_TrialAnswer : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_TrialAnswer() : base(typeof(WELVAZA.TrialAnswer)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.TrialAnswer)obj;
			
			// Both private fields are written by name through reflection, so the strings must
			// match their declared names in TrialAnswer.
			writer.WritePrivateField("_inputs", instance);
			writer.WritePrivateField("_trialAnswerTime", instance);
			writer.WriteProperty("Correct", instance.Correct, ES3Type_bool.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.TrialAnswer)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "_inputs":
						// _inputs is read as List<TrialAnswerInput> without a serializer argument,
						// then stored by name in the private field. The returned object replaces
						// instance.
						instance = (WELVAZA.TrialAnswer)reader.SetPrivateField("_inputs", reader.Read<System.Collections.Generic.List<WELVAZA.TrialAnswerInput>>(), instance);
						break;
					case "_trialAnswerTime":
						// _trialAnswerTime is read as a DateTime and stored in the private field
						// by name.
						instance = (WELVAZA.TrialAnswer)reader.SetPrivateField("_trialAnswerTime", reader.Read<System.DateTime>(), instance);
						break;
					case "Correct":
						instance.Correct = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// New TrialAnswer filled from the data; a missing Correct leaves the constructor's value.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.TrialAnswer();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_TrialAnswerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_TrialAnswerArray() : base(typeof(WELVAZA.TrialAnswer[]), ES3UserType_TrialAnswer.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Stores the time of an answer input and the item it refers to.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"AnswerInputTime", "AnswerItem"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_TrialAnswerInput : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_TrialAnswerInput() : base(typeof(WELVAZA.TrialAnswerInput)){ Instance = this; priority = 1;}


		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.TrialAnswerInput)obj;
			
			writer.WriteProperty("AnswerInputTime", instance.AnswerInputTime, ES3Type_DateTime.Instance);
			// AnswerItem's nested type TrialAnswerInput.TrialAnswerInputTrialItem gets its
			// serializer from the type manager, which creates one if none is registered.
			writer.WriteProperty("AnswerItem", instance.AnswerItem, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(WELVAZA.TrialAnswerInput.TrialAnswerInputTrialItem), true));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.TrialAnswerInput)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "AnswerInputTime":
						instance.AnswerInputTime = reader.Read<System.DateTime>(ES3Type_DateTime.Instance);
						break;
					case "AnswerItem":
						// Read without a serializer argument, so the reader resolves the nested
						// type itself.
						instance.AnswerItem = reader.Read<WELVAZA.TrialAnswerInput.TrialAnswerInputTrialItem>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// New TrialAnswerInput filled from the data.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new WELVAZA.TrialAnswerInput();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_TrialAnswerInputArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_TrialAnswerInputArray() : base(typeof(WELVAZA.TrialAnswerInput[]), ES3UserType_TrialAnswerInput.Instance)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// TrialItem goes through the scriptable-object base, so its overrides are
	/// WriteScriptableObject and ReadScriptableObject. No ReadObject&lt;T&gt;(reader) factory is
	/// defined, so creating the instance is left to ES3ScriptableObjectType.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"Content"})]
	public class ES3UserType_TrialItem : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_TrialItem() : base(typeof(WELVAZA.TrialItem)){ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (WELVAZA.TrialItem)obj;
			
			// Only Content is written by this override.
			writer.WriteProperty("Content", instance.Content, ES3Type_string.Instance);
		}

		// Fills an existing TrialItem. Names other than Content are skipped, so data with extra
		// properties still loads.
		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.TrialItem)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "Content":
						instance.Content = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

	}

	/// <summary>
	/// Array serializer for TrialItem[]. Like the other array serializers, it reads
	/// ES3UserType_TrialItem.Instance once, at construction.
	/// </summary>
	public class ES3UserType_TrialItemArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_TrialItemArray() : base(typeof(WELVAZA.TrialItem[]), ES3UserType_TrialItem.Instance)
		{
			Instance = this;
		}
	}
}
