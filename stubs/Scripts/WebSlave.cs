// Stand-in for the outside WebSlave script and, behind it, the billing server's order check (not
// this project's code). It reaches no network: an order is confirmed only when the billing SDK
// stand-in recorded it as paid.
using UnityEngine;

public class WebSlaveParam {
	public string url;
	public WWWForm form;
	public GameObject return_object;
	public string return_function;
	public string return_value;
	public string return_error;
}

public class WebSlave : MonoBehaviour {
	public static WebSlave instance;

	void Awake(){
		instance = this;
	}

	/// <summary>Answers return_object's return_function with the server's reply in return_value.</summary>
	public void CallWeb(WebSlaveParam param){
		string orderID;
		param.form.fields.TryGetValue("orderID", out orderID);
		param.return_error = null;
		if(MiguSDKBilling.instance.IsPaid(orderID)){
			param.return_value = "{\"status\":\"success\",\"message\":\"paid\"}";
		}else{
			param.return_value = "{\"status\":\"fail\",\"message\":\"order not found\"}";
		}
		param.return_object.SendMessage(param.return_function, param);
	}
}
