/*
 * Sends three GET requests one second apart through the HTTP library and logs each status or
 * exception; an on-screen Restart button starts another run.
 */
using HTTP;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeepAliveExample : MonoBehaviour {

	
	void Start () {
		StartCoroutine(TestKeepAlive());
	}
	
	IEnumerator TestKeepAlive(){
		int i = 0;
		while(i < 3){
			HTTP.Request r = new HTTP.Request("GET", "http://google.com/");
			
			yield return r.Send();
			
			
			if( r.exception == null ){
				Debug.Log(r.response.status);
			} else {
				Debug.LogError(r.exception);
			}
			
			yield return new WaitForSeconds(1);
			
			i++;
		}
	}
	
	
	void OnGUI () {
		// Restart starts a new coroutine without stopping one already running, so runs can
		// overlap.
		if(GUILayout.Button("Restart"))
			Start();
	}
}
