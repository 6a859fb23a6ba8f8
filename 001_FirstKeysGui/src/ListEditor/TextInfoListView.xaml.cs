/*
 * Lets the user reorder the items of a list box by dragging them. A left press records its
 * position. PreviewMouseMove starts a Move drag-drop once the pointer has moved past a threshold,
 * picking the item under the original press point. While the drag runs, DragOver finds the item
 * under the pointer and moves the dragged item into that slot of the IList bound as DataContext,
 * so the list reorders live. StopDrag resets _isDragging, _dragItem and _mouseDownLocation when
 * the drag ends or the button is released. Handler exceptions are logged as warnings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using FirstKeysCore;

namespace FirstKeysGui.ListEditor
{
   /// <summary>
   /// Interaction logic for TextInfoListView.xaml
   /// </summary>
   public partial class TextInfoListView : UserControl
   {
      /// <summary>
      /// The pointer must move more than this distance (the vector length) from the press point
      /// before a drag starts, so an ordinary click still just selects.
      /// </summary>
      const int _minDragDistance = 5;
      /// <summary>
      /// (-1, -1) means no left press is recorded; code tests X &gt;= 0 to tell whether a press
      /// point is valid.
      /// </summary>
      Point _mouseDownLocation = new Point(-1, -1);
      /// <summary>
      /// Press point minus the current pointer position. IsMouseOverTarget adds it back so hit
      /// tests land on the press point. Example: press at (10, 50), move to (10, 58): offset (0,
      /// -8), length 8 &gt; 5, so a drag starts with the item under (10, 50).
      /// </summary>
      Vector _offset = new Vector(0, 0);
      private object _dragItem;
      private Boolean _isDragging = false;

      public TextInfoListView()
      {
         InitializeComponent();
         // NOTE: PreviewMouseMove doesn't fire when the
         // list box is scrolling!
         ListControl.PreviewMouseDown += ListControl_PreviewMouseDown;
         // Per the note above, while the list scrolls no move events arrive, so a drag can only
         // start once the pointer moves without scrolling.
         ListControl.PreviewMouseMove += ListControl_PreviewMouseMove;
         ListControl.DragOver += ListControl_DragOver;
      }

      /// <summary>
      /// Start dragging if the mouse button is down - preview
      /// is used because the drag may be cancelled before it starts.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ListControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
         try
         {
            if (e.ChangedButton == MouseButton.Left)
            {
               // Only a left press arms a drag; other buttons leave the recorded point unchanged.
               _mouseDownLocation = e.GetPosition(ListControl);
            }

         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for ListControl_PreviewMouseDown in TextInfoListView"
                                 , ex
                                 , System.Diagnostics.EventLogEntryType.Warning);
         }

      }

      /// <summary>
      /// Start dragging if the mouse has moved while the button is down
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ListControl_PreviewMouseMove(object sender, MouseEventArgs e)
      {
         try
         {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
               if (!_isDragging)
               {
                  // Skips the move when no press was recorded, for example when the button was
                  // pressed outside the list.
                  if (_mouseDownLocation.X >= 0)
                     {


                        // Offset is the distance the mouse has
                        // moved since the mouse down event.

                        _offset = Point.Subtract(_mouseDownLocation, e.GetPosition(ListControl));

                        if (_offset.Length > _minDragDistance)
                        {
                           StartDrag(e);
                        }
                     }
                  }
               
            }
            else
            {
               // With the button up, the recorded press is cleared, so a later move can't start a
               // drag from a stale point.
               _mouseDownLocation = new Point(-1, -1);

               if (_isDragging)
               {
                  StopDrag();
               }
            }

         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for ListControl_PreviewMouseMove in TextInfoListView"
                                 , ex
                                 , System.Diagnostics.EventLogEntryType.Warning);
         }

      }

      /// <summary>
      /// Handles mouse over whilst dragging
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ListControl_DragOver(object sender, DragEventArgs e)
      {
         try
         {
            if (!_isDragging)
            {
               return;
            }

            // Clears the drag state but carries on; MoveItem below returns early on a null item.
            if (_dragItem == null)
            {
               StopDrag();
            }

            // Hit-tests with the offset stored when the drag began, so the target slot is shifted
            // by the distance moved before the drag started.
            int index = GetIndexAtPosition(e.GetPosition);

            if (index < 0)
            {
               return;
            }

            // If an item at the index doesn't match the dragged item, it's time to move

            if(ListControl.Items.GetItemAt(index) != _dragItem)
            {
               // T is inferred as TextInfoViewModel, so MoveItem does nothing unless DataContext
               // is an IList of TextInfoViewModel.
               MoveItem(_dragItem as TextInfoViewModel, index);
            }


         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for ListControl_DragOver in TextInfoListView"
                                  , ex
                                  , System.Diagnostics.EventLogEntryType.Warning);
         }
      }

      /// <summary>
      /// Move an item within the list to its new location
      /// </summary>
      /// <typeparam name="T"></typeparam>
      /// <param name="item"></param>
      /// <param name="newIndex"></param>
      private void MoveItem<T>(T item, int newIndex)
      {

         if (item == null)
         {
            return;
         }

         // Reordering happens on the bound list, not on ListControl.Items; any other DataContext
         // makes the move a no-op.
         IList<T> list = this.DataContext as IList<T>;

         if (list == null)
         {
            return;
         }

         if (!list.Contains(item))
         {
            return;
         }

         // Remove then Insert at the hovered index. Example: [A, B, C, D], A dragged over index 2
         // → remove gives [B, C, D], insert gives [B, C, A, D]. The moved item is then reselected.
         list.Remove(item);
         list.Insert(newIndex, item);
         ListControl.SelectedItem = item;
      }

      private void StartDrag(MouseEventArgs e)
      {
         try
         {
            // Uses the current position plus the freshly computed offset, which equals the press
            // point, so the item picked is the one pressed on.
            int index = GetIndexAtPosition(e.GetPosition);

            if (index < 0)
            {
               StopDrag();
               return;
            }

            _dragItem = ListControl.Items[index];

            if (_dragItem == null)
            {
               StopDrag();
               return;
            }
            // Starting to drag.
            _isDragging = true;
            // Selecting the item before the drag marks which entry is moving.
            ListControl.SelectedItem = _dragItem;

            DragDropEffects allowedEffects = DragDropEffects.Move;
            // DoDragDrop returns only when the drop completes or is cancelled. The DragOver
            // handler does the reordering in the meantime, and the StopDrag call after it resets
            // the state.
            DragDrop.DoDragDrop(ListControl, _dragItem, allowedEffects);

            // We can be cleverer and move stuff into
            // the other window here :-)
            StopDrag();
         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for StartDrag in TextInfoListView"
                                 , ex
                                 , System.Diagnostics.EventLogEntryType.Warning);
         }

      }

      private void StopDrag()
      {

         _isDragging = false;
         _dragItem = null;
         _mouseDownLocation = new Point(-1, -1);

      }

      private ListBoxItem GetListBoxItem(int index)
      {

         // Containers exist only once generation has finished; before then every index reports no
         // item, so hit tests return -1.
         if (ListControl.ItemContainerGenerator.Status
             != GeneratorStatus.ContainersGenerated)
         {
            return null;
         }

         return ListControl.ItemContainerGenerator.ContainerFromIndex(index) as ListBoxItem;
      }

      private int GetIndexAtPosition(GetPositionDelegate getPosition)
      {
         int index = -1;

         // Scans from the top and returns the first realised container containing the pointer, or
         // -1 when none does.
         for (int i = 0; i < ListControl.Items.Count; i++)
         {
            ListBoxItem listItem = GetListBoxItem(i);

            if (listItem != null && IsMouseOverTarget(listItem, getPosition))
            {
               index = i;
               break;
            }
         }

         return index;
      }

      private bool IsMouseOverTarget(Visual target, GetPositionDelegate getPosition)
      {
         // Bounds are in the container's own coordinates. The pointer is also taken relative to
         // the container, then shifted by _offset before the containment test.
         Rect bounds = VisualTreeHelper.GetDescendantBounds(target);
         Point mousePos = Point.Add(getPosition((IInputElement)target), _offset);
         return bounds.Contains(mousePos);
      }

      private void ListControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
      {
         try
         {
            if (ListControl.SelectedItem != null)
            {
               // Keeps the selected item visible, including after a drag has moved it further down
               // or up the list.
               ListControl.ScrollIntoView(ListControl.SelectedItem);
            }
         }
         catch (Exception ex)
         {
            ErrorLog.WriteEntry("Unhandled exception for ListControl_SelectionChanged in TextInfoListView",
                                 ex,
                                 System.Diagnostics.EventLogEntryType.Warning);
         }
      }
   }
}
