/*
 * Holds two static string settings and hashes text with MD5 into a lowercase hex string.
 */
using System.Security.Cryptography;
using System.Text;
using Assests.SDKManager.Scripts;
using UnityEngine;

namespace Assests.SDKManager.Scripts.GameConfig
{
public class GameGlobalConfig
{
    public GameGlobalConfig()
    {

    }
    public static string isSucc = "2";
    public static string Convert_Unicorn_Character = "convert_unicorn_character";
    public static string GetMD5Hash(string input)
    {
        MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
        // A null input throws here.
        byte[] data = Encoding.UTF8.GetBytes(input);
        byte[] hashBytes = md5Hasher.ComputeHash(data);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // "x2" writes each byte as two lowercase hex digits, so byte 10 becomes "0a" and a
            // 16-byte hash becomes 32 characters.
            sb.Append(hashBytes[i].ToString("x2"));
        }
        return sb.ToString();
    }

}
}
