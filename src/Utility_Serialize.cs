/*
 * Writes an EFProperty into a byte buffer and reads it back. The layout is a start flag string, an
 * entry count, then for each int, long, float, double or string entry its key, its type as an int
 * and its value, then an end flag. Every overload returns the bytes it wrote or read, or -1. Each
 * caller stops at the first -1 and passes it up, so a failed write can leave earlier bytes in the
 * buffer. The buffer is never grown, so it must be large enough beforehand. The generic overloads
 * throw; the calls resolve to the typed overloads.
 */
using System.Collections.Generic;

/// <summary>
/// 实现结构化数据转换为byte[], 可能会抛出Exception
/// </summary>
public partial class Utility_Serialize
{
    /// <summary>
    /// Throws for any T; it is reached only when no typed overload fits the argument.
    /// </summary>
    public static int Serialize<T>(ref T data, ref byte[] buffer, int startIndex)
    {
        throw new EF_EXCEPTION_SERIALIZE("not implementation ..... ");
    }

    /// <summary>
    /// Entry header: the key string followed by the type as an int, for example key "hp" gives 4 +
    /// 2 + 4 = 10 bytes.
    /// </summary>
    public static int Serialize(string name, EF_SYS_TYPES dataType, ref byte[] buffer, int startIndex)
    {
        int res = 0;
        int result = 0;
        res = Utility_Serialize.Serialize(ref name, ref buffer, startIndex);
        if (res == -1)
        {
            return -1;
        }
        result += res;
        int data_type = (int)dataType;
        res = Utility_Serialize.Serialize(ref data_type, ref buffer, startIndex + result);
        if (res == -1)
        {
            return -1;
        }
        result += res;
        return result;
    }

