/*
 * Emulates a C-style byte pointer over a managed array: a clsBytePtr pairs a byte[] with a current
 * position, and every accessor reads or writes relative to that position. Pointers made by
 * OffsetPtr, PostMove, the indexer or the Pointer setter share the same array, so a write through
 * one is seen by all of them. Typed accessors read and write unsigned 16-, 32- and 64-bit values
 * in little- or big-endian order, plus fixed-length ASCII fields; the GetAt/SetAt wide forms are
 * built from the narrower ones. Most accessors do no bounds checks, so a position or offset out of
 * range throws IndexOutOfRangeException, and a null buffer throws NullReferenceException.
 */
using System;
using System.Text;

// 変数渡しポインタ
//  System.IntPtr使わない
class clsBytePtr
{
    /// <summary>
    /// A null array means a null pointer; a position of -1 marks a pointer made by the
    /// parameterless constructor.
    /// </summary>
    private byte[] m_ByteBuff;
    private int m_CurrentPos;

    // デバッグ用
    public string A_INDEBUG_STR
    {
        // The null test comes first because the later checks dereference the buffer; a valid
        // position yields the bytes from it to the end of the array, passed to UTL.Bin2Str.
        get
        {
            if (IsNull())
            {
                return "[NULL]";
            }
            if (m_CurrentPos == -1)
            {
                return "[Uninitialized]";
            }
            if (m_CurrentPos >= m_ByteBuff.Length)
            {
                return "[##Bad CurrentPos##]";
            }
            int nLen = m_ByteBuff.Length - m_CurrentPos;
            if (nLen >= 1)
            {
                byte[] tBuffer = new byte[nLen];

                for (int i = m_CurrentPos; i < m_ByteBuff.Length; ++i)
                {
                    tBuffer[i - m_CurrentPos] = m_ByteBuff[i];
                }
                return UTL.Bin2Str(tBuffer);
            }
            return "";
        }
    }

    //
    // Null Constractor
    //
    public clsBytePtr()
    {
        m_ByteBuff = null;
        m_CurrentPos = -1;
    }

    // ポインタとして初期化
    public clsBytePtr(byte[] buff, int initPos = 0)
    {
        SetByteBuff(buff, initPos);
    }

    // NULL ptrを得たい
    // ptr=ptr.SetNull();
    public byte[] SetNull()
    {
        // Only the buffer is cleared, so IsNull becomes true while CurrentPos still reports the
        // old position.
        m_ByteBuff = null;
        return m_ByteBuff;
    }

    // NULL ptrかテストしたい
    public bool IsNull()
    {
        return m_ByteBuff == null;
    }

    public byte[] ByteBuff
    {
        get
        {
            return m_ByteBuff;
        }
    }

    /// <summary>
    /// The array is stored by reference, not copied, and this is returned so calls can be chained.
    /// </summary>
    public clsBytePtr SetByteBuff(byte[] buff, int initPos = 0)
    {
        m_ByteBuff = buff;
        m_CurrentPos = initPos;

        return this;
    }

    public int CurrentPos
    {
        get { return m_CurrentPos; }
    }

    //
    // [Pointer属性]
    // ポインタ間でコピーしたい。浅いコピーである。
    // p = p.Pointer = p0;
    //
    public clsBytePtr Pointer
    {
        // Write-only: takes the source's array and position, sharing the array, while a null
        // source makes this a null pointer.
        set
        {
            if (value == null)
            {
                SetNull();
                return;
            }

            SetByteBuff(value.ByteBuff, value.CurrentPos);
        }
    }

    // オフセットが位置について、現在位置は変更しない
    public clsBytePtr OffsetPtr(int nOffset)
    {
        // The offset is not checked, so a negative or past-end position is accepted here and fails
        // only when the pointer is dereferenced.
        clsBytePtr po = new clsBytePtr();

        return po.SetByteBuff(m_ByteBuff, m_CurrentPos + nOffset);
    }

    // オフセットが位置について、現在位置ptrも変更する
    public clsBytePtr PostMove(int post_move)
    {
        // Works like p++ in C: it returns a pointer at the old position and then advances this
        // one, so a pointer at 4 given PostMove(2) returns a pointer at 4 and now sits at 6.
        clsBytePtr p1 = OffsetPtr(0);
        m_CurrentPos += post_move;
        return p1;
    }

