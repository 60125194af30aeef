/*
 * Exercises the HTTP request layer against a local API server whose replies report what it
 * received. The constructor points HTTPRequestManager at that server and deletes the stored cache
 * entry for the http-test key, so each test starts without a cached reply. Requests complete only
 * while Engine.Run advances time.
 */
using System.Collections.Generic;
using UnityEngine;
using VellaDor.HTTP;
using VellaDor.HTTP.StandIn;
using Xunit;

[Collection("Game")]
public class HttpTests
{
	/// <summary>
	/// Static, so the server starts once for the class and every test reuses the root it returned.
	/// </summary>
	static readonly string root = new ApiServerStandIn().Start();

	public HttpTests()
	{
		HTTPRequestManager.root = root;
		PlayerPrefs.DeleteKey("game-api-cache http-test");
	}

	[Fact]
	public void PostSendsQueryFormAndTokenAndReadsTypedReply()
	{
		// The reply reports the method, the query and form values, and the Authorization header
		// built from the basic token set here.
		HTTPRequestManager.SetBasicToken("ann", "pw");
		ApiResponse reply = null;
		new ApiRequest(HTTPMethods.POST, "scores", null, new Dictionary<string, string> { { "id", "5" } },
			new Dictionary<string, string> { { "score", "40" } }).Success(r => reply = r).Send();
		Engine.Run(1f);
		Assert.Equal("POST", (string)reply.message["method"]);
		Assert.Equal("5", (string)reply.message["values"]["id"]);
		Assert.Equal("40", (string)reply.message["values"]["score"]);
		Assert.Equal("Basic YW5uOnB3", (string)reply.message["authorization"]);
	}

	[Fact]
	public void FailedRequestUsesCachedReply()
	{
		// This GET stores the scores reply under the http-test cache key.
		new ApiRequest(HTTPMethods.GET, "scores", "http-test").Send();
		Engine.Run(1f);
		ApiResponse reply = null;
		int code = 0;
		// The missing route fails, so Success receives the cached scores reply and Failure is
		// never called.
		new ApiRequest(HTTPMethods.GET, "missing", "http-test").Success(r => reply = r).Failure((c, m) => code = c).Send();
		Engine.Run(1f);
		Assert.Equal(0, code);
		Assert.Equal("scores", (string)reply.message["route"]);
	}

	[Fact]
	public void FailureWithoutStoredCacheGivesCode30()
	{
		ApiResponse reply = null;
		int code = 0;
		new ApiRequest(HTTPMethods.GET, "fail", "http-test").Success(r => reply = r).Failure((c, m) => code = c).Send();
		Engine.Run(1f);
		// Without a cached reply the handler gets code 30 and Success is never called.
		Assert.Equal(30, code);
		Assert.Null(reply);
	}

	[Fact]
	public void SequenceRunsRequestsInOrder()
	{
		ApiResponse second = null;
		bool done = false;
		new SequenceRequest()
			.AddToSequence(new ApiRequest(HTTPMethods.POST, "notes", null, null, new Dictionary<string, string> { { "text", "hi" } }))
			.AddToSequence(new ApiRequest(HTTPMethods.GET, "notes").Success(r => second = r))
			.Success(() => done = true).Run();
		Engine.Run(1f);
		Assert.True(done);
		// The GET returns the note the POST stored, so the POST finished before the GET was sent.
		Assert.Equal("hi", (string)second.message["stored"]["text"]);
	}

	[Fact]
	public void PromiseQueueRunsAlwaysAfterAFailure()
	{
		bool done = false, always = false;
		int code = 0;
		new PromiseQueue()
			.Queue(new object[] { new ApiRequest(HTTPMethods.GET, "scores").Send(), new ApiRequest(HTTPMethods.GET, "fail").Send() })
			.Done(() => done = true).Fail((c, m) => code = c).Always(() => always = true);
		Engine.Run(1f);
		// One failing request makes the queue call Fail with its code and Always, but never Done.
		Assert.Equal(30, code);
		Assert.False(done);
		Assert.True(always);
	}
}