    public static int Serialize(ref EFProperty prop, ref byte[] buffer, int startIndex)
    {
        if (prop == null)
        {
            return -1;
        }
        int startOffset = startIndex;
        List<StringHashMapST<F_TYPE_BASE>> entries = new List<StringHashMapST<F_TYPE_BASE>>();
        // The entries come from the property itself; writing stops at the first -1 from any part.
        prop.GetDataValueList(ref entries);

        int finalSize = 0;
        int res = 0;
        string flagSt = EFProperty.S_FLAG_ST;
        string flagEND = EFProperty.S_FLAG_ED;
        res = Utility_Serialize.Serialize(ref flagSt, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;
        // The count covers only the entries of the five types with a branch below. An entry of any
        // other type writes no bytes, so it is left out of the count as well.
        int value_map_count = entries.FindAll(entry => entry.data.data_type >= EF_SYS_TYPES.EF_TYPE_INT && entry.data.data_type <= EF_SYS_TYPES.EF_TYPE_STRING).Count;
        res = Utility_Serialize.Serialize(ref value_map_count, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;
        // Entry sizes, for example: an int named "hp" takes the 10 header bytes plus 4, so 14; a
        // double named "x" takes 9 plus 8, so 17.
        foreach (StringHashMapST<F_TYPE_BASE> entry in entries)
        {
            if (entry.data.data_type == EF_SYS_TYPES.EF_TYPE_INT)
            {
                // The cast relies on data_type matching the stored object's class; a mismatch
                // throws InvalidCastException.
                F_TYPE_T<int> data = (F_TYPE_T<int>)entry.data;
                res = Utility_Serialize.Serialize(entry.key, data.data_type, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                res = Utility_Serialize.Serialize(ref data.data, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
            }
            else if (entry.data.data_type == EF_SYS_TYPES.EF_TYPE_LONG)
            {
                F_TYPE_T<long> data = (F_TYPE_T<long>)entry.data;
                res = Utility_Serialize.Serialize(entry.key, data.data_type, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                res = Utility_Serialize.Serialize(ref data.data, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
            }
            else if (entry.data.data_type == EF_SYS_TYPES.EF_TYPE_FLOAT)
            {
                F_TYPE_T<float> data = (F_TYPE_T<float>)entry.data;
                res = Utility_Serialize.Serialize(entry.key, data.data_type, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                res = Utility_Serialize.Serialize(ref data.data, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
            }
            else if (entry.data.data_type == EF_SYS_TYPES.EF_TYPE_DOUBLE)
            {
                F_TYPE_T<double> data = (F_TYPE_T<double>)entry.data;
                res = Utility_Serialize.Serialize(entry.key, data.data_type, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                res = Utility_Serialize.Serialize(ref data.data, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
            }
            else if (entry.data.data_type == EF_SYS_TYPES.EF_TYPE_STRING)
            {
                F_TYPE_STR data = (F_TYPE_STR)entry.data;
                res = Utility_Serialize.Serialize(entry.key, data.data_type, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                res = Utility_Serialize.Serialize(ref data.data, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
            }
        }
        res = Utility_Serialize.Serialize(ref flagEND, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;
        // finalSize equals startOffset minus startIndex, the number of bytes the caller must
        // advance past.
        return finalSize;
    }

    public static int Deserialize<T>(ref T data, ref byte[] buffer, int startIndex)
    {
        throw new EF_EXCEPTION_SERIALIZE("not implementation ..... ");
    }
    /// <summary>
    /// Reverse of the header writer; the type int is cast to the enum without a range check.
    /// </summary>
    public static int Deserialize(ref string name, ref EF_SYS_TYPES data_type, ref byte[] buffer, int startIndex)
    {
        int res = 0;
        int result = 0;
        res = Utility_Serialize.Deserialize(ref name, ref buffer, startIndex);
        if (res == -1)
        {
            return -1;
        }
        result += res;
        int data_type_res = 0;
        res = Utility_Serialize.Deserialize(ref data_type_res, ref buffer, startIndex + result);
        if (res == -1)
        {
            return -1;
        }
        result += res;
        data_type = (EF_SYS_TYPES)data_type_res;
        return result;
    }

    /// <summary>
    /// The property must already exist; each decoded pair is passed to prop.SetValue.
    /// </summary>
    public static int Deserialize(ref EFProperty prop, ref byte[] buffer, int startIndex)
    {
        if (prop == null)
        {
            return -1;
        }
        int startOffset = startIndex;
        int finalSize = 0;
        int res = 0;
        string flagSt = string.Empty;
        // The start flag is read only to skip its bytes; its text is not compared.
        res = Utility_Serialize.Deserialize(ref flagSt, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;

        // The count from the buffer drives the loop; if it exceeds the entries present, a read
        // runs past the end and -1 is returned.
        int value_map_count = 0;
        res = Utility_Serialize.Deserialize(ref value_map_count, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;
        string key = string.Empty;
        EF_SYS_TYPES type = EF_SYS_TYPES.EF_TYPE_NONE;
        for (int i = 0; i < value_map_count; ++i)
        {
            res = Utility_Serialize.Deserialize(ref key, ref type, ref buffer, startOffset);
            if (res == -1)
            {
                return -1;
            }
            finalSize += res;
            startOffset += res;
            if (type == EF_SYS_TYPES.EF_TYPE_INT)
            {
                int v = 0;
                res = Utility_Serialize.Deserialize(ref v, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                prop.SetValue(key, v);
            }
            else if (type == EF_SYS_TYPES.EF_TYPE_LONG)
            {
                long v = 0;
                res = Utility_Serialize.Deserialize(ref v, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                prop.SetValue(key, v);
            }
            else if (type == EF_SYS_TYPES.EF_TYPE_FLOAT)
            {
                float v = 0;
                res = Utility_Serialize.Deserialize(ref v, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                prop.SetValue(key, v);
            }
            else if (type == EF_SYS_TYPES.EF_TYPE_DOUBLE)
            {
                double v = 0;
                res = Utility_Serialize.Deserialize(ref v, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                prop.SetValue(key, v);
            }
            else if (type == EF_SYS_TYPES.EF_TYPE_STRING)
            {
                string v = string.Empty;
                res = Utility_Serialize.Deserialize(ref v, ref buffer, startOffset);
                if (res == -1)
                {
                    return -1;
                }
                finalSize += res;
                startOffset += res;
                prop.SetValue(key, v);
            }
        }
        // The end flag is read into the same variable, again only to consume its bytes.
        res = Utility_Serialize.Deserialize(ref flagSt, ref buffer, startOffset);
        if (res == -1)
        {
            return -1;
        }
        finalSize += res;
        startOffset += res;
        return finalSize;
    }
}

/// <summary>
/// Primitive values: int and float take 4 bytes, long and double 8 (BitConverter order), a string
/// its UTF-8 byte count as an int then the bytes. Each returns the bytes written or read, or -1 when
/// the buffer is too short.
/// </summary>
public partial class Utility_Serialize
{
    /// <summary>
    /// Each value is copied whole through Write or not at all.
    /// </summary>
    public static int Serialize(ref int data, ref byte[] buffer, int startIndex) { return Write(System.BitConverter.GetBytes(data), buffer, startIndex); }
    public static int Serialize(ref long data, ref byte[] buffer, int startIndex) { return Write(System.BitConverter.GetBytes(data), buffer, startIndex); }
    public static int Serialize(ref float data, ref byte[] buffer, int startIndex) { return Write(System.BitConverter.GetBytes(data), buffer, startIndex); }
    public static int Serialize(ref double data, ref byte[] buffer, int startIndex) { return Write(System.BitConverter.GetBytes(data), buffer, startIndex); }

    public static int Serialize(ref string data, ref byte[] buffer, int startIndex)
    {
        // A null string throws ArgumentNullException from Encoding.GetBytes.
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
        int length = bytes.Length;
        // If the 4 length bytes fit but the text does not, the length stays written and -1 is
        // returned; "abc" takes 4 + 3 = 7 bytes.
        if (Serialize(ref length, ref buffer, startIndex) == -1 || Write(bytes, buffer, startIndex + 4) == -1)
        {
            return -1;
        }
        return 4 + length;
    }

    public static int Deserialize(ref int data, ref byte[] buffer, int startIndex)
    {
        if (!Fits(buffer, startIndex, 4))
        {
            return -1;
        }
        data = System.BitConverter.ToInt32(buffer, startIndex);
        return 4;
    }

    public static int Deserialize(ref long data, ref byte[] buffer, int startIndex)
    {
        if (!Fits(buffer, startIndex, 8))
        {
            return -1;
        }
        data = System.BitConverter.ToInt64(buffer, startIndex);
        return 8;
    }

    public static int Deserialize(ref float data, ref byte[] buffer, int startIndex)
    {
        if (!Fits(buffer, startIndex, 4))
        {
            return -1;
        }
        data = System.BitConverter.ToSingle(buffer, startIndex);
        return 4;
    }

    public static int Deserialize(ref double data, ref byte[] buffer, int startIndex)
    {
        if (!Fits(buffer, startIndex, 8))
        {
            return -1;
        }
        data = System.BitConverter.ToDouble(buffer, startIndex);
        return 8;
    }

    public static int Deserialize(ref string data, ref byte[] buffer, int startIndex)
    {
        int length = 0;
        // Rejects negative lengths and text running past the end, for example length 8 at start 0
        // in a 10-byte buffer needs 12 bytes, so -1.
        if (Deserialize(ref length, ref buffer, startIndex) == -1 || length < 0 || !Fits(buffer, startIndex + 4, length))
        {
            return -1;
        }
        data = System.Text.Encoding.UTF8.GetString(buffer, startIndex + 4, length);
        return 4 + length;
    }

    private static bool Fits(byte[] buffer, int startIndex, int count)
    {
        // A null buffer throws NullReferenceException here.
        return startIndex >= 0 && startIndex + count <= buffer.Length;
    }

    private static int Write(byte[] bytes, byte[] buffer, int startIndex)
    {
        if (!Fits(buffer, startIndex, bytes.Length))
        {
            return -1;
        }
        System.Buffer.BlockCopy(bytes, 0, buffer, startIndex, bytes.Length);
        return bytes.Length;
    }
}
