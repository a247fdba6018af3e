/*
 * Links a dropdown option's position and label to the value it selects.
 */
namespace Main.Competition
{
	public class DropdownInfo<T>
	{
		public int Index;
		public string Label;
		public T Data;

		public DropdownInfo(int aIndex, string aLabel, T aData)
		{
			Index = aIndex;
			Label = aLabel;
			Data = aData;
		}
	}
}
