using System;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// A translator window answered a message with something other than OBMETRO_DOTNET_OK.
	/// ObmetroWindow.ExceptionIsSendMessageResultUnexpected recognises it.
	/// </summary>
	internal sealed class ObmetroSendMessageException : Exception
	{
		private IntPtr m_Result;

		internal ObmetroSendMessageException(uint msg, IntPtr result)
			: base(string.Format("The translator answered message 0x{0:X4} with {1} ({2}).", msg, result.ToInt64(), (OBMETRO_DOTNET_ERROR)result.ToInt64()))
		{
			m_Result = result;
		}

		internal IntPtr Result
		{
			get { return m_Result; }
		}
	}
}
