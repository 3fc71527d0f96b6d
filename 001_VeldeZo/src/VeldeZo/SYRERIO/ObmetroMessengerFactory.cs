using System;

namespace VeldeZo.SYRERIO
{
	/// <summary>
	/// Makes the messenger that sends one message to a translator window. A client sets its own on
	/// ObmetroWindow.CreateMessengerDelegate to prepare the request in the window's shared memory
	/// (wparam: the request's size in bytes, lparam: the client's process id) before it is sent.
	/// </summary>
	public delegate ObmetroMessenger ObmetroMessengerFactory(ObmetroWindow win, uint msg, UIntPtr wparam, IntPtr lparam);
}
