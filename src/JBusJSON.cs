using System;
using System.Collections.Generic;

namespace JBusType
{
	public enum json_t
    {
		Array,
		Object,
		Null,
		String,
		Boolean,
		Number,
		NumberFloat,
		Binary
	};

	/// <summary>
	/// Maintains a 'blob' of data that may represent anything from an atomic data type to a complex structure (objects and arrays).
	/// You may in some sense consider this an 'adapter' between the core data and the rest of the worlds various data representations.
	/// All values are maintained as objects and for primatives the core type provided by .NET is used.
	/// So `int` becomes an `Int32`, `double` becomes a `Double`, `string` becomes a `String` etc.
	/// </summary>
	public sealed class JSON
	{
		object m_value = null;
		json_t m_type = json_t.Null;
		/// <summary>
		/// A boxed Byte is tagged Number but stays a Byte, so asInt32 or asInt64 on it throws and
		/// only asNumber reads it.
		/// </summary>
		readonly Dictionary<Type, json_t> m_jsonTypes = new Dictionary<Type, json_t>
		{
			{typeof(List<JSON>), json_t.Array},
			{typeof(IList<JSON>), json_t.Array },
			{typeof(Dictionary<string, JSON>), json_t.Object},
			{typeof(IDictionary<string, JSON>), json_t.Object},
			{typeof(JSON), json_t.Object},
			{typeof(string), json_t.String},
			{typeof(bool), json_t.Boolean},
			{typeof(Int64),json_t.Number},
			{typeof(UInt64),json_t.Number},
			{typeof(Int32),json_t.Number},
			{typeof(UInt32),json_t.Number},
			{typeof(double),json_t.NumberFloat},
			{typeof(Byte[]),json_t.Binary},
			{typeof(Byte), json_t.Number},
		};

		public JSON()
		{
			m_type = json_t.Null;
		}

		public JSON(object a_val)
		{
			setValue(a_val);
		}

		/// <summary>
		/// Set / (re)define the JSON value. This associates some 'data' object with the node and sets the type appropriately.
		/// </summary>
		public void setValue(object a_val)
		{
			if (a_val == null)
			{
				m_value = null;
				m_type = json_t.Null;
				return;
			}

			json_t type;
			// if a_val is JSON then copy the value (including the type).

			JSON valAsJSON = a_val as JSON;
			if (valAsJSON != null)
			{
				// This copies the reference, so both nodes share the same list or dictionary, and
				// changing a nested collection through one shows in the other.
				m_value = valAsJSON.m_value;
				m_type = valAsJSON.m_type;
				return;
			}

			// Guarantee the JSON a_val types are what we expect. When converting the types to loosely typed C# types
			// we can then maintain consistent types.

			if (m_jsonTypes.TryGetValue(a_val.GetType(), out type))
			{
				// The lookup matches the exact runtime type only, so a derived type or another
				// dictionary or list class skips the table and falls through to the interface
				// checks below.
				m_value = a_val;
				m_type = type;
			}
			else if (a_val is IDictionary<string, JSON>)
			{
				m_value = a_val;
				m_type = json_t.Object;
			}
			else if (a_val is IDictionary<string, string>)
			{
				Dictionary<string, JSON> json = new Dictionary<string, JSON>();
				foreach (var nameValue in (IDictionary<string, string>)a_val)
				{
					// A null string value becomes a Null node rather than an empty String.
					json[nameValue.Key] = new JSON(nameValue.Value);
				}

				m_value = json;
				m_type = json_t.Object;
			}
			else if (a_val is IDictionary<string, bool>)
			{
				Dictionary<string, JSON> json = new Dictionary<string, JSON>();
				foreach (var nameValue in (IDictionary<string, bool>)a_val)
				{
					json[nameValue.Key] = new JSON(nameValue.Value);
				}

				m_value = json;
				m_type = json_t.Object;
			}
			else if (a_val is IList<JSON>)
			{
				m_value = a_val;
				m_type = json_t.Array;
			}
			else if (a_val is System.Array array)
			{
				IList<JSON> json = new List<JSON>();
				// Each element is wrapped on its own, so an int[] becomes an Array of Number nodes
				// and a null element becomes a Null node. byte[] never reaches here because the
				// table above tags it Binary.
				for (int i = 0; i < array.Length; ++i)
				{
					// An element of an unsupported type, such as a float, throws from this nested
					// constructor and aborts the whole conversion.
					json.Add(new JSON(array.GetValue(i)));
				}

				m_value = json;
				m_type = json_t.Array;
			}
			else
			{
				// This is reached for types such as float, short, decimal, or a List<string>,
				// which is neither an IList<JSON> nor an array.
				throw new Exception("Invalid JSON Type");
			}
		}

