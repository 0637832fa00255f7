namespace Activation
{
    // An item of the image combo box: the visible text plus the index of its
    // icon in the attached ImageList (or -1 for none).
    internal class ImageComboItem
    {
        private string text;
        private int imageIndex;

        /// <summary>
        /// Empty text with no icon.
        /// </summary>
        public ImageComboItem()
            : this("")
        {
        }

        public ImageComboItem(string text)
            : this(text, -1)
        {
        }

        public ImageComboItem(string text, int imageIndex)
        {
            this.text = text;
            this.imageIndex = imageIndex;
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }

        /// <summary>
        /// Returning the text lets the combo box's fallback drawing and text lookups show the
        /// item's caption.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
