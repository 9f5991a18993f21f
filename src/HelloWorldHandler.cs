/*
 * Answers GET requests with status 200 and a plain "Hello, World!" body.
 */
using UnityEngine;
using HTTP.Server;

public class HelloWorldHandler : HttpRequestHandler {

	public override void GET(HTTP.Request request) { 
		HTTP.Response r = request.response;
		
		r.status = 200;
		r.message = "OK";
		r.Text = "Hello, World!";
	}
	
}