		public json_t getType()
		{
			return m_type;
		}

		/// <summary>
		/// Access the value of the JSON object as a string.
		/// If no value is set, an empty string is returned; if the value is not a String object, null is returned.
		/// </summary>
		public string asString()
		{
			if (m_value != null)
			{
				// A non-string value gives null here, while an unset value gives "".
				return m_value as string;
			}

			return "";
		}

		/// <summary>
		/// Access the value of the JSON object as a Boolean.
		/// </summary>
		public Boolean asBool()
		{
			// Unboxing needs the exact stored type, so a mismatch throws InvalidCastException and
			// a Null node throws NullReferenceException. The same applies to the other typed
			// accessors.
			return (Boolean)m_value;
		}

		/// <summary>
		/// Access the value of the JSON object as an unsigned 64 bit integer (`UInt64`).
		/// </summary>
		public UInt64 asUInt64()
		{
			// A boxed Int32 holding 5 still throws here, because no numeric widening happens on
			// unboxing.
			return (UInt64)m_value;
		}

		/// <summary>
		/// Access the value of the JSON object as a unsigned 32 bit integer (`UInt32`).
		/// </summary>
		public UInt32 asUInt32()
		{
			return (UInt32)m_value;
		}

		/// <summary>
		/// Access the value of the JSON object as a signed 64 bit integer (`Int64`).
		/// </summary>
		public Int64 asInt64()
		{
			return (Int64)m_value;
		}

		/// <summary>
		/// Access the value of the JSON object as a signed 32 bit integer (`Int32`).
		/// </summary>
		public Int32 asInt32()
		{
			return (Int32)m_value;
		}

		/// <summary>
		/// Access the value of the JSON object as an object dictionary. If the type does not match the required type null is returned.
		/// </summary>
		public IDictionary<string, JSON> asObject()
		{
			return m_value as IDictionary<string, JSON>;
		}
		
		/// <summary>
		/// Access the value of the JSON object as an Array. If the type does not match the required type null is returned.
		/// </summary>
		public IList<JSON> asArray()
		{
			return m_value as IList<JSON>;
		}

		/// <summary>
		/// Access the value of the JSON object as a double.
		/// </summary>
		public double asDouble()
		{
			return (double)m_value;
		}

		///
		/// Access the value of the JSON object as a Number (`long`).
		/// This is intended for cross language compatability where original source is C++.
		/// If the core type is `double` it will be converted to an `int` (`Int64`) using `Convert.ToInt64()`... you may loose precision!
		///
		public long asNumber()
		{
			// A double is rounded to the nearest even number, so 2.5 gives 2 and 3.5 gives 4. A
			// Null node gives 0.
			return Convert.ToInt64(m_value);
		}

		///
		/// Access the value of the JSON object as a NumberFloat (`double`).
		/// This is intended for cross language compatability where original source is C++.
		/// The implementation is identical to `asDouble()`.
		///
		public double asNumberFloat()
		{
			return (double)m_value;
		}

        public byte[] asBytes()
        {

            return (byte[])m_value;
        }

	};
}
