/*
 * Answers GET requests with a JSON object holding one key, and sets the content type to match.
 */
using UnityEngine;
using System.Collections;
using HTTP.Server;

public class AnotherHelloWorldHandler : HttpRequestHandler {

	public override void GET(HTTP.Request request) {
		HTTP.Response r = request.response;
		
		
		var obj = new Hashtable();
		obj["boo"] = "ya!";
				 
		r.Text = HTTP.JsonSerializer.Encode(obj);
		r.headers.Set("Content-Type", "application/json");
	}
}
