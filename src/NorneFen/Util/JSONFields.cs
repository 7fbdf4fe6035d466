/// @file JSONFields.cs
/// support serialize between json-file & object fields

using System; //< for Attribute
using System.Collections.Generic;
using System.Reflection; //< for FieldInfo
using Assests.SDKManager.Scripts; //< for Logger
using MiniJSON; //< for parsing json-file

namespace NorneFen.Util
{
/// @addtogroup NorneFen_Util
/// @{

/// JSONField Attribute
/// for recognizing fields of json.
[AttributeUsage( AttributeTargets.Field | AttributeTargets.Property )]
public class JSONField : Attribute
{
	/// @name Attribute Fields
	/// @{

	/// @var urls
	/// specific URLs to which client to access
	public readonly string[] urls; //< target URLs to access

	/// @}


	/// constructor
	/// @param urls specific URLs for target add as attribute
	public JSONField( params string[] urls ) {
		// A marker written with no arguments gets an empty array, not null, so it matches only the
		// empty url below.
		this.urls = urls;
	}

	/// whether this URL is target
	public bool HasURL( string url ) {
		// An empty url selects every marked member, whatever addresses it lists.
		if ( url == string.Empty ) return true;
		if ( urls == null ) return true;
		foreach ( string aURL in urls ) {
			if ( url == aURL ) return true;
		}
		return false;
	}
}


/// json field-serialize operator for NorneFen
/// fields requested are serialized by this
public class JSONFields
{
	#region serialize : json => object

	/// analyze JSON-format text and override
	/// @param[in,out] obj override  object for result (must define fields)
	/// @param[in]     json json-format text
	/// @return true if succeeded
	public static bool FromJSONString( object obj, string json ) {
		// Anything that is not a JSON object, such as an array or a bare value, yields null here
		// and the call returns false.
		Dictionary<string, object> jsonDat = Json.Deserialize( json ) as Dictionary<string, object>;
		if ( jsonDat == null ) return false;

		return FromJSON( obj, jsonDat );
	}

	/// analyze JSON-format object and override
	/// @param[in,out] obj  object for analyze  result (must define fields)
	/// @param[in]     json json-format data
	/// @return true if succeeded
	public static bool FromJSON( object obj, Dictionary<string, object> json ) {
		// obj must be non-null. Reading passes an empty url, so every marked member is read
		// regardless of its addresses.
		System.Type objType = obj.GetType();

		// analyze JSON object fields
		FieldInfo[] fields = objType.GetFields();
		foreach ( FieldInfo field in fields ) {
			JSONField[] attrs = field.GetCustomAttributes( typeof(JSONField), true ) as JSONField[];
			if ( IsJSONField( attrs, string.Empty ) == false ) continue;

			FetchJSONField( field, obj, json );
		}

		// analyze JSON object properties
		PropertyInfo[] props = objType.GetProperties();
		foreach ( PropertyInfo prop in props ) {
			JSONField[] attrs = prop.GetCustomAttributes( typeof(JSONField), true ) as JSONField[];
			if ( IsJSONField( attrs, string.Empty ) == false ) continue;

			FetchJSONField( prop, obj, json );
		}

		// Always true once a dictionary is given; keys with no matching member and members with no
		// matching key are skipped.
		return true;
	}

