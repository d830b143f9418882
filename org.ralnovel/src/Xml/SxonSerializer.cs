/*
 * Converts an object graph to XML and back by reflection over public instance properties.
 * Serialize walks the graph through _buildElementFromValue and _objectToElements. Each property
 * becomes a child element named after it, and each list or array item becomes an element named
 * "_". Simple values are stored in an "s" or "p" attribute, and a "null" attribute marks a null.
 * _objectStack holds the objects on the current path, so a cycle throws instead of recursing
 * without end. Deserialize rebuilds objects with _objectFromElement, taking every type from the
 * caller's Type and the property types rather than from the type names written into the XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace org.ralnovel.Xml
{
	public class SxonSerializer
	{
		/// <summary>
		/// Short XML names keep the output compact. An object with an int property Count of 3
		/// serializes as &lt;_ o="Full.Type.Name"&gt;&lt;Count p="3" /&gt;&lt;/_&gt;.
		/// </summary>
		private const string ANONYMOUS_ELEMENT_NAME = "_";
		private const string ARRAY_ATTRIBUTE_NAME = "a";
		private const string OBJECT_ATTRIBUTE_NAME = "o";
		private const string STRING_ATTRIBUTE_NAME = "s";
		private const string PRIMITIVE_ATTRIBUTE_NAME = "p";
		/// <summary>
		/// Only the presence of this attribute is checked, so its value is always written empty.
		/// </summary>
		private const string NULL_ATTRIBUTE_NAME = "null";

		/// <summary>
		/// Holds the objects whose elements are being built right now, from the root down to the
		/// current one.
		/// </summary>
		private List<object> _objectStack;

		public XDocument Serialize( object target )
		{
			// A fresh list per call keeps state from an earlier or aborted call from causing a
			// false cycle error.
			_objectStack = new List<object>();
			// The root always gets the element name "_" and the target's runtime type, so target
			// must not be null.
			XElement element = _buildElementFromValue( ANONYMOUS_ELEMENT_NAME, target.GetType(), target );
			XDocument xml = new XDocument( element );
			return xml;
		}

		public object Deserialize( String xml, Type type )
		{
			return Deserialize( XDocument.Parse( xml ), type );
		}

		public object Deserialize( XDocument xml, Type type )
		{
			// Only the root element is read. The "o" and "a" type attributes are ignored, so the
			// supplied type must match what was serialized.
			XElement element = xml.Root;
			return _objectFromElement( element, type );
		}


		/// <summary>
		/// Builds an instance of type from element. Arrays and List&lt;T&gt; or IList&lt;T&gt; get
		/// one item per child element; any other type is created through its parameterless
		/// constructor and filled property by property.
		/// </summary>
		private object _objectFromElement( XElement element, Type type )
		{
			object target = null;

			// An array's length is unknown until the children are counted, so items are gathered
			// in an ArrayList first.
			if(type.IsArray)
			{
				target = new ArrayList();
			}
			else
			{
				target = Activator.CreateInstance(type);
			}

			if(type.IsArray || _isGenericList( type ))
			{
				Type listType = null;

				if(type.IsArray)
				{
					listType = type.GetElementType();
				}
				else
				{
					listType = type.GetGenericArguments()[0];
				}

				foreach(XElement child in element.Elements())
				{
					_addListItemFromElement( target, listType, child );
				}

				if(target is ArrayList)
				{
					// ToArray with the element type yields a typed array such as int[] rather than
					// object[], so it can be assigned to the property.
					target = ( (ArrayList)target ).ToArray( listType );
				}
			}
			else
			{
				BindingFlags bindingFlags = ( BindingFlags.Instance | BindingFlags.Public );
				PropertyInfo[] propertyInfos = type.GetProperties( bindingFlags );

				foreach(PropertyInfo propertyInfo in propertyInfos)
				{
					Type propType = propertyInfo.PropertyType;

					// Read-only properties are written by Serialize but skipped here, since they
					// cannot be set.
					if(propertyInfo.CanWrite)
					{
						// Children are matched by property name, so their order in the XML does
						// not matter. A child element is expected for each writable property.
						XElement child = element.Element( propertyInfo.Name );
						object value = null;

						if(_isSimpleType( propType ))
						{
							value = _valueFromElement( child, propType );
						}
						else if(_hasNullFlag( child ) == false)
						{
							value = _objectFromElement( child, propType );
						}

						propertyInfo.SetValue( target, value, null );
					}
				}
			}

			return target;
		}

		/// <summary>
		/// Parses one list or array item and appends it. A null flag adds a null entry for strings,
		/// DateTime, Guid, nullable types and complex types, but throws for non-nullable value
		/// types.
		/// </summary>
		private void _addListItemFromElement( Object list, Type type, XElement element )
		{
			object item = null;

			if(_isSimpleType( type ))
			{
				bool isNull = _hasNullFlag( element );

				if(type == typeof( string ))
				{
					if(isNull == false)
					{
						item = element.Attribute( STRING_ATTRIBUTE_NAME ).Value;
					}
				}
				else if(type == typeof( DateTime ))
				{
					if(isNull == false)
					{
						item = DateTime.Parse( element.Attribute( STRING_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( Guid ))
				{
					if(isNull == false)
					{
						item = new Guid( element.Attribute( STRING_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( bool ))
				{
					if(isNull == false)
					{
						item = Boolean.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found for a non-nullable property type." );
					}
				}
				else if(type == typeof( Nullable<bool> ))
				{
					if(isNull == false)
					{
						item = Boolean.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( byte ))
				{
					if(isNull == false)
					{
						item = Byte.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found in the serialized array data but the target List<> type does not allow nulls." );
					}
				}
				else if(type == typeof( Nullable<byte> ))
				{
					if(isNull == false)
					{
						item = Byte.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( Int32 ))
				{
					if(isNull == false)
					{
						item = Int32.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found in the serialized array data but the target List<> type does not allow nulls." );
					}
				}
				else if(type == typeof( Nullable<int> ))
				{
					if(isNull == false)
					{
						item = Int32.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( Int64 ))
				{
					if(isNull == false)
					{
						item = Int64.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found in the serialized array data but the target List<> type does not allow nulls." );
					}
				}
				else if(type == typeof( Nullable<long> ))
				{
					if(isNull == false)
					{
						item = Int64.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( float ))
				{
					if(isNull == false)
					{
						item = float.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found in the serialized array data but the target List<> type does not allow nulls." );
					}
				}
				else if(type == typeof( Nullable<float> ))
				{
					if(isNull == false)
					{
						item = float.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
				else if(type == typeof( decimal ))
				{
					if(isNull == false)
					{
						item = decimal.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
					else
					{
						throw new ArgumentException( "A null value was found in the serialized array data but the target List<> type does not allow nulls." );
					}
				}
				else if(type == typeof( Nullable<decimal> ))
				{
					if(isNull == false)
					{
						item = decimal.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
					}
				}
			}
			else if(_hasNullFlag( element ) == false)
			{
				item = _objectFromElement( element, type );
			}

			// Add is found by reflection so the same code appends to the ArrayList used for arrays
			// and to a List<T>.
			MethodInfo method = list.GetType().GetMethod("Add");

			method.Invoke( list, new object[] { item } );
		}

		/// <summary>
		/// Reads a simple property value. string, DateTime and Guid come from the "s" attribute and
		/// the numeric and bool types from "p", matching _buildSimpleTypeElement. A null flag gives
		/// null for nullable types and throws for non-nullable ones.
		/// </summary>
		private object _valueFromElement( XElement element, Type type )
		{
			object value = null;
			bool isNull = _hasNullFlag( element );

			if(type == typeof( string ))
			{
				if(isNull == false)
				{
					value = element.Attribute( STRING_ATTRIBUTE_NAME ).Value;
				}
			}
			else if(type == typeof( DateTime ))
			{
				if(isNull == false)
				{
					value = DateTime.Parse( element.Attribute( STRING_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( Guid ))
			{
				if(isNull == false)
				{
					value = new Guid( element.Attribute( STRING_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( bool ))
			{
				if(isNull == false)
				{
					value = Boolean.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<bool> ))
			{
				if(isNull == false)
				{
					value = Boolean.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( byte ))
			{
				if(isNull == false)
				{
					value = Byte.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<byte> ))
			{
				if(isNull == false)
				{
					value = Byte.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( Int32 ))
			{
				if(isNull == false)
				{
					value = Int32.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<int> ))
			{
				if(isNull == false)
				{
					value = Int32.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( Int64 ))
			{
				if(isNull == false)
				{
					value = Int64.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<long> ))
			{
				if(isNull == false)
				{
					value = Int64.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( float ))
			{
				if(isNull == false)
				{
					value = float.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<float> ))
			{
				if(isNull == false)
				{
					value = float.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}
			else if(type == typeof( decimal ))
			{
				if(isNull == false)
				{
					value = decimal.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
				else
				{
					throw new ArgumentException( "A null value was found for a non-nullable property type." );
				}
			}
			else if(type == typeof( Nullable<decimal> ))
			{
				if(isNull == false)
				{
					value = decimal.Parse( element.Attribute( PRIMITIVE_ATTRIBUTE_NAME ).Value );
				}
			}

			return value;
		}

		/// <summary>
		/// Produces the child elements for a non-null complex value: one per item for arrays and
		/// generic lists, otherwise one per public instance property.
		/// </summary>
		private List<XElement> _objectToElements( XElement parentElement, Object target )
		{
			// Pushed before visiting children and popped after, so only ancestors of the current
			// object are on the stack.
			_stack( target );

			List<XElement> elementList = new List<XElement>();
			Type type = target.GetType();

			if(type.IsArray || _isGenericList( type ))
			{
				Type listType = null;

				if(type.IsArray)
				{
					listType = type.GetElementType();
				}
				else
				{
					listType = type.GetGenericArguments()[0];
				}

				foreach(object item in (IEnumerable)target)
				{
					// Items are written with the list's declared element type, not each item's
					// runtime type.
					elementList.Add( _buildElementFromValue( ANONYMOUS_ELEMENT_NAME, listType, item ) );
				}
			}
			else
			{
				BindingFlags bindingFlags = ( BindingFlags.Instance | BindingFlags.Public );
				PropertyInfo[] propertyInfos = type.GetProperties( bindingFlags );

				foreach(PropertyInfo propertyInfo in propertyInfos)
				{
					// Every public property is read, including read-only ones, which Deserialize
					// later skips.
					elementList.Add( _buildElementFromValue( propertyInfo.Name, propertyInfo.PropertyType, propertyInfo.GetValue( target, null ) ) );
				}
			}

			_unstack( target );

			return elementList;
		}

		/// <summary>
		/// Throws if the object is already an ancestor. If A.Child is B and B.Parent is A, the
		/// stack holds [A, B] when A is reached again, so the call throws.
		/// </summary>
		private void _stack( object item )
		{
			if(_objectStack.Contains( item ))
			{
				throw new ArgumentException( "Object already serialized as parent.  Object graph appears to have cyclic redundancy." );
			}
			else
			{
				_objectStack.Add( item );
			}
		}

		private void _unstack( object item )
		{
			// Removal after the children are done lets one object appear in several sibling
			// positions without counting as a cycle.
			_objectStack.Remove( item );
		} 
		
		/// <summary>
		/// Writes a simple value as one attribute on element. A null string property Name becomes
		/// &lt;Name s="" null="" /&gt;, which keeps the attribute present while the null flag marks
		/// the value as missing.
		/// </summary>
		private XElement _buildSimpleTypeElement( XElement element, Type type, object value )
		{
			string attribName = PRIMITIVE_ATTRIBUTE_NAME;

			if(
				type == typeof( string ) ||
				type == typeof( DateTime ) ||
				type == typeof( Guid )
			)
			{
				attribName = STRING_ATTRIBUTE_NAME;
			}

			if(value == null)
			{
				element.Add( new XAttribute( attribName, String.Empty ) );		// add empty STRING or PRIMITIVE attribute
				element.Add( new XAttribute( NULL_ATTRIBUTE_NAME, String.Empty ) );
			}
			else
			{
				string strValue = value.ToString();

				if(type == typeof( DateTime ))
				{
					// The "s" format gives a sortable, culture-independent pattern that
					// DateTime.Parse reads back, though it drops the time zone kind.
					strValue = ( (DateTime)value ).ToString( "s" );		// do special DateTime serialization
				}

				element.Add( new XAttribute( attribName, strValue ) );
			}

			return element;
		}

		/// <summary>
		/// Builds the element for one value. A complex type is tagged with "a" for arrays and
		/// generic lists or "o" for other objects, plus the full type name, and then either the
		/// null flag or its child elements.
		/// </summary>
		private XElement _buildElementFromValue( String elementName, Type type, Object value )
		{
			XElement element = new XElement( elementName );

			if(_isSimpleType( type ))
			{
				element = _buildSimpleTypeElement( element, type, value );
			}
			else
			{
				if(type.IsArray || _isGenericList( type ))
				{
					element.Add( new XAttribute( ARRAY_ATTRIBUTE_NAME, type.FullName ) );
				}
				else
				{
					element.Add( new XAttribute( OBJECT_ATTRIBUTE_NAME, type.FullName ) );
				}

				if(value == null)
				{
					element.Add( new XAttribute( NULL_ATTRIBUTE_NAME, String.Empty ) );
				}
				else
				{
					List<XElement> listElements = _objectToElements( element, value );
					element.Add( listElements );
				}
			}

			return element;
		}

		/// <summary>
		/// The generic value type test covers Nullable&lt;T&gt;, so int? is written as an attribute
		/// rather than as an object.
		/// </summary>
		private bool _isSimpleType( Type type )
		{
			return( 
				type.IsPrimitive ||
				type == typeof( string ) ||
				type == typeof( decimal ) ||
				type == typeof( DateTime ) ||
				type == typeof( Guid ) ||
				( type.IsGenericType && type.IsValueType )
			);
		}

		/// <summary>
		/// Only List&lt;T&gt; and IList&lt;T&gt; count as lists. Other generic collections fall
		/// through and are treated as ordinary objects.
		/// </summary>
		private bool _isGenericList( Type type )
		{
			bool result = false;

			if(type.IsGenericType)
			{
				Type genericType = type.GetGenericTypeDefinition();
				result = ( genericType == typeof( List<> ) || genericType == typeof( IList<> ) );
			}
			return result;
		}

		/// <summary>
		/// Only the attribute's presence matters; its value is ignored.
		/// </summary>
		private bool _hasNullFlag( XElement element )
		{
			return ( element.Attribute( NULL_ATTRIBUTE_NAME ) != null );
		}
	}
}
