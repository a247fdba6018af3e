/*
 * Binds ProfileItem data to ProfileComponent rows; SetData replaces the whole contents inside one
 * BeginUpdate/EndUpdate batch, clearing the old items before adding the new ones.
 */
using System.Collections.Generic;
using Main.Common;

namespace Main.Community
{
    public class ProfileList : CustomListView<ProfileComponent, ProfileItem>
    {
        protected override void SetData(ProfileComponent component, ProfileItem item)
        {
            component.SetData(item);
        }

        public void SetData(List<ProfileItem> itemList)
        {
            DataSource.BeginUpdate();
            DataSource.Clear();
            DataSource.AddRange(itemList);
            DataSource.EndUpdate();
        }
    }
 
}
