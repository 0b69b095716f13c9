// Stand-in for SmoothMoves.UserTriggerEvent (the event a SmoothMoves animation passes to its user-trigger delegates).
namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string tag;
	}
}