	/// set field to value of JSON data
	/// @param[in,out] field destination of analyze
	/// @param[in,out] obj   object to serialize
	/// @param[in]     json  json data
	private static void FetchJSONField( FieldInfo field, object obj,
				Dictionary<string, object> json )
	{
		// recognize field corresponding to JSON object and value of its
		System.Type fieldType = field.FieldType;
		object val;
		// Keys are matched by exact member name; a missing key or a null value leaves the member
		// unchanged.
		if ( json.TryGetValue( field.Name, out val ) == false || val == null ) return;

		// value type for its
		System.Type valType = val.GetType();
		List<object> valList = val as List<object>;

		// check data-type recognized from json type
		if ( fieldType == typeof( string ) || fieldType.IsValueType ) {
			// set atomic field
			// if same data-type, set directly
			if ( fieldType == valType ) {
				field.SetValue( obj, val );

			// set atomic field by converting data-type
			} else {
				// MiniJSON gives numbers as long or double, so numeric members are converted here.
				// Doubles are rounded, so 2.7 becomes 3, and values out of range throw
				// OverflowException.
				object conV = Convert.ChangeType( val, fieldType );
				field.SetValue( obj, conV );
			}
		}
		// set field including array ( convert elements )
		else if ( fieldType.IsArray && (valList != null) ) {
			// Arrays are filled in place and must already exist. An array of length 4 given 3
			// items gets slots 0 to 2 overwritten and keeps slot 3.
			Array objAry = field.GetValue( obj ) as Array;
			System.Type elemType = fieldType.GetElementType();

			// A JSON list longer than the array writes nothing, only the warning.
			if ( objAry.Length >= valList.Count ) {
				// set array field ( substitute array elements )
				if ( (elemType == typeof(string)) || elemType.IsValueType ) {
					for ( int i = 0; i < valList.Count; i ++ ) {
						// substitute array by conversion if different data-type
						object conV = Convert.ChangeType( valList[i], elemType );
						objAry.SetValue( conV, i );
					}

				// set array-in-array field ( substitute inner arrays by for-loop )
				} else if ( elemType.IsClass ) {
					for ( int i = 0; i < valList.Count; i ++ ) {
						// Element objects must already exist in the array; each one is filled in
						// place, not replaced.
						FromJSON( objAry.GetValue(i), valList[i] as Dictionary<string, object> );
					}

				// array-in-array into OBJECT supported only
				} else {
					Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
							+ "can't process element field '" + field.Name + "' !!!" );
				}
			// array size is different
			} else {
				Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
						+ "element size is different '" + field.Name + "' !!!" );
			}

