/*
 * Packs a byte array into an encrypted blob and unpacks it again. GetCompEncrypt deflates the data
 * followed by its 16-byte MD5 hash; Encrypt then writes a fresh random IV and the AES-128-CBC
 * ciphertext of that compressed stream. GetDecompDecrypt reverses the steps: it reads the IV from
 * the front, decrypts, inflates, splits off the trailing 16 bytes and returns the rest only if
 * those bytes equal its MD5. Both wrappers turn any exception into null, so a wrong password,
 * truncated input and a hash mismatch all look the same to the caller.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

class FileEncryptor
{
    /// <summary>
    /// Sixteen bytes serves as the AES key length, the IV length and the MD5 hash length.
    /// </summary>
    private const int KeyLength = 16;

    public static byte[] GetCompEncrypt(byte[] data, string password)
    {
        try
        {
            MemoryStream ms1   = new MemoryStream();
            // leaveOpen is true so ms1 can still be rewound and read after the deflate stream is
            // disposed; disposal is what flushes the final compressed block.
            using (DeflateStream stream = new System.IO.Compression.DeflateStream(ms1,CompressionMode.Compress,true))
            {
                stream.Write(data, 0, data.Length);

                // MD5 always yields 16 bytes, so the hash is always appended, and the unpacking
                // side relies on that.
                byte[] byteHash = getMD5(data);
                if (byteHash.Length == KeyLength)
                {
                    stream.Write(byteHash, 0, byteHash.Length);
                }
            }

            // Rewound so Encrypt reads the compressed bytes from the start.
            ms1.Seek(0, SeekOrigin.Begin);

            MemoryStream ms2 = new MemoryStream();
            Encrypt(ms1, ms2, password);

            return ms2.ToArray();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static byte[] GetDecompDecrypt(byte[] data, string password)
    {
        try
        {
            MemoryStream msIn  = new MemoryStream();
            MemoryStream msOut = new MemoryStream();

            MemoryStream mem   = new MemoryStream(data);

            // Decrypt reads the IV itself from the front of mem, so data must be exactly what
            // GetCompEncrypt produced.
            Decrypt(mem, msIn, password);

            // Disposing the CryptoStream in Decrypt closes msIn; ToArray still works on a closed
            // MemoryStream, so a fresh readable stream is built over the plaintext.
            msIn = new MemoryStream( msIn.ToArray() );
            using (DeflateStream stream = new System.IO.Compression.DeflateStream(msIn, System.IO.Compression.CompressionMode.Decompress))
            {
                byte[] buffer = new byte[4096];
                int len = 0;

                while ((len = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    msOut.Write(buffer, 0, len);
                }
            }

            // Example: a 100-byte payload inflates to 116 bytes; the last 16 are read as the hash,
            // and the length is cut back to 100 before hashing.
            byte[] byteHash = new byte[KeyLength];
            if (msOut.Length < byteHash.Length)
            {
                return null;
            }

            msOut.Seek(-byteHash.Length, SeekOrigin.End);
            msOut.Read(byteHash, 0, byteHash.Length);
            msOut.SetLength(msOut.Length - byteHash.Length);

            byte[] byteOut = msOut.ToArray();

            byte[] byteHashTrue = getMD5(byteOut);
            if (byteHashTrue.SequenceEqual(byteHash) == false)
            {
                return null;
            }

            return byteOut;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static byte[] getMD5(byte[] data)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        return md5.ComputeHash(data);
    }

    /// <summary>
    /// The key is the password's UTF-8 bytes, cut or zero-padded to 16: "abc" becomes its three
    /// bytes followed by 13 zero bytes, and passwords that share their first 16 bytes give the same
    /// key.
    /// </summary>
    static byte[] GenerateByteKey(string password)
    {
        byte[] keyResult = new byte[KeyLength];
        byte[] srcPass = System.Text.Encoding.UTF8.GetBytes(password);
        for (int i = 0; i < KeyLength; ++i)
        {
            keyResult[i] = i < srcPass.Length ? srcPass[i] : (byte)0;
        }
        return keyResult;
    }

    /// <summary>
    /// Output layout is the 16-byte IV, then the ciphertext, which PKCS7 pads to the next multiple
    /// of 16 above the input length; disposing the CryptoStream writes the last block and closes
    /// ofs.
    /// </summary>
    public static void Encrypt(Stream ifs, Stream ofs, string password)
    {
        byte[] byteKey = GenerateByteKey(password);

        AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
        aes.BlockSize = 128;
        aes.KeySize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = byteKey;
        // A new IV on every call makes equal inputs encrypt to different outputs.
        aes.GenerateIV();

        byte[] iv = aes.IV;
        ofs.Write(iv, 0, KeyLength);

        using (var encryptor = aes.CreateEncryptor())
        {
            using (CryptoStream cs = new CryptoStream(ofs, encryptor, CryptoStreamMode.Write))
            {
                while (true)
                {
                    byte[] buffer = new byte[1024];
                    int len = ifs.Read(buffer, 0, buffer.Length);
                    if (len <= 0)
                    {
                        break;
                    }
                    cs.Write(buffer, 0, len);
                }
            }
        }
    }

    /// <summary>
    /// Expects the IV as the first 16 bytes of ifs; with the wrong key, removing the padding
    /// usually throws, which the wrapper turns into null.
    /// </summary>
    public static void Decrypt(Stream ifs, Stream ofs, string password)
    {
        byte[] byteKey = GenerateByteKey(password);

        AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
        aes.BlockSize = 128;
        aes.KeySize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = byteKey;
        byte[] byteIV = new byte[KeyLength];
        ifs.Read(byteIV, 0, KeyLength);
        aes.IV = byteIV;

        using (var decryptor = aes.CreateDecryptor())
        {
            using (CryptoStream cs = new CryptoStream(ofs, decryptor, CryptoStreamMode.Write))
            {
                while (true)
                {
                    byte[] buffer = new byte[1024];
                    int len = ifs.Read(buffer, 0, buffer.Length);
                    if (len <= 0)
                    {
                        break;
                    }
                    cs.Write(buffer, 0, len);
                }
            }
        }
    }
}
