using System.Windows.Forms;

namespace Activation
{
    /// <summary>
    /// Gives a menu's items, and the items of their drop-downs, their texts in the chosen language.
    /// </summary>
    internal class MenuBinder
    {
        public void Bind(MenuStrip menu)
        {
            Bind(menu.Items);
        }

        private void Bind(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.Text = ComboItems.Translate(item.Text);
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                    Bind(menuItem.DropDownItems);
            }
        }
    }
}
