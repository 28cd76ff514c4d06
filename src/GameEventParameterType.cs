using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{ 
    /// <summary>
    /// Custom game event types are determined here, by the string value.
    /// <br/>
    /// <example>
    /// "System.Int32, System.Private.CoreLib, Version=5.0.0.0, Culture=neutral, PublicKeyToken=7cec85d7bea7798e" would be interpreted as an int. Like below example;
    /// </example>
    /// </summary>
    /// <remarks>
    /// Resources:
    /// <ul>
    /// <li><a href="https://unitycoder.com/blog/2013/04/15/set-variable-name-by-type-in-csharp-generics/">Set variable name by type in C# Generics</a></li>
    /// <li><a href="https://stackoverflow.com/a/17245735">Try to license/solve the auto generated code #The constraint cannot be special class "dynamic" error</a></li>
    /// </ul>
    /// </remarks>
    [CreateAssetMenu(fileName = "GameEventParameterType", menuName = "WELVAZA/Events/GameEventParameterType")]
    public class GameEventParameterType : ScriptableObject
    {
        /// <summary>
        /// Assembly-qualified type name, read case-insensitively by Type.GetType.
        /// </summary>
        [SerializeField]
        public string AssemblyTypeName = "";

        public String GetCSharpAssemblyTypeName()
        {
            // Drops every ", UnityEngine" qualifier that names exactly that assembly, so an assembly
            // qualifier of that name is removed from the text.
            return Regex.Replace(AssemblyTypeName, @", UnityEngine(?![\w.])", "");
        }

        private bool ValidateTypeInput()
        {
            //Determine what is the type from the string that we need.
            //You can get the mscorlib C# default types, but not the assemblies like which we are using with our attributes(Field and Store Spawn with Store Spawn)
            try
            {
                // Only TypeLoadException is caught; other failures from GetType with an unusable
                // name still throw.
                System.Type.GetType(AssemblyTypeName, true, true);
                return true;
            }
            catch (TypeLoadException invalidTypeString)
            {
                //if no type was found, call default.
                Debug.Log(invalidTypeString);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the type cannot be loaded, after logging the exception type name.
        /// </summary>
        public System.Type GetParameterType()
        {
            try
            {
                //Determine what is the type from the string that we need.
                //You can get the mscorlib C# default types, but not the assemblies like which we are using with our attributes(Field and Store Spawn with Store Spawn)
                return System.Type.GetType(AssemblyTypeName, true, true);
            }
            catch (TypeLoadException invalidTypeString)
            {
                //if no type was found, call default.
                Debug.Log($"{invalidTypeString.GetType().Name}: Unable to load type.");
            }
            
            return null;
        }
    }
}
