using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valmebex.EurekaDigital.Host
{
    //
    // Summary:
    //     Represents a ComboBox
    ///    where you can select colour or text.
    [System.ComponentModel.DesignerCategory("Code")]
    internal class ValmebexComboBox : ComboBox
    {
        #region Constructor
        /// <summary>
        /// Constructor how add combobox event and init the combobox to empty
        /// </summary>
        public ValmebexComboBox()
        {
            this.DrawItem += new DrawItemEventHandler(this.OnDrawItem);
            this.MeasureItem += new MeasureItemEventHandler(this.OnMeasureItem);
            this.Disposed += new EventHandler(this.OnDispose);
            this.Items.Clear();
            // Every item must be a boxed Color or Color?. GetColour casts each item this way when
            // the list is drawn in colour mode, and any other item type makes that cast fail.
            this.Items.AddRange(new object[2]
      {
        (Color?)Color.Red,
        (Color?)Color.Blue
      });
            // A boxed Color equals the boxed Red already in the list, so Red starts out selected.
            this.SelectedItem = (object)Color.Red;
        }
        #endregion
        #region Public Enums/Fileds/Properties

        #region Property IsColour
        /// Summary:
        /// Get/Set if the combobox is colour or text
        ///
        /// Note: you can add colour to any text item, but this class behavir makes combo box colour or not.
        private bool m_bIsColour = false;
        public bool IsColour
        {
            get
            {
                return this.m_bIsColour;
            }
            set
            {
                this.m_bIsColour = value;
                // DrawItem is raised only in owner-draw mode. With IsColour false, items are shown
                // as plain text and no swatches are drawn.
                this.DrawMode = m_bIsColour ? DrawMode.OwnerDrawFixed : DrawMode.Normal;
                this.Refresh();
            }
        }
        #endregion



        #endregion

        #region Private functions
        /// <summary>
        /// Remove event from Combox object
        /// </summary>
        private void OnDispose(object sender, EventArgs e)
        {
            this.DrawItem -= new DrawItemEventHandler(this.OnDrawItem);
            this.MeasureItem -= new MeasureItemEventHandler(this.OnMeasureItem);
            this.Disposed -= new EventHandler(this.OnDispose);
        }

        /// <summary>
        /// User to set item hight and width
        /// </summary>
        /// <param name="sender">The combobox</param>
        private void OnMeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Each row is sized from the font name drawn in the current font, so it is one text
            // line high whatever the item holds.
            SizeF sizef = e.Graphics.MeasureString(this.Font.Name, this.Font);
            e.ItemHeight = (int)sizef.Height;
            e.ItemWidth = (int)sizef.Width;

        }
        /// <summary>
        /// Dray the items
        /// </summary>
        private void OnDrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            int margin = 2;

            System.Windows.Forms.ComboBox comboBox = sender as System.Windows.Forms.ComboBox;
            // The index is -1 when there is no item to draw, such as with an empty selection.
            // Items[-1] would throw.
            if (e.Index < 0)
                return;
            e.DrawBackground();
            Color colour = GetColour(comboBox.Items[e.Index]);
            System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(colour);
            System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(e.Bounds.X + margin, e.Bounds.Y + margin, e.Bounds.Width - 2 * margin, e.Bounds.Height - 2 * margin);
            // Clipping keeps the swatch inside this item's bounds, even if the margins make the
            // rectangle negative in size.
            e.Graphics.SetClip(e.Bounds);
            e.Graphics.FillRectangle((System.Drawing.Brush)solidBrush, rectangle);
            e.DrawFocusRectangle();
            // The brush is created on every draw and must be released each time.
            solidBrush.Dispose();
        }
        #region protected functions
        /// <summary>
        /// Returned a colour based on the combobox item
        /// </summary>
        protected virtual Color GetColour(object comboboxItem)
        {
            Color colour = (comboboxItem as Nullable<Color>).Value;
            return colour;
        }
        #endregion
        #endregion

    }
}
