using UnityEngine;

using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The net ranking members of MyWork: the network check, the reply check (ddd) and the day stamp of
/// the rank reward.
/// </summary>
public partial class MyWork : MonoBehaviour
{
	public bool isNet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	/// <summary>
	/// 復号: the server's ddd field is Base64 of the text encrypted with AES (key: SHA-256 of k,
	/// IV: MD5 of f).
	/// </summary>
	public string hukugo(string data, string k, string f)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(k));
		byte[] iv = MD5.HashData(Encoding.UTF8.GetBytes(f));
		return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(data), iv));
	}

	/// <summary>
	/// HMAC-SHA256 of data with the key s, in Base64.
	/// </summary>
	public static string hash(string data, string s)
	{
		return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(s), Encoding.UTF8.GetBytes(data)));
	}

	/// <summary>
	/// A Base64 hash as hex digits.
	/// </summary>
	public static string hashToString(string h)
	{
		return Convert.ToHexString(Convert.FromBase64String(h));
	}

	/// <summary>
	/// True once a day (the day changes at midnight): when lastday is not today, it becomes today.
	/// </summary>
	public bool isOverTimeDay(ref string lastday)
	{
		string today = DateTime.Now.ToString("yyyyMMdd");
		if(today.Equals(lastday)) return false;
		lastday = today;
		return true;
	}
}
