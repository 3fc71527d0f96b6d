namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// Results an IAsyncRequestCompletion can be told in OnRequestFailure, beside the other
	/// OBMETRO_DOTNET_ERROR values the translator answers with.
	/// </summary>
	public enum AsyncRequestTags : uint
	{
		/// <summary>
		/// The translator, or this frame, was busy with another request; try again later.
		/// </summary>
		arErrorBusy = (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_BUSY,
		/// <summary>
		/// The translator answered OK without doing the request, or did not answer at all.
		/// </summary>
		arErrorUnknown = (uint)OBMETRO_DOTNET_ERROR.OBMETRO_DOTNET_ERROR_UNKNOWN
	}
}
