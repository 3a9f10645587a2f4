/*
 * Exposes the inherited string Value as Message; a null message reads back as empty.
 */
namespace DesktopApiWrapper
{
public class MessageEventArgs : StringEventArgs
{
	public MessageEventArgs(string message) : base(message) { }
	public string Message { get { return Value; } }
}
}
