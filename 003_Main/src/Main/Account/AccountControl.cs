/*
 * Declares an empty internal class in the Main.Account namespace.
 */
namespace Main.Account
{
	internal class AccountControl
	{
	}
}
