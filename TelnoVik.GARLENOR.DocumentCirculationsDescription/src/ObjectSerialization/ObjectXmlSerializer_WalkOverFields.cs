/*
 * Serializes an object by reflection as one child element per instance field and rebuilds it the
 * same way. Serialize writes a version attribute when the type carries
 * SerializedObjectVersionAttribute and skips back-reference and null fields. For each remaining
 * field it writes either a fixed constant or the output of a per-field serializer. Deserialize
 * requires the stored version to equal the type's and creates the object through a parameterless
 * constructor that may be private. It then sets every field, handing back-reference fields the
 * parent object. Per-field serializers come from a SerializerAttribute when present, otherwise
 * from the supplied ObjectXmlSerializers.
 */
using System;
using System.Reflection;
using System.Xml;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization
{
    public class ObjectXmlSerializer_WalkOverFields : ObjectXmlSerializer
    {
        public override void Serialize(XmlElement xmlElement, object obj, ObjectXmlSerializers objectXmlSerializers)
        {
            // Uses the runtime type of obj; a null obj throws NullReferenceException.
            var objectType = obj.GetType();

            Version version = FindSerializedObjectVersion(objectType);
            if (version != null)
            {
                xmlElement.SetAttribute("version", version.ToString());
            }
            
            // These flags return public and non-public instance fields, but not static fields, nor
            // private fields declared in base classes.
            foreach (FieldInfo fieldInfo in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (fieldInfo.GetCustomAttributes(typeof (ReferenceToParentAttribute), false).Length > 0)
                {
                    // Обратную ссылку не сериализуем.
                    continue;
                }

                object fieldValue = fieldInfo.GetValue(obj);
                if (fieldValue == null)
                {
                    // Пустые поля тоже не сериализуем.
                    continue;
                }

                // The name comes from SerializedNameAttribute if present, else the field name, so
                // a field named request becomes <request>.
                XmlElement fieldElement = xmlElement.OwnerDocument.CreateElement(CalculateSerializedName(fieldInfo));
                xmlElement.AppendChild(fieldElement);

                var serializationConstant = FindSerializationConstant(fieldInfo);
                if (serializationConstant != null)
                {
                    // The real value is dropped. On reading, this text goes to the field's
                    // serializer, not back through the constant.
                    fieldElement.InnerText = serializationConstant;
                    continue;
                }

                var fieldObjectSerializer = GetObjectXmlSerializer(fieldInfo, objectXmlSerializers);
                fieldObjectSerializer.Serialize(fieldElement, fieldValue, objectXmlSerializers);
            }
        }

        public override object Deserialize(XmlElement xmlElement, ObjectXmlSerializers objectXmlSerializers, object parentObject, Type objectType)
        {
            // No version attribute on the type means the XML must carry none. Otherwise the XML
            // must carry exactly that version: expected 1.0 accepts 1.0 and rejects 1.1 or a
            // missing attribute.
            var expectedVersion = FindSerializedObjectVersion(objectType);
            var actualVersion = xmlElement.GetAttribute("version");
            if (expectedVersion == null)
            {
                if (actualVersion != "")
                {
                    throw new ObjectDeserializationException(String.Format("Для объекта типа '{0}' не поддерживается версия '{1}' сериализованного представления", objectType, actualVersion));
                }
            }
            else
            {
                if (actualVersion == "")
                {
                    throw new ObjectDeserializationException(String.Format("Для объекта типа '{0}' поддерживается только версия '{1}' сериализованного представления", objectType, expectedVersion));
                }
                
                // Text that is not a version string throws from the Version constructor before the
                // comparison.
                var version = new Version(actualVersion);
                // CompareTo counts unset parts, so 1.0 and 1.0.0 are unequal and rejected.
                if (expectedVersion.CompareTo(version) != 0)
                {
                    throw new ObjectDeserializationException(String.Format("Для объекта типа '{0}' поддерживается только версия '{1}' сериализованного представления и не поддерживается версия '{2}'", objectType, expectedVersion, version));
                }
            }
            
            // The true argument allows a private parameterless constructor; a type with none
            // throws here.
            object obj = Activator.CreateInstance(objectType, true);
            
            // Every field is set, so a field missing from the XML gets null, which SetValue turns
            // into the default for value types.
            foreach (FieldInfo fieldInfo in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) )
            {
                object unserializedFieldValue = null;
                object[] referenceToParentAttributes = fieldInfo.GetCustomAttributes(typeof(ReferenceToParentAttribute), false);
                if (referenceToParentAttributes.Length > 0)
                {
                    var bagName = ((ReferenceToParentAttribute)referenceToParentAttributes[0]).BagName;
                    // An empty BagName accepts any parent. Otherwise the parent element's name
                    // must match or the field stays null, and ParentNode is only read in that
                    // case.
                    if (bagName == "" || bagName == xmlElement.ParentNode.Name)
                    {
                        unserializedFieldValue = parentObject;
                    }
                }
                else
                {
                    XmlElement fieldXmlElement = (XmlElement)xmlElement.SelectSingleNode(CalculateSerializedName(fieldInfo));
                    if (fieldXmlElement != null)
                    {
                        // obj is passed as parent, so nested back-references get the object that
                        // is still being filled.
                        unserializedFieldValue = GetObjectXmlSerializer(fieldInfo, objectXmlSerializers).Deserialize(fieldXmlElement, objectXmlSerializers, obj, fieldInfo.FieldType);
                    }
                }
                fieldInfo.SetValue(obj, unserializedFieldValue);
            }
            return obj;
        }

        #region Вспомогательные методы
        
        /// <summary>
        /// Only the first SerializerAttribute on the field is used.
        /// </summary>
        private ObjectXmlSerializer GetObjectXmlSerializer(FieldInfo fieldInfo, ObjectXmlSerializers defaultObjectXmlSerializers)
        {
            object[] serializerAttributes = fieldInfo.GetCustomAttributes(typeof(SerializerAttribute), false);
            if (serializerAttributes.Length == 0)
            {
                return defaultObjectXmlSerializers.GetObjectSerializer(fieldInfo.FieldType);
            }
            return ((SerializerAttribute)serializerAttributes[0]).CreateSerializer();
        }

        private string FindSerializationConstant(FieldInfo fieldInfo)
        {
            object[] serializeAsConstantAttributes = fieldInfo.GetCustomAttributes(typeof (SerializeAsConstantAttribute), false);
            if (serializeAsConstantAttributes.Length == 0)
            {
                return null;
            }
            return ((SerializeAsConstantAttribute)serializeAsConstantAttributes[0]).ConstantValue;
        }

        private Version FindSerializedObjectVersion(Type objectType)
        {
        	// inherit is false, so a derived type does not take its base type's version.
        	var serializedObjectVersionAttributes = objectType.GetCustomAttributes(typeof (SerializedObjectVersionAttribute), false);
            if (serializedObjectVersionAttributes.Length == 0)
            {
                return null;
            }
			return ((SerializedObjectVersionAttribute) serializedObjectVersionAttributes[0]).Value;
        }

        private string CalculateSerializedName(FieldInfo fieldInfo)
        {
            var serializedNameAttributes = fieldInfo.GetCustomAttributes(typeof(SerializedNameAttribute), false);
            if (serializedNameAttributes.Length > 0)
            {
                return ((SerializedNameAttribute)serializedNameAttributes[0]).Name;
            }

            return fieldInfo.Name;
        }

        #endregion
    }
}
