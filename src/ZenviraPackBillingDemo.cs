/*
 * Buys in-app items through the billing SDK and grants them only after a server confirms the
 * order. Awake sets the singleton and, on Android, initializes the SDK. Billing(1..6) requests an
 * item whose id is the number padded to three digits, and the SDK answers by name on
 * OnBillingResult. A result code of 1 sends a signed verification form through WebSlave.
 * ResultConfirmFromMiSDK then retries on network errors and, on a success status, calls the gem
 * tab or lotto confirmation for the stored item id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ZenviraPackBillingDemo : MonoBehaviour {
	static ZenviraPackBillingDemo instance;	
	
	static Dictionary<string, int> cg;
	
	public static ZenviraPackBillingDemo Instance
    {
        get
        {
            return instance;
        }
    }
	
	/// <summary>
	/// Inspector values passed to the SDK's InitializeApp in Awake.
	/// </summary>
	public string Company_name = "Example Network Technology Co., Ltd.";
	public string QAPhone_number = "55500000000";
	public string MM_appID;
	public string MM_appKey;
	public string APP_name;
	
	
	
	/// <summary>
	/// Set once the SDK is initialized; it is per instance, so a new component starts false.
	/// </summary>
	private bool 		Initialized;
	
	
	/// <summary>
	/// Counts verification calls that returned a network error; a new success result resets it.
	/// </summary>
	private int Check_success_counter;
	/// <summary>
	/// Item id, "001" to "006", of the purchase being verified; a newer purchase overwrites it.
	/// </summary>
	private	string TryItemIdx;
	
	void Awake(){
		instance = this;
		
		if(!Initialized && Application.platform == RuntimePlatform.Android) {

					Debug.Log("Robin Unity : init");

				MiguSDKBilling.instance.InitializeApp( MM_appID, MM_appKey, Company_name, QAPhone_number, APP_name);
				Initialized = true;
		}
		
	}
	
	
	
	void Update() {
		
	}
	
	
	
	
	/// <summary>
	/// The cases differ only in the fourth argument. "D03" pads the index, so 2 becomes "002", and
	/// this GameObject's name plus "OnBillingResult" tell the SDK where to reply. Other numbers do
	/// nothing.
	/// </summary>
	public void Billing(int itemidx)
	{
		switch(itemidx)
		{
		case 1:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "400", this.gameObject.name, "OnBillingResult");
			break;
		case 2:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "800", this.gameObject.name, "OnBillingResult");
			break;
		case 3:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "1000", this.gameObject.name, "OnBillingResult");
			break;
		case 4:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "2000", this.gameObject.name, "OnBillingResult");
			break;
		case 5:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "3000", this.gameObject.name, "OnBillingResult");
			break;
		case 6:
			Debug.Log("Robin Unity : try billing : "+itemidx);
			MiguSDKBilling.instance.DoBilling(itemidx.ToString("D03"), "reserved", "Gold_"+itemidx, "10", this.gameObject.name, "OnBillingResult");
			break;
		}
		
	}
	
	
	/// <summary>
	/// The result is split on '|' with a numeric code first: 1 is success, 2 is cancel, anything
	/// else is failure. Int32.Parse throws if that field is not a number. On success, fields 1 and
	/// 3 to 7 feed verification, and the success message shows before the server answers.
	/// </summary>
	void OnBillingResult(string result)
	{
		Debug.Log("Robin Unity : BillingResult="+result);
		string[] word = result.Split('|');
		switch(Int32.Parse(word[0])) {
		case 1:
			
			Check_success_counter = 0;
			MiSDKCheck(word[1],word[3],word[4],word[5],word[6],word[7]);
		
					Debug.Log("Robin Unity : Confirm real pay ="+word[1]+"- item, "+word[3]+" ordered, "+word[4]+" app, "+"***"+" key, "+word[6]+" userid, "+word[7]+" packageName ");
			DisplayMessageSuccess();
			break;
		case 2:
			DisplayMessageCanceled();
			break;
		default:
			DisplayMessageFailed();
			break;
			
		}
	}
	
	/// <summary>
	/// Adds package, app id, key, order and user to the form. A 10-character random value comes
	/// from the MD5 of the current ticks. The sign is the MD5 of the fields joined as a query
	/// string plus a fixed suffix, and WebSlave posts the form and replies on
	/// ResultConfirmFromMiSDK.
	/// </summary>
	void MiSDKCheck( string itemidx, string orderID, string appid, string appkey , string userid, string packageName) {
		
		TryItemIdx = itemidx;
		
		
		WebSlaveParam param = new WebSlaveParam();
		
		param.url = "http://open.miguyouxi.com/index.php?m=open&c=yisdk&a=queryPay&";
		param.return_object = this.gameObject;
		param.return_function = "ResultConfirmFromMiSDK";
		param.form = new WWWForm();
		param.form.AddField("packageName", packageName);
		param.form.AddField("mi_appid", appid);
		param.form.AddField("mi_appkey", appkey);
		param.form.AddField("orderID", orderID);
		param.form.AddField("userID", userid);
			string Randstr = MD5.Md5Sum(System.DateTime.Now.Ticks.ToString());
			Randstr = Randstr.Substring(0,10);
		param.form.AddField("Rand", Randstr);
	
			
			 
		string SignValue = "packageName="+packageName+"&mi_appid="+appid+"&mi_appkey="+appkey+"&orderID="+orderID+"&userID="+userid+"&rand="+Randstr;


		string signString = MD5.Md5Sum( SignValue + "YOUR_SIGN_KEY");

		param.form.AddField("sign", signString);
		WebSlave.instance.SendMessage("CallWeb", param);

			Debug.Log("Robin Unity : Start checking : " + param.url);
	}
	
	
	/// <summary>
	/// On a network error it resends the same param, so the third error stops retrying. Without an
	/// error it parses the JSON reply and grants the stored item only when status is "success".
	/// </summary>
	public void ResultConfirmFromMiSDK(WebSlaveParam result)
	{
		Debug.Log("Robin Unity : MiSDK Check result : " + result.return_value);
		if(result.return_error != null) {
			Check_success_counter++;
			
			if(Check_success_counter < 3) {
				WebSlave.instance.SendMessage("CallWeb",result);
			} else {
				Debug.Log("Robin Unity : MiSDK Check Perfect failed");
			}
			
			
			
		} else {
			JSONObject checking_root = new JSONObject(result.return_value, false);
			string success = checking_root.GetString(checking_root["status"]);
			string messgae = checking_root.GetString(checking_root["message"]);
			if(success.CompareTo("success")==0) {
				
				switch(TryItemIdx)
				{
				case "001":
					GemTabManager.Instance.BuyInapp1_Confirm();
					Debug.Log(TryItemIdx);
					break;
				case "002":
					GemTabManager.Instance.BuyInapp2_Confirm();
					Debug.Log(TryItemIdx);
					break;
				case "003":
					GemTabManager.Instance.BuyInapp3_Confirm();
					Debug.Log(TryItemIdx);
					break;
				case "004":
					GemTabManager.Instance.BuyInapp4_Confirm();
					Debug.Log(TryItemIdx);
					break;
				case "005":
					GemTabManager.Instance.BuyInapp5_Confirm();
					Debug.Log(TryItemIdx);
					break;
				// Item 006 spins the lotto in the main menu if it exists, otherwise in the game.
				case "006":
					
					if(MainMenuManager.Instance != null){
						MainMenuManager.Instance.SpinLotto();
					} else {
						GameManager.Instance.SpinLotto();
					}
					Debug.Log(TryItemIdx);
					break;
					
					
				}
				
				Debug.Log("Robin Unity : MiSDK Confirm Success !!");

							
			} else {
				Debug.Log("Robin Unity : MiSDK Confirm Perfect failed");
				return;
			}
		}
	}
	
	/// <summary>
	/// Only waits the given seconds; it must be run as a coroutine.
	/// </summary>
	public IEnumerator PleaseWaiting(int second = 2) {
		yield return new WaitForSeconds(second);
	}
	
	public void ViewMoreGames()
	{
		MiguSDKBilling.instance.ShowMoreGames();
	}
	
	
	/// <summary>
	/// Each Display helper shows the localized text in the main menu when it exists, otherwise as a
	/// 1 s game error.
	/// </summary>
	void DisplayMessageSuccess()
	{
		if(MainMenuManager.Instance != null){
			MainMenuManager.Instance.DisplayMessage(Localization.Get("BillingSuccess"));
		} else {
			GameManager.Instance.DisplayError(Localization.Get("BillingSuccess"), 1.0f);
		}
	}
	void DisplayMessageFailed(string msg="")
	{
		if(MainMenuManager.Instance != null){
			MainMenuManager.Instance.DisplayMessage(Localization.Get("BillingFailed"));
		} else {
			GameManager.Instance.DisplayError(Localization.Get("BillingFailed"), 1.0f);
		}
	}
	void DisplayMessageCanceled()
	{
		if(MainMenuManager.Instance != null){
			MainMenuManager.Instance.DisplayMessage(Localization.Get("BillingCalceled"));
		} else {
			GameManager.Instance.DisplayError(Localization.Get("BillingCalceled"), 1.0f);
		}
	}
}
