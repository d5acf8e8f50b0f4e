/*
 * Vertical tool strip that shows a collection of ToolboxItem objects as buttons. Each button keeps
 * its ToolboxItem in Tag. The nested ToolboxItemCollection calls back into the panel on every
 * insert, removal, replacement and clear, so buttons are added and removed in step with the
 * collection. A mouse press selects the item under the pointer and records a drag rectangle.
 * Moving outside that rectangle with an item selected starts a drag of the item, and releasing the
 * mouse clears the selection. ShowAsList switches between an image-and-text list and an icon-only
 * flow layout.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using ILOG.Rules.Windows.Forms;

namespace ILOG.Rules.Office.Word.Forms
{
   internal class ToolboxPanel : ClickTroughToolStrip
   {
      /// <summary>
      /// Public item collection; changing it creates or removes the matching buttons.
      /// </summary>
      private readonly Collection<ToolboxItem> _items;
      private ToolboxItem _selectedItem;
      /// <summary>
      /// Area around the last mouse press. It is Rectangle.Empty when no drag can start.
      /// </summary>
      private Rectangle _dragRectangle;
      /// <summary>
      /// Screen position from the previous mouse move, used to tell real movement from repeated
      /// move events at the same spot.
      /// </summary>
      private Point _lastMove;
      private ProfessionalColorTable _colorTable;
      private readonly ToolTip _toolTip;
      private RichToolTipExtension _toolTipExtension;
      public event EventHandler SelectedItemChanged;
      public event EventHandler ItemDoubleClick;
      private bool _showAsList = true;

      public ToolboxPanel()
         : this(new ProfessionalColorTable())
      {
      }

      public ToolboxPanel(ProfessionalColorTable colorTable)
      {
         _colorTable = colorTable;
         AutoSize = true;
         LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
         GripStyle = ToolStripGripStyle.Hidden;
         CanOverflow = false;
         // Let 2 pixels padding around each item
         Padding = new Padding(2);
         // The collection holds this panel so that its changes create and remove buttons here.
         _items = new ToolboxItemCollection(this);
         Renderer = new ToolboxRenderer(colorTable);
         AllowDrop = true;
         // 10000 ms keeps each tooltip up for 10 seconds.
         _toolTip = ToolTip;
         //Change auto pop delay
         if (_toolTip != null)
         {
            _toolTip.AutoPopDelay = 10000;
         }
      }

      /// <summary>
      /// Rebuilds the renderer with the current colour table so the new system colours are painted.
      /// </summary>
      protected override void OnSystemColorsChanged(EventArgs e)
      {
         base.OnSystemColorsChanged(e);
         // Refresh color table on color change
         Renderer = new ToolboxRenderer(ColorTable);
      }

      [Browsable(false)]
      public ProfessionalColorTable ColorTable
      {
         get { return _colorTable; }
         // The renderer keeps the colour table it was built with, so a new one is created here.
         set
         {
            _colorTable = value;
            Renderer = new ToolboxRenderer(value);
         }
      }

      [Browsable(false)]
      public RichToolTipExtension ToolTipExtension
      {
         get
         {
            return _toolTipExtension;
         }
         // Moves the tooltip from the old extension to the new one. Assigning the current value
         // does nothing.
         set
         {
            if (_toolTipExtension == value)
            {
               return;
            }
            if (_toolTipExtension != null)
               _toolTipExtension.DetachToolTip(_toolTip);
            _toolTipExtension = value;
            if (_toolTipExtension != null)
               _toolTipExtension.ExtendToolTip(_toolTip);
         }
      }

      public bool ShowAsList
      {
         get
         {
            return _showAsList;
         }
         // List mode stacks buttons vertically, shows image and text and pads 5 pixels on the
         // left. Icon mode flows buttons, shows images only and pads 2 pixels on every side.
         // OnToolboxItemAdded uses the same values for new buttons.
         set
         {
            if (value != _showAsList)
            {
               _showAsList = value;
               SuspendLayout();
               LayoutStyle = _showAsList
                  ? ToolStripLayoutStyle.VerticalStackWithOverflow
                  : ToolStripLayoutStyle.Flow;
               foreach (ToolStripItem item in Items)
               {
                  if (_showAsList)
                  {
                     item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                     item.Padding = new Padding(5, 0, 0, 0);
                  }
                  else
                  {
                     item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                     item.Padding = new Padding(2);
                  }
               }
               ResumeLayout();
            }
         }
      }

      public Collection<ToolboxItem> ToolboxItems
      {
         get
         {
            return _items;
         }
      }

      public ToolboxItem SelectedItem
      {
         get
         {
            return _selectedItem;
         }
         // Checks only the button whose Tag is the new item; null unchecks them all.
         // SelectedItemChanged is raised only when the value actually changes.
         set
         {
            if (value != _selectedItem)
            {
               _selectedItem = value;
               // Update check state
               foreach (ToolStripItem item in Items)
               {
                  if (item is ToolStripButton)
                  {
                     (((ToolStripButton)item)).Checked = (item.Tag == _selectedItem);
                  }
               }
               OnSelectedItemChanged();
            }
         }
      }

      protected virtual void OnSelectedItemChanged()
      {
         if (SelectedItemChanged != null)
            SelectedItemChanged(this, EventArgs.Empty);
      }

      /// <summary>
      /// Without an extension, returns plain text with the display name, then a new line and the
      /// description if there is one. With an extension, returns RTF with the name as a header, or
      /// just the name when there is no description.
      /// </summary>
      private string ComputeToolTipText(ToolboxItem item)
      {
         if (ToolTipExtension == null)
         {
            // Raw tooltip display
            string description = item.DisplayName;
            if(!String.IsNullOrEmpty(item.Description))
            {
               description += Environment.NewLine;
               description += item.Description;
            }
            return description;
         }
         // Rtf tooltip display
         if (String.IsNullOrEmpty(item.Description))
            return item.DisplayName;
         return ILOG.Rules.Windows.Forms.RtfPainter.FormatAsRtfWithHeader(item.DisplayName, item.Description);
      }

      /// <summary>
      /// Builds the button for an item that has already been inserted into _items.
      /// </summary>
      private void OnToolboxItemAdded(ToolboxItem item)
      {
         Bitmap image = null;
         // Make background color transparent
         if (item.Bitmap != null)
         {
            // Works on a copy so the item's own bitmap is not changed. The top-left pixel is taken
            // as the background colour.
            image = new Bitmap(item.Bitmap);
            Color background = image.GetPixel(0, 0);
            if (background.A >= 255) // Only an opaque background color
            {
               // Full transparency
               image.MakeTransparent(background);
            }
         }
         // Two leading spaces separate the text from the image.
         ToolStripButton button = new ToolStripButton("  " + item.DisplayName, image);
         button.ToolTipText = ComputeToolTipText(item);
         button.DisplayStyle = _showAsList ? ToolStripItemDisplayStyle.ImageAndText: ToolStripItemDisplayStyle.Image;
         button.ImageAlign = ContentAlignment.MiddleLeft;
         button.TextAlign = ContentAlignment.MiddleLeft;
         button.Padding = _showAsList ? new Padding(5, 0, 0, 0) : new Padding(2);
         button.DoubleClickEnabled = true;
         button.ImageScaling = ToolStripItemImageScaling.None; // prevents mashing icons up
         button.Tag = item;
         button.AllowDrop = true;
         button.DragOver += OnButtonDragOver;
         button.DoubleClick += OnButtonDoubleClick;
         // Because InsertItem stores the item before calling this, its index is the button
         // position. Inserting at index 1 among three buttons puts it second; an index past the
         // end appends it.
         int index = _items.IndexOf(item);
         if (index < Items.Count)
         {
            Items.Insert(index, button);
         }
         else
         {
            Items.Add(button);            
         }
      }

      private void OnToolboxItemRemoved(ToolboxItem item)
      {
         // Removes only the first button tagged with this item.
         foreach (ToolStripItem button in Items)
         {
            if (button.Tag == item)
            {
               button.DragOver -= OnButtonDragOver;
               Items.Remove(button);
               break;
            }
         }
      }

      protected override void OnMouseDown(MouseEventArgs e)
      {
         base.OnMouseDown(e);
         // Update selected item
         ToolStripItem item = GetItemAt(e.X, e.Y);
         if (item != null && item.Tag is ToolboxItem)
         {
            SelectedItem = (ToolboxItem) item.Tag;
         }
         // Start of a drag sequence
         Size dragSize = SystemInformation.DragSize;
         // Centres a SystemInformation.DragSize box on the press point. For a 4x4 drag size and a
         // press at (10,20), the box spans (8,18) to (12,22).
         _dragRectangle = new Rectangle(new Point(e.X - dragSize.Width/2, e.Y - dragSize.Height/2), dragSize);
      }

      protected override void OnMouseMove(MouseEventArgs e)
      {
         // ShowItemToolTips is set again only when the pointer's screen position has changed.
         Point mouseLocation = PointToScreen(e.Location);
         if (mouseLocation != _lastMove)
         {
            // Force to show a tool tip for an item
            ShowItemToolTips = true;
         }
         _lastMove = mouseLocation;
         base.OnMouseMove(e);
         // A drag starts once the pointer leaves the press box while an item is selected.
         if (!_dragRectangle.IsEmpty && !_dragRectangle.Contains(e.X, e.Y) && SelectedItem != null)
         {
            // Start of drag and drop
            try
            {
               // DoDragDrop returns only when the drag ends. Clearing the box in finally means one
               // press starts at most one drag, even if the call throws.
               DoDragDrop(SelectedItem, DragDropEffects.Copy | DragDropEffects.Move);
               // Clear selection
               SelectedItem = null;
            }
            finally
            {
               _dragRectangle = Rectangle.Empty;
            }
         }
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
         base.OnMouseUp(e);
         _dragRectangle = Rectangle.Empty;
         // Clear selection
         SelectedItem = null;
      }

      /// <summary>
      /// Left empty so the strip does not raise its own MouseDoubleClick. Double clicks are handled
      /// per button through OnButtonDoubleClick.
      /// </summary>
      protected override void OnMouseDoubleClick(MouseEventArgs e)
      {
      }

      /// <summary>
      /// Every drag over a button or the strip reports Move.
      /// </summary>
      private static void OnButtonDragOver(object sender, DragEventArgs e)
      {
         e.Effect = DragDropEffects.Move;
      }

      protected override void OnDragEnter(DragEventArgs e)
      {
         e.Effect = DragDropEffects.Move;
      }

      private void OnButtonDoubleClick(object sender, EventArgs e)
      {
         // ItemDoubleClick carries no item, so handlers read SelectedItem, and it is raised only
         // when that is set.
         if (SelectedItem != null)
            if (ItemDoubleClick != null)
               ItemDoubleClick(this, EventArgs.Empty);
      }

      #region Nested class: ToolboxItemCollection

      /// <summary>
      /// Collection that reports each change to its panel so the buttons stay in step.
      /// </summary>
      private class ToolboxItemCollection : Collection<ToolboxItem>
      {
         private readonly ToolboxPanel _panel;

         public ToolboxItemCollection(ToolboxPanel panel)
         {
            _panel = panel;
         }

         protected override void ClearItems()
         {
            // Buttons are removed before the base clear, while the items can still be enumerated.
            foreach (ToolboxItem item in this)
            {
               _panel.OnToolboxItemRemoved(item);
            }
            base.ClearItems();
         }

         protected override void InsertItem(int index, ToolboxItem item)
         {
            // The base insert runs first so that IndexOf in OnToolboxItemAdded finds the new
            // position.
            base.InsertItem(index, item);
            _panel.OnToolboxItemAdded(item);
         }

         protected override void RemoveItem(int index)
         {
            // The item is read before removal, since the index no longer refers to it afterwards.
            ToolboxItem item = this[index];
            base.RemoveItem(index);
            _panel.OnToolboxItemRemoved(item);
         }

         protected override void SetItem(int index, ToolboxItem item)
         {
            ToolboxItem oldItem = this[index];
            // Replacing an item removes the old button and adds a new one at the same index.
            base.SetItem(index, item);
            _panel.OnToolboxItemRemoved(oldItem);
            _panel.OnToolboxItemAdded(item);
         }
      }
      #endregion

      /// <summary>
      /// Renderer with square corners, a one-pixel border, a horizontal gradient background and
      /// high-contrast text for selected items.
      /// </summary>
      private class ToolboxRenderer : ToolStripProfessionalRenderer
      {
         public ToolboxRenderer(ProfessionalColorTable colorTable)
            : base(colorTable)
         {
            RoundedEdges = false;
         }

         protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
         {
            Color border = ColorTable.ToolStripBorder;
            // An empty border colour means no border is drawn.
            if (border.IsEmpty) return;
            using (Pen pen = new Pen(border))
            {
               Rectangle rectangle = e.ToolStrip.ClientRectangle;
               rectangle.Width -= 1;
               rectangle.Height -= 1;
               e.Graphics.DrawRectangle(pen, rectangle);
            }
         }

         protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
         {
            // With an angle of 0 the gradient runs left to right, from ToolStripGradientEnd to
            // ToolStripGradientBegin.
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.ToolStrip.ClientRectangle,
               ColorTable.ToolStripGradientEnd, ColorTable.ToolStripGradientBegin, 0F))
            {
               e.Graphics.FillRectangle(brush, e.ToolStrip.ClientRectangle);
            }
         }

         protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
         {
            // In high contrast mode, selected items use the highlight text colour so their text
            // stays readable.
            if (SystemInformation.HighContrast && e.Item.Selected)
            {
               e.TextColor = SystemColors.HighlightText;
            }
            base.OnRenderItemText(e);
         }
      }
   }
}
