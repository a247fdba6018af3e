/*
 * Per-day data for one row of the seven-day serial login reward list.
 */
namespace Main.Windows
{
	public class LoginRewardSerialItem
	{
		public int index;

		public int rewardId;

		public int currentIndex;
	}
}