		// set field as class
		} else if ( fieldType.IsClass ) {
			// call serialize for object-field by self
			FromJSON( field.GetValue( obj ), val as Dictionary<string, object> );
		// OBJECT only supported ( JSON class for value data-type possibly ? )
		} else {
			Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
					+ "can't process field '" + field.Name + "' !!!" );
		}
	}

	/// set field to value of JSON data
	/// @param[in,out] property destination of analyze
	/// @param[in,out] obj      object to serialize
	/// @param[in]     json     json data
	private static void FetchJSONField( PropertyInfo property, object obj,
				Dictionary<string, object> json )
	{
		// recognize field corresponding to JSON object and value of its
		System.Type fieldType = property.PropertyType;
		object val;
		// Same rules as the field overload. The property needs a setter for plain values and a
		// getter for arrays and objects.
		if ( json.TryGetValue( property.Name, out val ) == false || val == null ) return;

		// value type for its
		System.Type valType = val.GetType();
		List<object> valList = val as List<object>;

		// check data-type recognized from json type
		if ( fieldType == typeof( string ) || fieldType.IsValueType ) {
			// set atomic field
			// if same data-type, set directly
			if ( fieldType == valType ) {
				property.SetValue( obj, val, null );

			// set atomic field by converting data-type
			} else {
				object conV = Convert.ChangeType( val, fieldType );
				property.SetValue( obj, conV, null );
			}
		}
		// set field including array ( convert elements )
		else if ( fieldType.IsArray && ( valList != null ) ) {
			Array objAry = property.GetValue( obj, null ) as Array;
			System.Type elemType = fieldType.GetElementType();

			if ( objAry.Length >= valList.Count ) {
				// set array field ( substitute array elements )
				if ( (elemType == typeof(string)) || elemType.IsValueType ) {
					for ( int i = 0; i < valList.Count; i ++ ) {
						// substitute array by conversion if different data-type
						object conV = Convert.ChangeType( valList[i], elemType );
						objAry.SetValue( conV, i );
					}

				// set array-in-array field ( substitute inner arrays by for-loop )
				} else if ( elemType.IsClass ) {
					for ( int i = 0; i < valList.Count; i ++ ) {
						FromJSON( objAry.GetValue(i), valList[i] as Dictionary<string, object> );
					}

				// array-in-array into OBJECT supported only
				} else {
					Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
							+ "can't process array field '" + property.Name + "' !!!" );
				}
			// array size is different
			} else {
				Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
						+ "element size is different '" + property.Name + "' !!!" );
			}

		// set field as class
		} else if ( fieldType.IsClass ) {
			// call serialize for object-field by self
			FromJSON( property.GetValue( obj, null ), val as Dictionary<string, object> );

		// OBJECT only supported ( JSON class for value data-type possibly ? )
		} else {
			Logger.LogWarning( "JSONFields.FetchJSONField() warning : "
					+ "can't process field '" + property.Name + "' !!!" );
		}
	}

	#endregion





	#region serialize : object => json

	/// serialize fields of JSON-format text from object
	/// @param[in] obj serialize target object
	/// @param[in] url url-string for specific target
	/// @return json-format text
	public static string ToJSONString( object obj, string url ) {
		Dictionary<string, object> json = ToJSON( obj, url );

		return Json.Serialize( json );
	}

	/// serialize fields of json date from object
	/// @param[in] obj serialize target object
	/// @param[in] url url-string for specific target
	/// @return json data
	public static Dictionary<string, object> ToJSON( object obj, string url ) {
		Dictionary<string, object> json = new Dictionary<string, object>();

		System.Type objType = obj.GetType();

		// serialize field
		FieldInfo[] fields = objType.GetFields();
		foreach ( FieldInfo field in fields ) {
			JSONField[] attrs = field.GetCustomAttributes( typeof(JSONField), true ) as JSONField[];
			// Only members whose marker accepts url are written; an empty url writes every marked
			// member.
			if ( IsJSONField( attrs, url ) == false ) continue;

			AddJSONField( field.Name, field.GetValue( obj ), url, json );
		}

		// serialize property
		PropertyInfo[] props = objType.GetProperties();
		foreach ( PropertyInfo prop in props ) {
			JSONField[] attrs = prop.GetCustomAttributes( typeof(JSONField), true ) as JSONField[];
			if ( IsJSONField( attrs, url ) == false ) continue;

			AddJSONField( prop.Name, prop.GetValue( obj, null ), url, json );
		}

		return json;
	}

	/// check JSONField attribute to be needed during serialize
	/// @param[in] attributes pool of attributes to be worthy
	/// @param[in] url   url to which client access
	private static bool IsJSONField( JSONField[] attributes, string url ) {
		// not supported object
		if ( attributes.Length == 0 ) return false;

		// request to serialize for target
		if ( url == string.Empty ) return true;

		// request specific field by specific urls
		foreach ( JSONField attr in attributes ) {
			// Reached only for marked members and a non-empty url. A member with several markers
			// is taken if any of them lists the url.
			if ( attr.HasURL( url ) == true ) {
				return true;
			}
		}

		return false;
	}

	/// add field to serialize
	/// @param[in]     name name of add data
	/// @param[in]     val  value of add data ( use its data-type )
	/// @param[in,out] json json-data add
	public static void AddJSONField( string name, object val,
			string url, Dictionary<string, object> json ) {
		// A null member is written as JSON null.
		if ( val == null ) { json.Add( name, null ); return; }

		// string is a class, so it must be tested before the array and class branches.
		System.Type valType = val.GetType();

		// set single value
		if ( (valType == typeof( string )) || valType.IsValueType ) {
			json.Add( name, val );

		// set array of single value
		} else if ( valType.IsArray ) {
			List<object> list = new List<object>();

			Array valAry = val as Array;
			System.Type elemType = valType.GetElementType();

			// single values in array
			if ( (elemType == typeof( string )) || elemType.IsValueType ) {
				foreach ( object elem in valAry ) {
					list.Add( elem );
				}

			// class[OBJ] in array
			} else if ( elemType.IsClass ) {
				foreach ( object elem in valAry ) {
					// Nested objects use the same url, so address filtering applies at every
					// depth.
					list.Add( ToJSON( elem, url ) );
				}

			// array-in-array into OBJECT supported only
			} else {
				Logger.LogWarning( "JSONFields.AddJSONField() warning : "
						+ "can't process array field '" + name + "' (" + valType.ToString() + ") !!!" );
			}

			// The key is written even after the warning, in that case with an empty list.
			json.Add( name, list );

		// class[OBJ] requested
		} else if ( valType.IsClass ) {
			// call serialize for object-field by self
			json.Add( name, ToJSON( val, url ) );

		// OBJECT only supported ( JSON class for value data-type possibly ? )
		} else {
			Logger.LogWarning( "JSONFields.AddJSONField() warning : "
					+ "can't process field '" + name + "' (" + valType.ToString() + ") !!!" );
		}
	}

	#endregion
}

/// @}

} // namespace NorneFen.Util
