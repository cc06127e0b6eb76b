/*
 * Compresses bytes or UTF-8 text into gzip data with SharpZipLib and decompresses it back. The
 * string overloads feed into the byte-array ones: text is UTF-8 encoded before compression and
 * decoded after. The ZipString and Unzip(string) pair carry the gzip data as Base64 text.
 */
using UnityEngine;
using System.Text;
using System;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.GZip;

public class GZIP
{
    public static byte[] Zip(string zipString)
    {
        return Zip(Encoding.UTF8.GetBytes(zipString));
    }

    public static byte[] Zip(byte[] binary)
    {
        MemoryStream outputStream = new MemoryStream();
        GZipOutputStream zipStream = new GZipOutputStream(outputStream);
        zipStream.Write(binary, 0, binary.Length);
        // Closing writes the gzip trailer into outputStream before ToArray reads it. ToArray still
        // works on a closed MemoryStream.
        zipStream.Close();
        return outputStream.ToArray();
    }

    public static string ZipString(string zipString)
    {
        return Convert.ToBase64String(Zip(zipString));
    }

    public static string ZipString(byte[] binary)
    {
        return Convert.ToBase64String(Zip(binary));
    }

    public static byte[] Unzip(string zipString)
    {
        return Unzip(Convert.FromBase64String(zipString));
    }

    public static byte[] Unzip(byte[] zipArray)
    {
        GZipInputStream zipStream = new GZipInputStream(new MemoryStream(zipArray));
        MemoryStream outputStream = new MemoryStream();
        int size = 0;
        // Only a chunk size, for example 6096 bytes for a 100-byte input. The loop keeps reading
        // until Read returns 0, so larger output still comes through whole.
        byte[] writeData = new byte[4096 + zipArray.Length * 20];
        while ((size = zipStream.Read(writeData, 0, writeData.Length)) != 0)
        {
            outputStream.Write(writeData, 0, size);
        }
        return outputStream.ToArray();
    }

    public static string UnzipString(string zipString)
    {
        return Encoding.UTF8.GetString(Unzip(zipString));
    }

    public static string UnzipString(byte[] zipArray)
    {
        return Encoding.UTF8.GetString(Unzip(zipArray));
    }

}
