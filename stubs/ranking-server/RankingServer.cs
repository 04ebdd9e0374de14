// Stand-in for the game's net ranking server (the PHP scripts SimpleRanking talks to): a small HTTP
// server on 127.0.0.1 that keeps names and scores in memory. Port: first argument (default 8765).
// The keys: the settings LF2B_CAKE_K, LF2B_CAKE_F, LF2B_CAKE_S (the game reads them too), read at start.
//   entry?name=            -> {"id","pass"}
//   addscore?id=&pass=&index=&score=&time=&lv=&replay=&version=   -> {"rank","num","ddd"}
//   info?index=&start=&end= -> {"top","num"}: ranks start..end, one line each, tab-separated in
//                              RankingWindowLine.DataPara order (NAME USERID UPDAY UPNUM BASESCORE SCORE TIME REPLAY LV)
//   result?id=&pass=       -> {"rankresultok"}: 0 the first time a day (the rank reward may be given), else 1
// ddd: "score\trank\tnum\thash" encrypted with AES (key SHA-256 of K, IV MD5 of F), in Base64;
// hash: HMAC-SHA256 (key S) of "score\trank\tnum\t", in Base64.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public class RankingServer
{
	// id -> {name, pass, day of the last reward}
	static Hashtable users = new Hashtable();
	// ranking index -> ArrayList of rows (string[] in DataPara order), best score first
	static Hashtable tables = new Hashtable();
	// the keys K, F, S, read when the server starts
	static string[] keys;

	public static void Main(string[] args)
	{
		int port = 8765;
		if(args.Length > 0) port = int.Parse(args[0]);
		start(port);
		Console.WriteLine("ranking server: http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static void start(int port)
	{
		keys = new string[]{ key("LF2B_CAKE_K"), key("LF2B_CAKE_F"), key("LF2B_CAKE_S") };
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Thread t = new Thread(() => {
			while(true)
			{
				HttpListenerContext c = listener.GetContext();
				int status = 200;
				string body;
				try{
					body = answer(c.Request.Url.AbsolutePath.Trim('/'), c.Request.QueryString);
				}catch(Exception e){
					status = 400;
					body = e.Message;
				}
				if(body == null)
				{
					status = 404;
					body = "not found";
				}
				byte[] b = Encoding.UTF8.GetBytes(body);
				c.Response.StatusCode = status;
				c.Response.ContentType = "application/json; charset=utf-8";
				try{
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}catch(HttpListenerException){
					//the game went away before the answer
				}
			}
		});
		t.IsBackground = true;
		t.Start();
	}

	static string answer(string path, NameValueCollection q)
	{
		if(path.Equals("entry"))
		{
			string id = string.Empty + (users.Count + 1);
			string pass = Convert.ToHexString(RandomNumberGenerator.GetBytes(8));
			users[id] = new string[]{ q["name"].Replace("\t", " ").Replace("\n", " "), pass, string.Empty };
			return "{\"id\":" + JsonSerializer.Serialize(id) + ",\"pass\":" + JsonSerializer.Serialize(pass) + "}";
		}
		if(path.Equals("info"))
		{
			ArrayList table = getTable(q["index"]);
			int start = int.Parse(q["start"]);
			int end = int.Parse(q["end"]);
			if(start < 1) start = 1;
			string top = string.Empty;
			for(int i = start; i <= end && i <= table.Count; i++)
			{
				top += string.Join("\t", (string[])table[i - 1]) + "\n";
			}
			return "{\"top\":" + JsonSerializer.Serialize(top) + ",\"num\":" + table.Count + "}";
		}
		if(path.Equals("addscore"))
		{
			string[] user = getUser(q);
			ArrayList table = getTable(q["index"]);
			int score = int.Parse(q["score"]);
			string[] row = null;
			for(int i = 0; i < table.Count; i++)
			{
				if(((string[])table[i])[1].Equals(q["id"])) row = (string[])table[i];
			}
			if(row == null)
			{
				row = new string[]{ user[0], q["id"], string.Empty, "0", "0", "0", "0", "0", "0" };
				table.Add(row);
			}
			// NAME USERID UPDAY UPNUM BASESCORE SCORE TIME REPLAY LV: a better score replaces the old one
			if(score > int.Parse(row[5]) || row[2].Length == 0)
			{
				row[2] = DateTime.Now.ToString("yyyyMMdd");
				row[3] = string.Empty + (int.Parse(row[3]) + 1);
				row[4] = string.Empty + score;
				row[5] = string.Empty + score;
				row[6] = string.Empty + int.Parse(q["time"]);
				row[7] = string.Empty + int.Parse(q["replay"]);
				row[8] = string.Empty + int.Parse(q["lv"]);
				table.Remove(row);
				int p = 0;
				while(p < table.Count && int.Parse(((string[])table[p])[5]) >= score) p++;
				table.Insert(p, row);
			}
			int rank = table.IndexOf(row) + 1;
			string d = score + "\t" + rank + "\t" + table.Count + "\t";
			d += hash(d);
			return "{\"rank\":" + rank + ",\"num\":" + table.Count + ",\"ddd\":" + JsonSerializer.Serialize(encode(d)) + "}";
		}
		if(path.Equals("result"))
		{
			string[] user = getUser(q);
			string today = DateTime.Now.ToString("yyyyMMdd");
			int ok = 1;
			if(!user[2].Equals(today))
			{
				user[2] = today;
				ok = 0;
			}
			return "{\"rankresultok\":" + ok + "}";
		}
		return null;
	}

	static string[] getUser(NameValueCollection q)
	{
		string[] user = (string[])users[q["id"]];
		if(user == null || !user[1].Equals(q["pass"])) throw new Exception("unknown user");
		return user;
	}

	static ArrayList getTable(string index)
	{
		if(tables[index] == null) tables[index] = new ArrayList();
		return (ArrayList)tables[index];
	}

	static string encode(string text)
	{
		Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(keys[0]));
		byte[] iv = MD5.HashData(Encoding.UTF8.GetBytes(keys[1]));
		return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
	}

	static string hash(string text)
	{
		return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(keys[2]), Encoding.UTF8.GetBytes(text)));
	}

	static string key(string name)
	{
		return Environment.GetEnvironmentVariable(name) ?? string.Empty;
	}
}
