using UnityEngine;

using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

/// <summary>
/// ランキング通信: asks the ranking server (its URL is the setting LF2B_RANKING_URL) one thing at a
/// time; checkEnd says WAIT until the answer is in, then OK (getDownData has it), NOPHP when the
/// server cannot be reached or is closed, ERROR otherwise.
/// On first use firstStart asks the player's name (Prefabs/nameinput under the canvas) and firstLoop
/// registers it; SaveData keeps the name, id and password.
/// </summary>
public class SimpleRanking
{
	public enum Result
	{
		WAIT,
		OK,
		ERROR,
		NOPHP,
	}

	private static HttpClient client = new HttpClient();

	private My.GameData gd;
	private SimpleRankingData rankData;
	private Canvas canvas;

	private Task<string> task;
	private Json downData;

	//名前入力
	private GameObject ob_nameinput;
	private UnityEngine.UI.InputField input_name;
	private bool first_end;
	private bool first_cancel;
	private bool first_nophp;

	public void init(My.GameData gd, SimpleRankingData rankData, Canvas canvas)
	{
		this.gd = gd;
		this.rankData = rankData;
		this.canvas = canvas;
	}

	public void firstStart()
	{
		if(gd.sd.userID.Length > 0)
		{
			first_end = true;
			return;
		}
		ob_nameinput = new MyWork().loadInstantiateUI("Prefabs/nameinput", canvas.transform);
		input_name = ob_nameinput.transform.FindChild("InputField_name").GetComponent<UnityEngine.UI.InputField>();
		ob_nameinput.transform.FindChild("Button_ok").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(button_ok);
		ob_nameinput.transform.FindChild("Button_cancel").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(button_cancel);
	}
	void button_ok()
	{
		My.GameData.seOK();
		send("entry?name=" + Uri.EscapeDataString(input_name.text));
	}
	void button_cancel()
	{
		My.GameData.seCancel();
		first_cancel = true;
		MonoBehaviour.Destroy(ob_nameinput);
	}
	/// <summary>
	/// Waits for the registration: an answer keeps the name, id and password and ends the first
	/// use; no answer leaves the window as a cancel does.
	/// </summary>
	public void firstLoop()
	{
		if(task == null) return;
		Result r = checkEnd();
		if(r == Result.WAIT) return;
		task = null;
		if(r == Result.OK)
		{
			rankData.userName = input_name.text;
			gd.sd.userID = downData.getStr("id");
			gd.sd.userPass = downData.getStr("pass");
			gd.save();
			first_end = true;
		}
		else
		{
			first_cancel = true;
			first_nophp = r == Result.NOPHP;
		}
		MonoBehaviour.Destroy(ob_nameinput);
	}
	public bool isFirstEnd()
	{
		return first_end;
	}
	public bool isFirstCancel()
	{
		return first_cancel;
	}
	public bool isFirstNoPHP()
	{
		return first_nophp;
	}

	/// <summary>
	/// スコア登録: the answer has rank, num (entrants) and the coded check ddd.
	/// </summary>
	public void rankingScoreAdd(int index, int score, SaveData sd)
	{
		send("addscore?" + user(sd) + "&index=" + index + "&score=" + score
			+ "&time=" + sd.rankSendData.op_time + "&lv=" + sd.rankSendData.op_maxlv
			+ "&replay=" + sd.rankSendData.op_replaynum + "&version=" + sd.rankSendData.version);
	}
	/// <summary>
	/// The places start to end (start below 1 counts from 1): top (one line a place) and num.
	/// </summary>
	public void rankingInfoGet(int index, int start, int end)
	{
		send("info?index=" + index + "&start=" + start + "&end=" + end);
	}
	/// <summary>
	/// 順位報酬: rankresultok is 0 when today's reward may be given.
	/// </summary>
	public void rankingCheckResult()
	{
		send("result?" + user(gd.sd));
	}

	public Result checkEnd()
	{
		if(!task.IsCompleted) return Result.WAIT;
		if(task.IsCompletedSuccessfully)
		{
			try{
				downData = new Json(task.Result);
				return Result.OK;
			}catch(Exception){
				return Result.ERROR;
			}
		}
		HttpRequestException e = task.Exception.InnerException as HttpRequestException;
		if(e != null && e.StatusCode != null && e.StatusCode != HttpStatusCode.ServiceUnavailable) return Result.ERROR;
		return Result.NOPHP;
	}
	public Json getDownData()
	{
		return downData;
	}

	private string user(SaveData sd)
	{
		return "id=" + Uri.EscapeDataString(sd.userID) + "&pass=" + Uri.EscapeDataString(sd.userPass);
	}
	private void send(string query)
	{
		string url = Environment.GetEnvironmentVariable("LF2B_RANKING_URL") + query;
		task = Task.Run(() => client.GetStringAsync(url));
	}
}
