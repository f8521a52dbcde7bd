/*
 * When ConnectionChecker reports a connection, opens a discovery popup and starts automatch;
 * otherwise opens a no-internet popup. Both popups open through GuiExitKey.
 */
using UnityEngine;
using UnityEngine.UI;
using TALVANIX;
using Altevel;

public class GuiCheckConnection : MonoBehaviour {

    public GameObject PopUpDiscovery;
    public GameObject PopUpNoInternetConnection;

	void Awake ()
	{
		bool isConnected = ConnectionChecker.Instance.IsConnected;
	}
	
	

	public void CheckConnection () {

		if (ConnectionChecker.Instance.IsConnected)
		{	
			// Requires GuiExitKey and GuiSbNetwork on the same GameObject.
			GetComponent<Altevel.GuiExitKey>().Show (PopUpDiscovery);
			GetComponent<Altevel.GuiSbNetwork>().Automatch ();

		} else {
			GetComponent<Altevel.GuiExitKey>().Show (PopUpNoInternetConnection);
		}
	}	
}
