/*
 * Declares an empty content view with only a parameterless constructor.
 */
using Main.Common;

namespace Main.Zalvaza.HeroGacha
{
    class MenuListView : MainContentView
    {
        public MenuListView()
        {
        }
    }
}
