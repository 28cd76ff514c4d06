/*
 * Teaches the Easy Save 3 serializer how to store and restore six game data classes and arrays of
 * them. Each object type writes a fixed set of named members in WriteObject. On load it walks the
 * names found in the saved data, assigning each one it recognises and skipping the rest, so
 * members missing from a save keep the defaults of a freshly constructed object. The parameterless
 * ReadObject creates that object and fills it through the two-argument overload. Each array type
 * is built from its element type's static Instance, so the element type must already have been
 * constructed for that value to be set.
 */
namespace ES3Types
{
	/// <summary>
	/// Preserve keeps Unity's managed code stripping from removing this type. The property list
	/// repeats the six keys WriteObject uses, so a member added to one should also be added to the
	/// other and to ReadObject.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{
		"SaveableTrialData",
		"_trialAnswers",
		"_subTrialPerformances",
		"TrialStartTime",
		"TrialEndTime",
		"FirstAnswerCorrect"
	})]
	public class ES3UserType_TrialPerformance : ES3ObjectType
	{
		// Holds the most recently constructed instance of this type; the array type below reads it
		// in its own constructor, and it is null until this constructor has run.
		public static ES3Type Instance;

		public ES3UserType_TrialPerformance() : base(typeof(WELVAZA.TrialPerformance))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.TrialPerformance)obj;
			
			// The nested TrialData type has no fixed ES3 type here, so one is looked up or created
			// at write time; the read side resolves it from the generic argument instead.
			writer.WriteProperty("SaveableTrialData", instance.SaveableTrialData, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(WELVAZA.TrialPerformance.TrialData), true));
			// Private fields are written under their own field names, so renaming a field changes
			// the stored key, and saves holding the old key fall to the skip case on load.
			writer.WritePrivateField("_trialAnswers", instance);
			writer.WritePrivateField("_subTrialPerformances", instance);
			// Start and end times use the built-in DateTime type, and the matching read cases pass
			// the same type so both directions agree.
			writer.WriteProperty("TrialStartTime", instance.TrialStartTime, ES3Type_DateTime.Instance);
			writer.WriteProperty("TrialEndTime", instance.TrialEndTime, ES3Type_DateTime.Instance);
			writer.WriteProperty("FirstAnswerCorrect", instance.FirstAnswerCorrect, ES3Type_bool.Instance);
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.TrialPerformance)obj;
			// Keys are handled in the order they appear in the saved data, not the order written
			// here; a key seen twice is assigned twice, and the later value wins.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "SaveableTrialData":
						instance.SaveableTrialData = reader.Read<WELVAZA.TrialPerformance.TrialData>();
						break;
					case "_trialAnswers":
						// SetPrivateField returns the object it modified, and that result is
						// assigned back to instance so later cases act on the same object.
						instance = (WELVAZA.TrialPerformance)reader.SetPrivateField("_trialAnswers", reader.Read<System.Collections.Generic.List<WELVAZA.TrialAnswer>>(), instance);
						break;
					case "_subTrialPerformances":
						// The list holds further TrialPerformance objects, so each nested entry is
						// read back through this same type, recursively, to whatever depth the
						// save contains.
						instance = (WELVAZA.TrialPerformance)reader.SetPrivateField("_subTrialPerformances", reader.Read<System.Collections.Generic.List<WELVAZA.TrialPerformance>>(), instance);
						break;
					case "TrialStartTime":
						instance.TrialStartTime = reader.Read<System.DateTime>(ES3Type_DateTime.Instance);
						break;
					case "TrialEndTime":
						instance.TrialEndTime = reader.Read<System.DateTime>(ES3Type_DateTime.Instance);
						break;
					case "FirstAnswerCorrect":
						instance.FirstAnswerCorrect = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					// An unrecognised key, such as one stored before a member was renamed, is
					// skipped so the reader moves past its value; the member it once belonged to
					// keeps its default.
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Builds a new TrialPerformance with its parameterless constructor and fills it; any key
		// absent from the save leaves that member as the constructor set it.
		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.TrialPerformance();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	/// <summary>
	/// Lets arrays of TrialPerformance be saved, handing each element to the element type passed to
	/// the base constructor.
	/// </summary>
	public class ES3UserType_TrialPerformanceArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Passes the element type's Instance as it stands at this moment; if
		/// ES3UserType_TrialPerformance has not been constructed yet, the value passed is null.
		/// </summary>
		public ES3UserType_TrialPerformanceArray() : base(typeof(WELVAZA.TrialPerformance[]), ES3UserType_TrialPerformance.Instance)
		{
			Instance = this;
		}
	}
	/// <summary>
	/// Stores the private _id under its field name and UserName as a string property.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"_id", "UserName"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_UserData : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_UserData() : base(typeof(WELVAZA.UserData))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.UserData)obj;
			
			writer.WritePrivateField("_id", instance);
			writer.WriteProperty("UserName", instance.UserName, ES3Type_string.Instance);
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.UserData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "_id":
						// The private _id is read as a string and set by field name, then the
						// returned object is reassigned to instance as in the other types.
						instance = (WELVAZA.UserData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "UserName":
						instance.UserName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.UserData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	public class ES3UserType_UserDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_UserDataArray() : base(typeof(WELVAZA.UserData[]), ES3UserType_UserData.Instance)
		{
			Instance = this;
		}
	}
	/// <summary>
	/// Handles a collection of world drop item values with a private _id. _itemValues is read and
	/// assigned directly, so it must stay accessible from this namespace for the code to compile.
	/// </summary>
	[ES3PropertiesAttribute(new string[]{"_id", "_itemValues"})]
	[UnityEngine.Scripting.PreserveAttribute]
	public class ES3UserType_WorldDropCollectionData : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldDropCollectionData() : base(typeof(WELVAZA.WorldDropCollectionData))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.WorldDropCollectionData)obj;
			
			writer.WritePrivateField("_id", instance);
			// The list's ES3 type is resolved at write time. On read, the list returned by
			// reader.Read replaces whatever the instance held.
			writer.WriteProperty("_itemValues", instance._itemValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.WorldDropItemValueData>), true));
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.WorldDropCollectionData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "_id":
						instance = (WELVAZA.WorldDropCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "_itemValues":
						instance._itemValues = reader.Read<System.Collections.Generic.List<WELVAZA.WorldDropItemValueData>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.WorldDropCollectionData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	public class ES3UserType_WorldDropCollectionDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldDropCollectionDataArray() : base(typeof(WELVAZA.WorldDropCollectionData[]), ES3UserType_WorldDropCollectionData.Instance)
		{
			Instance = this;
		}
	}
	/// <summary>
	/// Each drop entry stores three strings and a position; Position uses the built-in Vector3 type
	/// for both write and read.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{
		"Id",
		"Name",
		"ItemId",
		"Position"
	})]
	public class ES3UserType_WorldDropItemValueData : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldDropItemValueData() : base(typeof(WELVAZA.WorldDropItemValueData))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.WorldDropItemValueData)obj;
			
			writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
			writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
			writer.WriteProperty("ItemId", instance.ItemId, ES3Type_string.Instance);
			writer.WriteProperty("Position", instance.Position, ES3Type_Vector3.Instance);
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.WorldDropItemValueData)obj;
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

		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.WorldDropItemValueData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	public class ES3UserType_WorldDropItemValueDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldDropItemValueDataArray() : base(typeof(WELVAZA.WorldDropItemValueData[]), ES3UserType_WorldDropItemValueData.Instance)
		{
			Instance = this;
		}
	}
	/// <summary>
	/// Same shape as the drop collection type, but its list elements are node item values.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"_id", "_itemValues"})]
	public class ES3UserType_WorldNodeCollectionData : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldNodeCollectionData() : base(typeof(WELVAZA.WorldNodeCollectionData))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.WorldNodeCollectionData)obj;
			
			writer.WritePrivateField("_id", instance);
			writer.WriteProperty("_itemValues", instance._itemValues, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<WELVAZA.WorldNodeItemValueData>), true));
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.WorldNodeCollectionData)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "_id":
						instance = (WELVAZA.WorldNodeCollectionData)reader.SetPrivateField("_id", reader.Read<System.String>(), instance);
						break;
					case "_itemValues":
						instance._itemValues = reader.Read<System.Collections.Generic.List<WELVAZA.WorldNodeItemValueData>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.WorldNodeCollectionData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	public class ES3UserType_WorldNodeCollectionDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldNodeCollectionDataArray() : base(typeof(WELVAZA.WorldNodeCollectionData[]), ES3UserType_WorldNodeCollectionData.Instance)
		{
			Instance = this;
		}
	}
	/// <summary>
	/// Node entries store three strings plus InteractedOnDateTime, which is an array of DateTime
	/// values rather than a single time.
	/// </summary>
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{
		"Id",
		"Name",
		"ItemId",
		"InteractedOnDateTime"
	})]
	public class ES3UserType_WorldNodeItemValueData : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_WorldNodeItemValueData() : base(typeof(WELVAZA.WorldNodeItemValueData))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, global::ES3Writer writer)
		{
			var instance = (WELVAZA.WorldNodeItemValueData)obj;
			
			writer.WriteProperty("Id", instance.Id, ES3Type_string.Instance);
			writer.WriteProperty("Name", instance.Name, ES3Type_string.Instance);
			writer.WriteProperty("ItemId", instance.ItemId, ES3Type_string.Instance);
			// Written with the DateTime array type and read back with the same one, so the member
			// must stay DateTime[] for both calls to compile.
			writer.WriteProperty("InteractedOnDateTime", instance.InteractedOnDateTime, ES3Type_DateTimeArray.Instance);
		}

		protected override void ReadObject<T>(global::ES3Reader reader, object obj)
		{
			var instance = (WELVAZA.WorldNodeItemValueData)obj;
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
					case "InteractedOnDateTime":
						instance.InteractedOnDateTime = reader.Read<System.DateTime[]>(ES3Type_DateTimeArray.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(global::ES3Reader reader)
		{
			var instance = new WELVAZA.WorldNodeItemValueData();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
	
	public class ES3UserType_WorldNodeItemValueDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Like the other array types, this captures ES3UserType_WorldNodeItemValueData.Instance as
		/// it is when this constructor runs.
		/// </summary>
		public ES3UserType_WorldNodeItemValueDataArray() : base(typeof(WELVAZA.WorldNodeItemValueData[]), ES3UserType_WorldNodeItemValueData.Instance)
		{
			Instance = this;
		}
	}
}
