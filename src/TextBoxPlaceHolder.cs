/*
 * Shows gray placeholder text in an empty text box. The placeholder is filled in when the box
 * loses focus while blank, or when PlaceHolderText is set. When the box gains focus, the
 * placeholder is cleared and the normal text color is restored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GALSATOR.ET.UM.UM001
{
    public class TextBoxPlaceHolder : TextBox
    {
        private string _placeHolderText;

        /// <summary>
        /// True while Text holds the placeholder rather than user input. It starts true, so the
        /// first focus clears Text even if no placeholder was ever set.
        /// </summary>
        private bool isPlaceHolder = true;

        public TextBoxPlaceHolder() : base()
        {
            GotFocus += removePlaceHolder;
            LostFocus += setPlaceholder;
            InitializeComponent();
        }

        public string PlaceHolderText
        {
            get { return _placeHolderText; }
            set {
                _placeHolderText = value;
                // The placeholder is filled in at once only if Text is blank. If an earlier
                // placeholder is showing, Text is not blank, so the new one appears only after the
                // next focus and blur.
                setPlaceholder();
            }
        }

        private void setPlaceholder()
        {
            // Text made only of whitespace counts as empty and is replaced by the placeholder.
            if (Text.Trim().Length == 0)
            {
                isPlaceHolder = true;
                ForeColor = Color.Gray;
                Text = _placeHolderText;
            }
        }

        private void removePlaceHolder()
        {
            if (isPlaceHolder)
            {
                Text = "";
                ForeColor = Color.FromArgb(34, 34, 34);
                isPlaceHolder = false;
            }

            // Selects any text the user left in the box, so typing replaces it.
            this.SelectAll();
        }

        private void setPlaceholder(object sender, EventArgs e)
        {
            setPlaceholder();
        }

        private void removePlaceHolder(object sender, EventArgs e)
        {
            removePlaceHolder();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
