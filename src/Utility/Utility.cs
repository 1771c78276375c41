/*
 * Static helpers for hashing strings and finding sprites by name.
 */
using System;
using System.Text;
using UnityEngine;

namespace Utility
{
    public class Utility
    {
        private const int USER_HASH = 100000000;

        public static int GetHash(string s)
        {
            // Jenkins one-at-a-time hash over the string's UTF-16 bytes; uint arithmetic wraps on
            // overflow.
            uint hash = 0;
            foreach (byte b in Encoding.Unicode.GetBytes(s))
            {
                hash += b;
                hash += (hash << 10);
                hash ^= (hash >> 6);
            }
            hash += (hash << 3);
            hash ^= (hash >> 11);
            hash += (hash << 15);
            // The cast reinterprets the bits, so the hash can be negative.
            return (int)hash;
        }

        public static int GetUserHash(string s)
        {
            // Integer division truncates toward zero, so the result lies between -21 and 21.
            return GetHash(s) / USER_HASH;
        }

        public static Sprite GetSprite(string fileName, string spriteName)
        {
            Sprite[] sprites = Resources.LoadAll<Sprite>(fileName);
            // Gives the first sprite with that name, or null when none matches.
            return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }

        public static Sprite GetSprite(Sprite[] sprites, string spriteName)
        {
            return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }
    }

}
