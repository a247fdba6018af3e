/*
 * Binds each serial login reward item to its row component by passing the item on to the
 * component's SetData.
 */
using Main.Common;

namespace Main.Windows
{
	internal class LoginRewardSerial_List : FixedListPanel<LoginRewardSerial_Component, LoginRewardSerialItem>
	{
		protected override void SetData(LoginRewardSerial_Component component, LoginRewardSerialItem item)
		{
			component.SetData(item);
		}
	}
}
