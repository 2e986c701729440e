/*
 * Saves and restores an object by copying its public instance fields that carry the
 * AbstractStorageField attribute to and from a length-prefixed binary layout. The layout is a
 * UTF-8 full type name, an entry count, then for each field its name and its encoded value, every
 * length written as a 4-byte BitConverter int. GetTypeForType picks an encoding for each field's
 * declared type, and the GetBytesForDataType and GetValueFromBytes switches must stay in step for
 * every DataTypeId. Nested IAbstractStorageDataClass values, and list or array elements, recurse
 * through the same methods. Loading reads the type name first, checks it in ResolveStoredType,
 * creates an instance and fills its fields by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// Each instance wraps one target object, and every instance method reads or writes that object's
/// marked fields.
/// </summary>
public class AbstractStorage
{
    /// <summary>
    /// Marked fields of the target's type, found once in the constructor. Stays null when the type
    /// has none.
    /// </summary>
    [NonSerialized]
    private FieldInfo[] MyFields;

    /// <summary>
    /// The object whose fields are encoded or assigned.
    /// </summary>
    [NonSerialized]
    private object ToSerializeAndDeserialize;

    /// <summary>
    /// Only public instance fields are scanned, so private fields and properties are never stored,
    /// even if marked.
    /// </summary>
    public AbstractStorage(object objectToSerializeDeserialize)
    {
        this.ToSerializeAndDeserialize = objectToSerializeDeserialize;

        {
            List<FieldInfo> tempFields = new List<FieldInfo>();

            FieldInfo[] allFields = this.ToSerializeAndDeserialize.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);
            for (int i = 0; i < allFields.Length; i++)
            {
                if (HasAttribute(allFields[i], typeof(AbstractStorageField)) == true)
                {
                    tempFields.Add(allFields[i]);
                }
            }


            // MyFields is left null rather than empty when nothing is marked.
            // BuildDictionaryViaReflection and the instance Load then need a non-null array, so
            // only Save checks for this case.
            if (tempFields.Count > 0)
            {
                this.MyFields = tempFields.ToArray();
            }
        }
    }


    /// <summary>
    /// Unlike HasAttribute, only an exact type match counts here, with no check of the attribute's
    /// base type.
    /// </summary>
    public static bool AttributesHaveType(object[] attributes, Type requiredType)
    {
        for (int i = 0; i < attributes.Length; ++i)
        {
            if (attributes[i].GetType() == requiredType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// An attribute matches if its own type or its direct base type equals requiredType, so a
    /// subclass one level down counts but a grandchild does not. Attributes inherited from
    /// overridden members are not looked at because inherit is false.
    /// </summary>
    public static bool HasAttribute(MemberInfo member, Type requiredType)
    {
        Attribute[] attributes = (Attribute[])member.GetCustomAttributes(typeof(Attribute), false);
        if (attributes != null && attributes.Length != 0)
        {
            for (int i = 0; i < attributes.Length; ++i)
            {
                if (attributes[i].GetType() == requiredType)
                {
                    return true;
                }

                if (attributes[i].GetType().BaseType == requiredType)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Maps field name to encoded bytes. Null field values are left out. So is any value whose
    /// encoder returns null, such as a GeneralObject field, so those fields keep their constructed
    /// default when loaded.
    /// </summary>
    protected Dictionary<string, byte[]> BuildDictionaryViaReflection()
    {
        Dictionary<string, byte[]> dictionary = new Dictionary<string, byte[]>();

        for (int fieldIndex = 0; fieldIndex < this.MyFields.Length; fieldIndex++)
        {
            FieldInfo field = this.MyFields[fieldIndex];
            object objectValue = field.GetValue(this.ToSerializeAndDeserialize);
            if (objectValue != null)
            {
                DataTypeId dataTypeId = GetTypeForField(field);
                byte[] valueData = GetBytesForDataType(dataTypeId, objectValue);
                if (valueData != null)
                {
                    dictionary.Add(field.Name, valueData);
                }
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Reads the entry count and the name/value pairs that follow the type name, moving startIndex
    /// past everything it consumes so a caller can continue after a nested object.
    /// </summary>
    protected void Load(byte[] bytes, ref int startIndex)
    {
        int numberOfEntriesInDictionary = BitConverter.ToInt32(bytes, startIndex);
        startIndex += 4;

        for (int i = 0; i < numberOfEntriesInDictionary; ++i)
        {
            int nameLength = BitConverter.ToInt32(bytes, startIndex);
            startIndex += 4;
            // Checks that the stored length is not negative and does not run past the buffer
            // before any bytes are decoded.
            EnsureAvailable(bytes, startIndex, nameLength);

            string name = Encoding.UTF8.GetString(bytes, startIndex, nameLength);
            startIndex += nameLength;

            int valueDataLength = BitConverter.ToInt32(bytes, startIndex);
            startIndex += 4;
            EnsureAvailable(bytes, startIndex, valueDataLength);

            // Each value is copied into its own buffer and decoded from index 0, so the outer
            // cursor always advances by exactly the stored length, however the value decodes.
            byte[] valueData = new byte[valueDataLength];
            Array.Copy(bytes, startIndex, valueData, 0, valueDataLength);
            startIndex += valueData.Length;

            // Fields are matched by name with a linear search. Stored names with no matching field
            // are skipped, and fields with no stored entry keep whatever the new instance gave
            // them.
            FieldInfo fieldInfo = null;
            foreach (FieldInfo info in this.MyFields)
            {
                if (info.Name == name)
                {
                    fieldInfo = info;
                    break;
                }
            }

            if (fieldInfo != null)
            {
                int index = 0;
                // The encoding is chosen again from the field's current declared type, because no
                // type id is stored. A changed field type therefore decodes the old bytes with the
                // new rules.
                DataTypeId dataTypeId = GetTypeForField(fieldInfo);
                fieldInfo.SetValue(this.ToSerializeAndDeserialize, GetValueFromBytes(valueData, dataTypeId, fieldInfo.FieldType, ref index, valueData.Length));
            }
        }
    }

    /// <summary>
    /// Decodes one value starting at startIndex and advances it by the bytes used. count is the
    /// stored byte length of this value, and only the String case relies on it.
    /// </summary>
    private object GetValueFromBytes(byte[] valueBytes, DataTypeId dataTypeId, Type fieldType, ref int startIndex, int count)
    {
        switch (dataTypeId)
        {
            case DataTypeId.Boolean:
                {
                    bool boolean = BitConverter.ToBoolean(valueBytes, startIndex);
                    startIndex += 1;
                    return boolean;
                }
            case DataTypeId.Byte:
                {
                    byte b = valueBytes[startIndex];
                    startIndex += 1;
                    return b;
                }
            case DataTypeId.SByte:
                {
                    sbyte sb = (sbyte)valueBytes[startIndex];
                    startIndex += 1;
                    return sb;
                }
            case DataTypeId.Char:
                {
                    char c = BitConverter.ToChar(valueBytes, startIndex);
                    startIndex += 2;
                    return c;
                }
            case DataTypeId.Decimal:
                {
                    // Rebuilds the decimal from the four 32-bit parts written by decimal.GetBits:
                    // 4 ints × 4 bytes = 16 bytes.
                    decimal m = new decimal(new int[] { BitConverter.ToInt32(valueBytes, startIndex), BitConverter.ToInt32(valueBytes, startIndex + 4), BitConverter.ToInt32(valueBytes, startIndex + 8), BitConverter.ToInt32(valueBytes, startIndex + 12) });
                    startIndex += 16;
                    return m;
                }
            case DataTypeId.Double:
                {
                    double d = BitConverter.ToDouble(valueBytes, startIndex);
                    startIndex += 8;
                    return d;
                }
            case DataTypeId.Single:
                {
                    float f = BitConverter.ToSingle(valueBytes, startIndex);
                    startIndex += 4;
                    return f;
                }
            case DataTypeId.Int32:
                {
                    int i = BitConverter.ToInt32(valueBytes, startIndex);
                    startIndex += 4;
                    return i;
                }
            case DataTypeId.UInt32:
                {
                    uint i = BitConverter.ToUInt32(valueBytes, startIndex);
                    startIndex += 4;
                    return i;
                }
            case DataTypeId.Int64:
                {
                    long l = BitConverter.ToInt64(valueBytes, startIndex);
                    startIndex += 8;
                    return l;
                }
            case DataTypeId.UInt64:
                {
                    ulong ul = BitConverter.ToUInt64(valueBytes, startIndex);
                    startIndex += 8;
                    return ul;
                }
            case DataTypeId.Int16:
                {
                    short s = BitConverter.ToInt16(valueBytes, startIndex);
                    startIndex += 2;
                    return s;
                }
            case DataTypeId.UInt16:
                {
                    ushort ushrt = BitConverter.ToUInt16(valueBytes, startIndex);
                    startIndex += 2;
                    return ushrt;
                }
            case DataTypeId.String:
                {
                    // The leading flag byte is stepped over without being used. The text length is
                    // the value length minus that byte.
                    bool isStringNotNullNorEmpty = BitConverter.ToBoolean(valueBytes, startIndex);
                    startIndex += 1;

                    // Example: "abc" is stored as 4 bytes (flag plus 3), so count is 4 and 3 bytes
                    // are decoded. An empty string has count 1 and decodes to "".
                    string str = Encoding.UTF8.GetString(valueBytes, startIndex, count - 1);
                    startIndex += (count - 1);
                    return str;

                }
            case DataTypeId.DataStorageObject:
                {
                    // A nested object carries its own type-name prefix, then the entry block that
                    // the recursive Load reads from this same buffer and cursor.
                    int strLength = BitConverter.ToInt32(valueBytes, startIndex);
                    startIndex += 4;
                    EnsureAvailable(valueBytes, startIndex, strLength);
                    string str = Encoding.UTF8.GetString(valueBytes, startIndex, strLength);
                    startIndex += strLength;

                    // The stored type must be assignable to the field's declared type and must
                    // have marked fields, or loading throws InvalidDataException.
                    Type type = ResolveStoredType(str, fieldType);

                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // stored type.
                    object instance = Activator.CreateInstance(type);
                    AbstractStorage storage = new AbstractStorage(instance);
                    storage.Load(valueBytes, ref startIndex);
                    return instance;

                }
            case DataTypeId.Enumeration:
                {
                    int enumValue = BitConverter.ToInt32(valueBytes, startIndex);
                    startIndex += 4;

                    // The stored int is turned back into a value of the field's enum type.
                    return Enum.ToObject(fieldType, enumValue);
                }
            case DataTypeId.DateTime:
                {
                    long dTicks = BitConverter.ToInt64(valueBytes, startIndex);
                    startIndex += 8;

                    return DateTime.FromBinary(dTicks);
                }
            case DataTypeId.List:
                {
                    int arrayCount = BitConverter.ToInt32(valueBytes, startIndex);
                    // Each item needs at least its 4-byte length prefix, so the count is checked
                    // against the bytes after the count, before the count is skipped.
                    EnsureItemCount(valueBytes, startIndex + 4, arrayCount);

                    var listType = typeof(List<>);
                    // The element type comes from the field's declared List<T>, not from the
                    // runtime types the items had when written.
                    var specificListType = listType.MakeGenericType(fieldType.GetGenericArguments()[0]);
                    System.Collections.IList instance = (System.Collections.IList)specificListType.GetConstructor(Type.EmptyTypes).Invoke(null);

                    startIndex += 4;

                    for (int arrayIndex = 0; arrayIndex < arrayCount; ++arrayIndex)
                    {
                        // Every item has its own length prefix, which a string element needs as
                        // its count.
                        int arrayItemCount = BitConverter.ToInt32(valueBytes, startIndex);
                        startIndex += 4;

                        // Get Data 
                        object data = GetValueFromBytes(valueBytes, GetTypeForType(fieldType.GetGenericArguments()[0]), fieldType.GetGenericArguments()[0], ref startIndex, arrayItemCount);
                        instance.Add(data);

                    }
                    return instance;
                }
            case DataTypeId.Array:
                {
                    bool isArrayNotNull = BitConverter.ToBoolean(valueBytes, startIndex);
                    startIndex += 1;

                    if (isArrayNotNull == true)
                    {
                        int arrayCount = BitConverter.ToInt32(valueBytes, startIndex);
                        startIndex += 4;

                        // An array written with a true flag always has at least one element, so a
                        // zero count is read as null.
                        if(arrayCount == 0)
                        {
                            return null;
                        }

                        EnsureItemCount(valueBytes, startIndex, arrayCount);

                        Array array = Array.CreateInstance(fieldType.GetElementType(), arrayCount);

                        for (int arrayIndex = 0; arrayIndex < arrayCount; ++arrayIndex)
                        {
                            int arrayItemCount = BitConverter.ToInt32(valueBytes, startIndex);
                            startIndex += 4;

                            // A zero length marks an element that was null or encoded to nothing,
                            // and leaves that slot at the element type's default.
                            if (arrayItemCount != 0)
                            {
                                // Get Data 
                                object data = GetValueFromBytes(valueBytes, GetTypeForType(fieldType.GetElementType()), fieldType.GetElementType(), ref startIndex, arrayItemCount);
                                array.SetValue(data, arrayIndex);
                            }
                        }
                        return array;
                    }
                    else
                    {
                        return null;
                    }
                }
        }

        return null;
    }

    /// <summary>
    /// Returns null for GeneralObject, which has no case here. BuildDictionaryViaReflection then
    /// omits the field.
    /// </summary>
    private byte[] GetBytesForDataType(DataTypeId dataTypeId, object valueData)
    {
        byte[] valueBytes = null;

        switch (dataTypeId)
        {
            case DataTypeId.Boolean:
                valueBytes = BitConverter.GetBytes((bool)valueData);
                break;

            case DataTypeId.Byte:
                valueBytes = new byte[] { (byte)valueData };
                break;

            case DataTypeId.SByte:
                // Casting through sbyte keeps the bit pattern, so -1 is stored as 0xFF and read
                // back as (sbyte)0xFF.
                valueBytes = new byte[] { (byte)(sbyte)valueData };
                break;

            case DataTypeId.Char:
                valueBytes = BitConverter.GetBytes((char)valueData);
                break;

            case DataTypeId.Decimal:
                {
                    List<byte> byteValues = new List<byte>();
                    foreach (int part in decimal.GetBits((decimal)valueData))
                    {
                        byteValues.AddRange(BitConverter.GetBytes(part));
                    }
                    valueBytes = byteValues.ToArray();
                    break;
                }

            case DataTypeId.Double:
                valueBytes = BitConverter.GetBytes((double)valueData);
                break;

            case DataTypeId.Single:
                valueBytes = BitConverter.GetBytes((Single)valueData);
                break;

            case DataTypeId.Int32:
                valueBytes = BitConverter.GetBytes((int)valueData);
                break;

            case DataTypeId.UInt32:
                valueBytes = BitConverter.GetBytes((UInt32)valueData);
                break;

            case DataTypeId.Int64:
                valueBytes = BitConverter.GetBytes((Int64)valueData);
                break;

            case DataTypeId.UInt64:
                valueBytes = BitConverter.GetBytes((UInt64)valueData);
                break;

            case DataTypeId.Int16:
                valueBytes = BitConverter.GetBytes((short)valueData);
                break;

            case DataTypeId.UInt16:
                valueBytes = BitConverter.GetBytes((ushort)valueData);
                break;

            case DataTypeId.String:
                {
                    List<byte> byteValues = new List<byte>();
                    // This compares references with string.Empty. For any empty string, either
                    // branch yields a single byte, which decodes back as empty.
                    if (valueData == null || valueData == (object)string.Empty)
                    {
                        byteValues.AddRange(BitConverter.GetBytes(false));
                    }
                    else
                    {
                        byteValues.AddRange(BitConverter.GetBytes(true));
                        byteValues.AddRange(Encoding.UTF8.GetBytes((string)valueData));
                    }
                    valueBytes = byteValues.ToArray();
                    break;
                }

            case DataTypeId.DateTime:
                // Ticks are written as 8 bytes and read back with DateTime.FromBinary.
                valueBytes = BitConverter.GetBytes(((DateTime)valueData).Ticks);
                break;

            case DataTypeId.DataStorageObject:
                {
                    // The nested bytes include the nested type name, matching what the
                    // DataStorageObject read case expects.
                    AbstractStorage storage = new AbstractStorage(valueData);
                    valueBytes = storage.ConvertDataStorageObjectToBytes();
                    break;
                }

            case DataTypeId.Enumeration:
                {
                    // Enum values are always stored as 4-byte ints, whatever the enum's underlying
                    // type.
                    int value = Convert.ToInt32((Enum)valueData);
                    valueBytes = BitConverter.GetBytes(value);
                    break;
                }

            case DataTypeId.List:
                {
                    System.Collections.IList array = valueData as System.Collections.IList;

                    List<byte> byteValues = new List<byte>();
                    // A placeholder count, overwritten once the number of items actually written
                    // is known.
                    byteValues.AddRange(BitConverter.GetBytes(array.Count));
                    int writtenCount = 0;

                    for (int i = 0; i < array.Count; ++i)
                    {
                        // Any item whose encoding throws is dropped from the output. This covers a
                        // null item, whose GetType call throws, and an item with no encoding,
                        // whose null result throws on Length.
                        try
                        {
                            var arrayItemType = GetTypeForType(array[i].GetType());
                            byte[] arrayItemValue = GetBytesForDataType(arrayItemType, array[i]);

                            byteValues.AddRange(BitConverter.GetBytes(arrayItemValue.Length));
                            byteValues.AddRange(arrayItemValue);
                            writtenCount++;
                        }
                        catch (Exception) { }


                    }
                    // Patches the first 4 bytes with the real count. Example: 3 items with one
                    // null give a header of 3, which is rewritten to 2, so the reader expects
                    // exactly the 2 length-prefixed items that follow.
                    byte[] writtenCountBytes = BitConverter.GetBytes(writtenCount);
                    for (int b = 0; b < writtenCountBytes.Length; ++b)
                    {
                        byteValues[b] = writtenCountBytes[b];
                    }
                    valueBytes = byteValues.ToArray();
                    break;
                }
            case DataTypeId.Array:
                {
                    List<byte> byteValues = new List<byte>();

                    Array array = ((Array)valueData);

                    // An empty array writes only a false flag, which the reader turns into null,
                    // so an empty array is loaded as null.
                    if (array.Length == 0)
                    {
                        byteValues.AddRange(BitConverter.GetBytes(false));
                    }
                    else
                    {
                        byteValues.AddRange(BitConverter.GetBytes(true));

                        // Copying into object[] boxes the elements, so value-type and
                        // reference-type arrays are walked the same way.
                        Array copyArrayData = new object[((Array)valueData).Length];
                        ((Array)valueData).CopyTo(copyArrayData, 0);

                        byteValues.AddRange(BitConverter.GetBytes(copyArrayData.Length));

                        for (int i = 0; i < copyArrayData.Length; ++i)
                        {
                            object arrayItem = copyArrayData.GetValue(i);
                            if (arrayItem == null)
                            {
                                // Null elements still take a 4-byte zero length, so element
                                // positions line up on reload.
                                int badValue = 0;
                                byteValues.AddRange(BitConverter.GetBytes(badValue));
                            }
                            else
                            {
                                var arrayItemType = GetTypeForType(arrayItem.GetType());
                                byte[] arrayItemValue = GetBytesForDataType(arrayItemType, copyArrayData.GetValue(i));
                                if (arrayItemValue == null || arrayItemValue.Length == 0)
                                {
                                    int badValue = 0;
                                    byteValues.AddRange(BitConverter.GetBytes(badValue));
                                }
                                else
                                {
                                    byteValues.AddRange(BitConverter.GetBytes(arrayItemValue.Length));
                                    byteValues.AddRange(arrayItemValue);
                                }
                            }
                        }
                    }
                    valueBytes = byteValues.ToArray();
                    break;
                }
        }

        return valueBytes;
    }



    /// <summary>
    /// Produces the full top-level layout: type-name length, type name, entry count, then name
    /// length, name, value length and value for each field. Needs at least one marked field,
    /// because MyFields is null otherwise.
    /// </summary>
    public byte[] ConvertDataStorageObjectToBytes()
    {
        Dictionary<string, byte[]> dictionary = BuildDictionaryViaReflection();

        // FullName has no assembly name, so the reader's Type.GetType can only find the type in
        // the assemblies it searches by default.
        string fullTypeName = this.ToSerializeAndDeserialize.GetType().FullName;
        byte[] fullTypeNameBytes = Encoding.UTF8.GetBytes(fullTypeName);

        List<byte> byteList = new List<byte>();

        byteList.AddRange(BitConverter.GetBytes(fullTypeNameBytes.Length));
        byteList.AddRange(fullTypeNameBytes);

        byteList.AddRange(BitConverter.GetBytes(dictionary.Count));

        // Keys are copied to an array to index them. Their order does not matter, because the
        // reader matches entries by name.
        string[] keys = new string[dictionary.Count];
        dictionary.Keys.CopyTo(keys, 0);

        for (int i = 0; i < dictionary.Count; ++i)
        {
            byte[] valueKeyBytes = Encoding.UTF8.GetBytes(keys[i]);
            byte[] valueData = dictionary[keys[i]];

            byteList.AddRange(BitConverter.GetBytes(valueKeyBytes.Length));
            byteList.AddRange(valueKeyBytes);

            byteList.AddRange(BitConverter.GetBytes(valueData.Length));
            byteList.AddRange(valueData);
        }

        return byteList.ToArray();
    }

    /// <summary>
    /// These ids are never written to the stream. They are only chosen from types during both
    /// encoding and decoding.
    /// </summary>
    private enum DataTypeId
    {
        Boolean,
        Byte,
        SByte,
        Char,
        Decimal,
        Double,
        Single,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Int16,
        UInt16,
        String,
        DataStorageObject,
        GeneralObject,
        Array,
        List,
        Enumeration,
        DateTime,
    }


    private DataTypeId GetTypeForField(FieldInfo field)
    {
        return GetTypeForType(field.FieldType);
    }

    /// <summary>
    /// Throws unless length bytes starting at startIndex lie inside the buffer. Example: with 10
    /// bytes, startIndex 4 allows at most 6, so a length of 7 throws.
    /// </summary>
    private static void EnsureAvailable(byte[] bytes, int startIndex, int length)
    {
        if (length < 0 || startIndex < 0 || startIndex > bytes.Length || length > bytes.Length - startIndex)
        {
            throw new InvalidDataException("Stored length exceeds the available data.");
        }
    }

    /// <summary>
    /// Each item takes at least 4 bytes, so the count may not exceed the remaining bytes divided by
    /// 4. Example: 20 bytes left allow at most 5 items.
    /// </summary>
    private static void EnsureItemCount(byte[] bytes, int startIndex, int itemCount)
    {
        if (itemCount < 0 || startIndex < 0 || startIndex > bytes.Length || itemCount > (bytes.Length - startIndex) / 4)
        {
            throw new InvalidDataException("Stored item count exceeds the available data.");
        }
    }

    /// <summary>
    /// Uses the same search as the constructor, so a type passes here exactly when an
    /// AbstractStorage built for it would have non-null MyFields.
    /// </summary>
    private static bool HasStorageFields(Type type)
    {
        FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
        for (int i = 0; i < fields.Length; i++)
        {
            if (HasAttribute(fields[i], typeof(AbstractStorageField)) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Rejects names that do not resolve, abstract types, interfaces, types not assignable to
    /// requiredType, and types with no marked fields. Every instance built from stored data can
    /// therefore be filled by Load.
    /// </summary>
    private static Type ResolveStoredType(string typeName, Type requiredType)
    {
        Type type = Type.GetType(typeName);
        if (type == null || type.IsAbstract || type.IsInterface || !requiredType.IsAssignableFrom(type) || !HasStorageFields(type))
        {
            throw new InvalidDataException("Unsupported stored type: " + typeName);
        }

        return type;
    }

    /// <summary>
    /// Checks are ordered: exact primitive, string and DateTime matches first, then enums, arrays
    /// and List&lt;T&gt;. The storage interface comes last, and anything else is GeneralObject.
    /// </summary>
    private DataTypeId GetTypeForType(Type type)
    {
        if (type == typeof(bool))
        {
            return DataTypeId.Boolean;
        }

        if (type == typeof(byte))
        {
            return DataTypeId.Byte;
        }

        if (type == typeof(sbyte))
        {
            return DataTypeId.SByte;
        }

        if (type == typeof(char))
        {
            return DataTypeId.Char;
        }

        if (type == typeof(decimal))
        {
            return DataTypeId.Decimal;
        }

        if (type == typeof(double))
        {
            return DataTypeId.Double;
        }

        if (type == typeof(float))
        {
            return DataTypeId.Single;
        }

        if (type == typeof(int))
        {
            return DataTypeId.Int32;
        }

        if (type == typeof(uint))
        {
            return DataTypeId.UInt32;
        }

        if (type == typeof(long))
        {
            return DataTypeId.Int64;
        }

        if (type == typeof(ulong))
        {
            return DataTypeId.UInt64;
        }

        if (type == typeof(short))
        {
            return DataTypeId.Int16;
        }

        if (type == typeof(ushort))
        {
            return DataTypeId.UInt16;
        }

        if (type == typeof(string))
        {
            return DataTypeId.String;
        }

        if (type == typeof(DateTime))
        {
            return DataTypeId.DateTime;
        }

        if (type.IsEnum == true)
        {
            return DataTypeId.Enumeration;
        }

        if (type.IsArray == true)
        {
            return DataTypeId.Array;
        }

        // Only List<T> itself matches. A class derived from List<T> falls through to the interface
        // check.
        if (type.IsGenericType == true && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            return DataTypeId.List;
        }

        // GetInterfaces also returns interfaces inherited from base types, so subclasses of a
        // storage class match too.
        Type[] foundInterfaces = type.GetInterfaces();
        foreach (Type interfaceType in foundInterfaces)
        {
            if (interfaceType == typeof(IAbstractStorageDataClass))
            {
                return DataTypeId.DataStorageObject;
            }
        }


        return DataTypeId.GeneralObject;
    }

    #region Save/Load
    /// <summary>
    /// Writes nothing, and creates no file, when the target has no marked fields.
    /// </summary>
    public void Save(string filename)
    {
        if (this.MyFields == null || this.MyFields.Length == 0)
        {
            return;
        }

        byte[] bytes = ConvertDataStorageObjectToBytes();
        // FileMode.Create replaces any existing file.
        using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
        {
            using (BinaryWriter writer = new BinaryWriter(fileStream))
            {
                // BinaryWriter.Write(byte[]) adds no length prefix, so the file holds exactly the
                // bytes that Load(byte[]) expects.
                writer.Write(bytes);
            }
        }
    }

    /// <summary>
    /// Reads the type name at the start of the buffer and builds that type, then fills it. Bytes
    /// after the last entry are ignored.
    /// </summary>
    public static object Load(byte[] bytes)
    {
        int index = 0;
        int fullTypeNameLength = BitConverter.ToInt32(bytes, index);
        index += 4;
        EnsureAvailable(bytes, index, fullTypeNameLength);
        string typeName = Encoding.UTF8.GetString(bytes, index, fullTypeNameLength);
        index += fullTypeNameLength;


        // Passing object as the required type leaves only the resolution, concreteness and
        // marked-field checks in force.
        Type type = ResolveStoredType(typeName, typeof(object));

        object instance = Activator.CreateInstance(type);
        AbstractStorage storage = new AbstractStorage(instance);
        storage.Load(bytes, ref index);
        return instance;
    }


    /// <summary>
    /// Returns null when the file does not exist. Parse errors from Load(byte[]) are passed to the
    /// caller.
    /// </summary>
    public static object Load(string filename)
    {
        if (File.Exists(filename))
        {
            byte[] bytes = File.ReadAllBytes(filename);
            return Load(bytes);
        }

        return null;
    }
    #endregion
}
