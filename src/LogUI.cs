/*
 * Collects Unity log messages from any thread into static lists and marks which ones count as
 * errors. It can show them in two scrolling panels, next to a frames-per-second readout that
 * refreshes every second. Start hides the object and registers the threaded callback once per
 * process. Start2 runs a second later and shows the object only when showLogUI is set. LogCallback
 * appends entries under a lock and raises newError, which Update turns into a visible error
 * button. ClickShow and ClickShowError rebuild their panel from the lists, and each one hides the
 * other panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class LogUI : MonoBehaviour {

	public static bool showLogUI = false;

	public GameObject logUI2;
	public GameObject content;
	public GameObject logUI3;
	public GameObject errorContent;
	public GameObject logPrefab;
	public Scrollbar scroll;
	public Text buttonText;

	public Text errorButtonText;


	public static string userId = "";

	public static List<string> logList = new List<string> ();
	/// <summary>
	/// Indices into logList of the entries counted as errors. ClickClear only destroys UI rows, so
	/// logList only grows and these indices stay valid.
	/// </summary>
	private static List<int> errorLogList = new List<int> ();

	/// <summary>
	/// Static, so later LogUI instances never add the callback a second time.
	/// </summary>
	private static bool working = false;
	private static int errorNum = 0;
	/// <summary>
	/// Set by the log callback, which may run on any thread; Update shows the error button.
	/// </summary>
	private static bool newError = false;

	public static string errorLog = "";

	private float allTime;
	private int checkTime;

	//FPS计算需要
	private float m_LastUpdateShowTime;  //上一次更新帧率的时间;
	private int m_FrameUpdate;  //当前的帧数
	private float m_FPS;    //这里保存的是最新计算好的帧率

	private static bool sendFinish = false;

	public static LogUI instance;

	void Awake(){
		instance = this;
	}

	void SaveFile(string s){
		string logPath = "/mnt/sdcard/Download/pch/testLog.txt";

		print ("save " + logPath);

		File.WriteAllText(logPath,s);
	}

	void Start () {
		gameObject.SetActive (false);

		//只执行一次
		if (!working) {
			working = true;
			Application.logMessageReceivedThreaded += LogCallback;
			print ("LogUI Start");
		}

		Invoke ("Start2", 1.0f);
	}

	void Start2(){
		// While showLogUI is false, LogCallback also drops every message, so nothing is collected.
		if (!showLogUI) return;

		gameObject.SetActive (true);
		errorButtonText.transform.parent.gameObject.SetActive (false);
		newError = false;

		//初始化FPS需要的变量
		m_LastUpdateShowTime = Time.realtimeSinceStartup;
	}

	void Update(){
		if (newError) {
			newError = false;
			errorButtonText.transform.parent.gameObject.SetActive (true);
		}
		allTime += Time.deltaTime;
		int allTimeInt = (int)allTime;
		// Refreshes when the whole-second part of the scaled time changes. FPS is the frames
		// counted since the last refresh divided by the real seconds elapsed. For example, 58
		// frames over 0.97 s gives about 59.8, which is shown as 59.
		if (checkTime != allTimeInt) {
			checkTime = allTimeInt;

			m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
			m_FrameUpdate = 0;
			m_LastUpdateShowTime = Time.realtimeSinceStartup;

			buttonText.text = Math.Floor(m_FPS)+"";
			errorButtonText.text = errorNum.ToString();
		}

		m_FrameUpdate++;

	}

	public void Add(string s){
		GameObject logGo = Instantiate (logPrefab, Vector3.zero, Quaternion.identity);
		// Re-parenting keeps world transform values, so scale and z are reset to lay the row flat
		// inside the list.
		logGo.transform.parent = content.transform;
		logGo.transform.localScale = Vector3.one;
		logGo.transform.localPosition = new Vector3 (logGo.transform.localPosition.x, logGo.transform.localPosition.y, 0);
		logGo.GetComponent<Text> ().text = s;
	}

	public void AddError(string s){
		GameObject logGo = Instantiate (logPrefab, Vector3.zero, Quaternion.identity);
		logGo.transform.parent = errorContent.transform;
		logGo.transform.localScale = Vector3.one;
		logGo.transform.localPosition = new Vector3 (logGo.transform.localPosition.x, logGo.transform.localPosition.y, 0);
		logGo.GetComponent<Text> ().text = s;
	}

	public void ClickShow(){

		ClickClear ();

		logUI3.SetActive (false);
		if (!logUI2.activeSelf) {
			DateTime t = DateTime.Now;
			string timeStr = GetNumString (t.Hour.ToString())+":"+GetNumString (t.Minute.ToString())+":"+GetNumString (t.Second.ToString())+" "+userId+" ";

			// The log callback adds from other threads, so the lists are read under its lock.
			lock (logList) {
				int i2 = 0;
				int length = logList.Count;
				// Shows only the newest 999 entries. With 1500 entries, the loop starts at index
				// 501.
				if (length > 999) {
					i2 = length - 999;
				}

				for (int i = i2; i < length; i++) {
					// The time prefix is the current clock time when the panel opens, not the time
					// each message was logged.
					Add (i + " " + timeStr + logList [i]);
				}
			}
			Invoke ("SetValue", 1);

			logUI2.SetActive (true);
		} else {
			logUI2.SetActive (false);
		}
	}

	public void ClickShowError(){
		ClickClearError ();

		logUI2.SetActive (false);
		if (!logUI3.activeSelf) {
			DateTime t = DateTime.Now;
			string timeStr = GetNumString (t.Hour.ToString())+":"+GetNumString (t.Minute.ToString())+":"+GetNumString (t.Second.ToString())+" "+userId+" ";

			lock (logList) {
				for (int i = 0; i < errorLogList.Count; i++) {
					int errorIndex = errorLogList [i];
					AddError (errorIndex + " " + timeStr + logList [errorIndex]);
				}
			}

			if (errorLog != "") {
				AddError ("errorLog " + errorLog);
			}

			logUI3.SetActive (true);
		} else {
			logUI3.SetActive (false);
		}
	}

	public void SetValue(){
		scroll.value = 0;
	}

	public void ClickClear(){
		// Destroy takes effect at the end of the frame, so old rows may still be there while the
		// new ones are added.
		foreach (Transform each in content.transform) {
			Destroy (each.gameObject);
		}
	}

	public void ClickClearError(){
		foreach (Transform each in errorContent.transform) {
			Destroy (each.gameObject);
		}
	}

	public void SendLog(){
	}

	private static void LogCallback(string condition, string stackTrace, LogType type){
		if (!showLogUI)
			return;

		string log = type.ToString () + ": condition: " + condition + "\n\r" + "stackTrace: " + stackTrace;
		// This runs on whichever thread logged: the lists change under a lock, and no engine call
		// is made here.
		lock (logList) {
			logList.Add (log);
			// The substring test is case-sensitive. It also flags any message type, such as a
			// warning, whose text contains "error".
			if (log.IndexOf ("error") > -1 || type == LogType.Error || type == LogType.Exception) {
				errorLogList.Add (logList.Count - 1);
				errorNum++;
				newError = true;
			}
		}
	}

	private string GetNumString(string s){
		// Pads single digits, so minute 7 becomes "07".
		if (s.Length < 2) {
			s = "0" + s;
		}

		return s;
	}

	//点击发送
	public void ClickSend(){
	}
}
