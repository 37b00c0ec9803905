/*
 * Converts strings to and from Base64 over their UTF-8 bytes, either directly or after XOR-ing
 * each byte with the key's UTF-8 bytes repeated. Decrypt undoes Encrypt with the same key because
 * XOR applied twice restores each byte.
 */
using System;
using System.Text;

namespace Assets.Scripts.Common
{
    public static class D64X
    {
        public static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string Decode(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        public static string Encrypt(string text, string key)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
        }

        public static string Decrypt(string text, string key)
        {
            return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(text), key));
        }

        static byte[] Xor(byte[] data, string key)
        {
            byte[] k = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length; i++)
            {
                // The key index wraps, so with a 3-byte key data byte 4 uses key byte 1 (4 % 3).
                // An empty key with non-empty text throws DivideByZeroException here.
                data[i] ^= k[i % k.Length];
            }
            return data;
        }
    }
}