    //
    // バイト単位
    //
    public byte GetAt(int Index)
    {
        return m_ByteBuff[m_CurrentPos + Index];
    }

    public void SetAt(int Index, byte srcData)
    {
        m_ByteBuff[m_CurrentPos + Index] = srcData;
    }

    /// <summary>
    /// Example: bytes 0x34, 0x12 at the position plus Index read as 0x1234; GetAtB16 reads the same
    /// bytes as 0x3412.
    /// </summary>
    public ushort GetAtL16(int Index)
    {
        return (ushort)((m_ByteBuff[m_CurrentPos + Index + 1] << 8) |
                         m_ByteBuff[m_CurrentPos + Index + 0]);
    }

    public ushort GetAtB16(int Index)
    {
        return (ushort)((m_ByteBuff[m_CurrentPos + Index + 0] << 8) |
                         m_ByteBuff[m_CurrentPos + Index + 1]);
    }

    /// <summary>
    /// Only the low 16 bits of src are written, and higher bits are dropped.
    /// </summary>
    public clsBytePtr SetAtL16(int Index, uint src)
    {
        m_ByteBuff[m_CurrentPos + Index + 0] = (byte)(src >> 0);
        m_ByteBuff[m_CurrentPos + Index + 1] = (byte)(src >> 8);

        return this;
    }

    public clsBytePtr SetAtB16(int Index, uint src)
    {
        m_ByteBuff[m_CurrentPos + Index + 0] = (byte)(src >> 8);
        m_ByteBuff[m_CurrentPos + Index + 1] = (byte)(src >> 0);

        return this;
    }

    /// <summary>
    /// The high half comes from Index+2, so bytes 78 56 34 12 read as 0x12345678; the shift yields
    /// an int that can turn negative, and the cast back to UInt32 restores the bit pattern.
    /// </summary>
    public UInt32 GetAtL32(int Index)
    {
        return (UInt32)((GetAtL16(Index + 2) << 16) | GetAtL16(Index + 0));
    }

    public UInt32 GetAtB32(int Index)
    {
        return (UInt32)((GetAtB16(Index + 0) << 16) | GetAtB16(Index + 2));
    }

    /// <summary>
    /// Writes the low half at Index and the high half at Index+2, the inverse of GetAtL32.
    /// </summary>
    public clsBytePtr SetAtL32(int Index, uint src)
    {
        SetAtL16(Index + 0, src);
        SetAtL16(Index + 2, src >> 16);

        return this;
    }

    public clsBytePtr SetAtB32(int Index, uint src)
    {
        SetAtB16(Index + 0, src >> 16);
        SetAtB16(Index + 2, src);

        return this;
    }

    /// <summary>
    /// Built from two 32-bit reads, the same way the 32-bit reads are built from 16-bit ones.
    /// </summary>
    public UInt64 GetAtL64(int Index)
    {
        return ((UInt64)GetAtL32(Index + 4) << 32) | GetAtL32(Index + 0);
    }

    public UInt64 GetAtB64(int Index)
    {
        return ((UInt64)GetAtB32(Index + 0) << 32) | GetAtB32(Index + 4);
    }

    public clsBytePtr SetAtL64(int Index, UInt64 src)
    {
        SetAtL32(Index + 0, (uint)(src >> 0));
        SetAtL32(Index + 4, (uint)(src >> 32));

        return this;
    }

    public clsBytePtr SetAtB64(int Index, UInt64 src)
    {
        SetAtB32(Index + 0, (uint)(src >> 32));
        SetAtB32(Index + 4, (uint)(src >> 0));

        return this;
    }

    //
    // ## 文字列アクセス
    //

    public string GetAscii(int Index, int len)
    {
        // Returns "" when the field would run past the end of the array; bytes above 0x7F decode
        // as '?'.
        if (m_ByteBuff.Length < (m_CurrentPos + Index + len))
        {
            return "";
        }

        // Trailing NULs are trimmed, so a zero-padded field reads back as its shorter text, but a
        // NUL followed by other characters stays in the string.
        return System.Text.Encoding.ASCII
               .GetString(m_ByteBuff, m_CurrentPos + Index, len)
               .TrimEnd('\0');   // 末尾のNULLは文字として扱わない
    }

