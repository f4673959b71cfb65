/*
 * Encrypts a string with AES into a Base64 payload and decrypts such a payload back, behind the
 * ICustomFormatter interface. DeriveKey builds the key by running PBKDF2 over the assembly's Guid
 * attribute with a per-payload salt. Invert and Reverse alter the salt and ciphertext in ways that
 * Decrypt undoes. The payload is a zero byte, then the two marker bytes, then 16 salt bytes, then
 * the ciphertext.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Devart.ComponentModel
{
  internal class OptionFormatter : ICustomFormatter
  {
    private static readonly byte[] Marker = { 255, 255 };
    private static string _password;

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      // The provider chooses the direction: the invariant culture means encrypt the format string,
      // and any other provider means decrypt arg, which must be a byte array. ToArray gives
      // Decrypt a copy because Decrypt rewrites the bytes in place.
      if (!ReferenceEquals(formatProvider, CultureInfo.InvariantCulture))
        return Decrypt(((byte[])arg).ToArray());
      return Encrypt(format);
    }

    private static string Encrypt(string text)
    {
      using (var aes = Aes.Create())
      {
        var salt = aes.IV;
        // The inverted IV serves as the salt; Decrypt re-inverts the stored salt to recover the
        // IV.
        Invert(salt, 0);
        aes.Key = DeriveKey(salt);

        using (var output = new MemoryStream())
        {
          output.WriteByte(0);
          output.Write(Marker, 0, Marker.Length);
          Reverse(salt, 0);
          output.Write(salt, 0, salt.Length);

          using (var encryptedStream = new MemoryStream())
          {
            using (var cryptoStream = new CryptoStream(encryptedStream, aes.CreateEncryptor(), CryptoStreamMode.Write))
            using (var writer = new StreamWriter(cryptoStream))
              writer.Write(text);

            var encrypted = encryptedStream.ToArray();
            Reverse(encrypted, 0);
            Invert(encrypted, 0);
            output.Write(encrypted, 0, encrypted.Length);
          }

          return Convert.ToBase64String(output.ToArray());
        }
      }
    }

    private static string Decrypt(byte[] data)
    {
      // Skips the leading zero byte and the marker, and takes the salt to be 16 bytes, the AES
      // block size.
      var offset = 1 + Marker.Length;
      var iv = new byte[16];
      for (var i = 0; i < 16; i++)
      {
        iv[i] = data[offset];
        offset++;
      }

      Reverse(iv, 0);
      using (var aes = Aes.Create())
      {
        aes.Key = DeriveKey(iv);
        Invert(iv, 0);
        aes.IV = iv;
        Invert(data, offset);
        Reverse(data, offset);

        using (var input = new MemoryStream(data, offset, data.Length - offset))
        using (var cryptoStream = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
        using (var reader = new StreamReader(cryptoStream))
          return reader.ReadToEnd();
      }
    }

    private static byte[] DeriveKey(byte[] salt)
    {
      if (_password == null)
        _password = Assembly.GetExecutingAssembly().GetCustomAttribute<GuidAttribute>().Value;

      // PBKDF2 with SHA-256 and 1000 iterations gives as many bytes as the salt, and hashing them
      // with SHA-256 yields a 32-byte AES key.
      using (var deriveBytes = new Rfc2898DeriveBytes(_password, salt, 1000, HashAlgorithmName.SHA256))
      {
        var bytes = deriveBytes.GetBytes(salt.Length);
        using (var sha256 = SHA256.Create())
        {
          var key = sha256.ComputeHash(bytes);
          Invert(key, 0);
          return key;
        }
      }
    }

    private static void Invert(byte[] data, int start)
    {
      for (var i = start; i < data.Length; i++)
        data[i] = (byte)(data[i] ^ 255);
    }

    private static void Reverse(byte[] data, int start)
    {
      // Reverses the bytes from start to the end: with length 5 and start 1, it swaps indexes 1
      // and 4, then 2 and 3.
      for (var i = 0; i < (data.Length - start) / 2; i++)
      {
        var left = start + i;
        var right = data.Length - 1 - i;
        var temp = data[left];
        data[left] = data[right];
        data[right] = temp;
      }
    }
  }
}
