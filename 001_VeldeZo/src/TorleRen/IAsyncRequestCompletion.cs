/*
 * Callback contract for an asynchronous request: success with its product, failure with a numeric
 * result, or an exception.
 */
namespace TorleRen
{
	using System;

	public interface IAsyncRequestCompletion
	{
		void OnRequestSuccess(object oRequestProduct);
		void OnRequestFailure(uint uiResult, object oRequestProduct);
		void OnRequestCompletionException(System.Exception e);
	}
}