    /// <summary>
    /// Writes exactly len bytes: src is cut to len, or padded with zeros, so "AB" with len 4 writes
    /// 'A', 'B', 0, 0; there is no bounds check.
    /// </summary>
    public clsBytePtr SetAscii(int Index, string src, int len)
    {
        byte[] ba = System.Text.Encoding.ASCII.GetBytes(src);
        for (int i = 0; i < len; ++i)
        {
            if (ba.Length > i)
            {
                m_ByteBuff[m_CurrentPos + Index + i] = ba[i];
            }
            else
            {
                m_ByteBuff[m_CurrentPos + Index + i] = 0;
            }
        }

        return this;
    }

    //
    // 比較
    //

    // ポインタ同士のメモリアドレスを比較
    public int AddrComp(clsBytePtr srcPtr)
    {
        // Compares positions only and does not check that both pointers share an array.
        if (CurrentPos < srcPtr.CurrentPos) return -1;
        if (CurrentPos == srcPtr.CurrentPos) return 0;
        return 1;
    }

    // バイト配列を切り出してコピー。元配列に影響なし
    public byte[] NewByteBuff(int nLen)
    {
        // Returns an empty array for a null, uninitialised or past-end pointer, or when nLen is
        // below 1.
        byte[] tBuffer = new byte[0];
        if (this.IsNull()) return tBuffer;
        if (m_CurrentPos == -1) return tBuffer;
        if (m_CurrentPos >= m_ByteBuff.Length) return tBuffer;

        if (nLen >= 1)
        {
            tBuffer = new byte[nLen];

            // When fewer than nLen bytes remain, the result keeps length nLen with zero bytes in
            // the tail: a 10-byte array at position 8 with nLen 4 copies 2 bytes and leaves 2
            // zeros.
            for (int i = m_CurrentPos; i < m_CurrentPos + nLen && i < m_ByteBuff.Length; ++i)
            {
                tBuffer[i - m_CurrentPos] = m_ByteBuff[i];
            }
        }

        return tBuffer;
    }

    public clsBytePtr this[int index]
    {
        get
        {
            // Like pointer arithmetic, p[i] yields a new pointer i bytes further on, not a byte;
            // U8 gives the byte itself.
            return new clsBytePtr(m_ByteBuff, m_CurrentPos + index);
        }
    }

    public byte U8
    {
        get
        {
            return m_ByteBuff[m_CurrentPos];
        }
        set
        {
            m_ByteBuff[m_CurrentPos] = value;
        }
    }

