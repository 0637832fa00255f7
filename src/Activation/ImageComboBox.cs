/*
 * Draws each ImageComboItem as its icon from ItemImages followed by its text, and falls back to
 * plain text for any other entry.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Activation
{
    // Owner-drawn combo box that shows an optional icon before each item's text.
    internal class ImageComboBox : ComboBox
    {
        private ImageList itemImages;

        public ImageComboBox()
        {
            // Owner drawing makes the control call OnDrawItem for each item, and DropDownList
            // prevents free typing.
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        // The ImageList that supplies the per-item icons.
        public ImageList ItemImages
        {
            get
            {
                return itemImages;
            }
            set
            {
                itemImages = value;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();

            ImageComboItem item;
            Size imageSize = itemImages.ImageSize;
            Rectangle bounds = ea.Bounds;
            SolidBrush brush = new SolidBrush(ea.ForeColor);
            try
            {
                item = (ImageComboItem)Items[ea.Index];
                if (item.ImageIndex != -1)
                {
                    itemImages.Draw(ea.Graphics, bounds.Left, bounds.Top, item.ImageIndex);
                    // The text is shifted right by the icon width so the two do not overlap.
                    ea.Graphics.DrawString(item.Text, ea.Font, brush, bounds.Left + imageSize.Width, bounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(item.Text, ea.Font, brush, bounds.Left, bounds.Top);
                }
            }
            catch
            {
                // Entries that are not ImageComboItem fail the cast and are drawn through
                // ToString. An Index of -1 makes Items[-1] throw, so the control's own Text is
                // drawn instead.
                if (ea.Index != -1)
                {
                    ea.Graphics.DrawString(Items[ea.Index].ToString(), ea.Font, brush, bounds.Left, bounds.Top);
                }
                else
                {
                    ea.Graphics.DrawString(Text, ea.Font, brush, bounds.Left, bounds.Top);
                }
            }
            brush.Dispose();
            base.OnDrawItem(ea);
        }
    }
}
