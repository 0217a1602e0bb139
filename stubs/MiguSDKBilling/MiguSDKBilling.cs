// Stand-in for the billing SDK (not this project's code; a billing service is not rebuilt). It
// answers unpaid; only a test's own call to AnswerPaidOnce makes the next purchase answer paid.
using System.Collections.Generic;
using UnityEngine;

public class MiguSDKBilling {
	public static readonly MiguSDKBilling instance = new MiguSDKBilling();

	string appID = "", appKey = "";
	bool answerPaid;
	int orders;
	HashSet<string> paidOrders = new HashSet<string>();

	public void InitializeApp(string appid, string appkey, string company, string phone, string appName){
		appID = appid ?? "";
		appKey = appkey ?? "";
	}

	/// <summary>Answers GameObject.Find(objectName) with callback(result): "0|code" unpaid, or the paid layout.</summary>
	public void DoBilling(string code, string reserved, string name, string price, string objectName, string callback){
		string result = "0|" + code + "|unpaid";
		if(answerPaid){
			answerPaid = false;
			string orderID = "order" + (++orders);
			paidOrders.Add(orderID);
			result = "1|" + code + "|" + reserved + "|" + orderID + "|" + appID + "|" + appKey + "|user|game";
		}
		GameObject.Find(objectName).SendMessage(callback, result);
	}

	internal void AnswerPaidOnce(){ answerPaid = true; }

	internal bool IsPaid(string orderID){ return orderID != null && paidOrders.Contains(orderID); }

	public void ExitWithUI(){ Application.Quit(); }
	public void Share_Screenshot(){ Debug.Log("Share: screenshot"); }
	public void ShowMoreGames(){ Debug.Log("Show: more games"); }
	public void ShowAboutUs(){ Debug.Log("Show: about us"); }
}