    // littleEndian 16bit
    public ushort L16
    {
        get
        {
            return (ushort)((m_ByteBuff[m_CurrentPos + 1] << 8) |
                             m_ByteBuff[m_CurrentPos + 0]);
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)value;
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 8);
        }
    }

    // bigEndian 16bit
    public ushort B16
    {
        get
        {
            return (ushort)((m_ByteBuff[m_CurrentPos + 0] << 8) |
                             m_ByteBuff[m_CurrentPos + 1]);
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)(value >> 8);
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 0);
        }
    }

    // littleEndian 32bit
    public UInt32 L32
    {
        get
        {
            // The shift of byte 3 by 24 is done on an int and can turn it negative; the outer cast
            // restores the bit pattern.
            return (UInt32)((m_ByteBuff[m_CurrentPos + 3] << 24) |
                              ((UInt32)m_ByteBuff[m_CurrentPos + 2] << 16) |
                              ((UInt32)m_ByteBuff[m_CurrentPos + 1] << 8) |
                              m_ByteBuff[m_CurrentPos + 0]);
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)(value >> 0);
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 8);
            m_ByteBuff[m_CurrentPos + 2] = (byte)(value >> 16);
            m_ByteBuff[m_CurrentPos + 3] = (byte)(value >> 24);
        }
    }

    // bigEndian 32bit
    public UInt32 B32
    {
        get
        {
            return (UInt32)((((UInt32)m_ByteBuff[m_CurrentPos + 0]) << 24) |
                            ((UInt32)m_ByteBuff[m_CurrentPos + 1] << 16) |
                            ((UInt32)m_ByteBuff[m_CurrentPos + 2] << 8) |
                             (UInt32)m_ByteBuff[m_CurrentPos + 3]);
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)(value >> 24);
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 16);
            m_ByteBuff[m_CurrentPos + 2] = (byte)(value >> 8);
            m_ByteBuff[m_CurrentPos + 3] = (byte)(value >> 0);
        }
    }

    // littleEndian 64bit
    public UInt64 L64
    {
        get
        {
            return ((UInt64)m_ByteBuff[m_CurrentPos + 7] << 56) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 6] << 48) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 5] << 40) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 4] << 32) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 3] << 24) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 2] << 16) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 1] << 8) |
                    (UInt64)m_ByteBuff[m_CurrentPos + 0];
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)(value >> 0);
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 8);
            m_ByteBuff[m_CurrentPos + 2] = (byte)(value >> 16);
            m_ByteBuff[m_CurrentPos + 3] = (byte)(value >> 24);
            m_ByteBuff[m_CurrentPos + 4] = (byte)(value >> 32);
            m_ByteBuff[m_CurrentPos + 5] = (byte)(value >> 40);
            m_ByteBuff[m_CurrentPos + 6] = (byte)(value >> 48);
            m_ByteBuff[m_CurrentPos + 7] = (byte)(value >> 56);
        }
    }

    // bigEndian 64bit
    public UInt64 B64
    {
        get
        {
            return ((UInt64)m_ByteBuff[m_CurrentPos + 0] << 56) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 1] << 48) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 2] << 40) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 3] << 32) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 4] << 24) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 5] << 16) |
                   ((UInt64)m_ByteBuff[m_CurrentPos + 6] << 8) |
                    (UInt64)m_ByteBuff[m_CurrentPos + 7];
        }
        set
        {
            m_ByteBuff[m_CurrentPos + 0] = (byte)(value >> 56);
            m_ByteBuff[m_CurrentPos + 1] = (byte)(value >> 48);
            m_ByteBuff[m_CurrentPos + 2] = (byte)(value >> 40);
            m_ByteBuff[m_CurrentPos + 3] = (byte)(value >> 32);
            m_ByteBuff[m_CurrentPos + 4] = (byte)(value >> 24);
            m_ByteBuff[m_CurrentPos + 5] = (byte)(value >> 16);
            m_ByteBuff[m_CurrentPos + 6] = (byte)(value >> 8);
            m_ByteBuff[m_CurrentPos + 7] = (byte)(value >> 0);
        }
    }

    //
    // 文字列
    //
    public string GetAscii(int len)
    {
        return GetAscii(0, len);
    }

    public clsBytePtr SetAscii(string src, int len)
    {
        return SetAscii(0, src, len);
    }

    public string HexString
    {
        set
        {
            byte[] data;
            // Str2Bin decides the bytes; when it returns false nothing is written, and the result
            // is written from the current position with no length check.
            if (UTL.Str2Bin(value, out data) == false) return;
            for (int i = 0; i < data.Length; ++i)
            {
                m_ByteBuff[m_CurrentPos + i] = data[i];
            }
        }
    }

    // バイトを書き込む
    // 必要なバッファが存在していることは保障されているものとする
    //
    public clsBytePtr Copy(clsBytePtr src, int len)
    {
        // Reads through src.GetAt, so i counts from src's own position, and the caller must make
        // sure both arrays hold len bytes.
        for (int i = 0; i < len; ++i)
        {
            m_ByteBuff[m_CurrentPos + i] = src.GetAt(i);
        }
        return this;
    }

    // バイトを初期化する val: 初期化に使う値 len: バイト数
    public void FillBytes(byte val, int len)
    {
        for (int i = 0; i < len; ++i)
        {
            m_ByteBuff[m_CurrentPos + i] = val;
        }
    }

    public byte[] CutNewBuffer()
    {
        // A position equal to the array length gives an empty array, and one beyond it gives null;
        // otherwise the bytes from the position to the end are copied into a new array.
        if (m_ByteBuff.Length < m_CurrentPos)
        {
            return null;
        }

        var va = new byte[m_ByteBuff.Length - m_CurrentPos];
        Array.Copy(m_ByteBuff, m_CurrentPos, va, 0, va.Length);

        return va;
    }

}
