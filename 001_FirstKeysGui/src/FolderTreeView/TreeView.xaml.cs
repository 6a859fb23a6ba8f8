/*
 * Code-behind for a tree control that lets the user drag a leaf item onto another folder,
 * scrolling the list automatically while dragging. Moving the mouse with the left button held
 * starts a drag through DragDrop.DoDragDrop, which returns only when the operation ends. A drop
 * onto a different folder is passed to the DataContext's ITreeViewModel as a reorder request made
 * of names. While dragging, a dispatcher timer scrolls the list when the pointer is near its top
 * or bottom edge, speeding up to a cap. The _isDragging and _ignoreDrag flags ensure that one
 * press of the button starts at most one drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Diagnostics;
using FirstKeysGui.Utils.MousePosition;

namespace FirstKeysGui.FolderTreeView
{
    public partial class TreeView : UserControl
    {
        #region Constants
        /// <summary>
        /// Tick length in milliseconds. Each tick moves the list by velocity times this interval:
        /// the first tick moves 0.5 pixels (0.05 × 10). The velocity then grows by 0.005 per tick
        /// (0.0005 × 10) until it reaches 2.0, which is 20 pixels per tick.
        /// </summary>
        private readonly double s_dragScrollInterval = 10.0;
        private readonly double s_dragScrollAcceleration = 0.0005;
        private readonly double s_dragScrollMaxVelocity = 2.0;
        private readonly double s_dragScrollInitialVelocity = 0.05;
        /// <summary>
        /// Height in pixels of the bands at the top and bottom of the list that trigger scrolling.
        /// </summary>
        private double s_dragScrollMargin = 40.0;
        #endregion

        #region Attributes
        /// <summary>
        /// Tree item under the pointer when the drag began, cleared by StopDrag.
        /// </summary>
        private TreeViewItem _dragItem;
        private bool _isDragging = false;
        /// <summary>
        /// Set when a press has already been handled, whether or not a drag started. It stops
        /// further mouse moves from retrying until the button is released.
        /// </summary>
        private bool _ignoreDrag = false;
        private DispatcherTimer _dragScrollTimer;
        private double _dragScrollVelocity;
        #endregion


        public TreeView()
        {
            InitializeComponent();

            ListControl.PreviewMouseMove += new MouseEventHandler(ListControl_PreviewMouseMove);
            ListControl.Drop += new DragEventHandler(ListControl_Drop);
        }


        private void ListControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    if (!_isDragging && !_ignoreDrag)
                    {
                        StartDrag(e);
                        // StartDrag ends with StopDrag after DoDragDrop returns, so _isDragging is
                        // false here after a completed drag as well as after a refused one. Either
                        // way _ignoreDrag is set, and no new drag can start until the button is
                        // released.
                        if (!_isDragging)
                        {
                            _ignoreDrag = true;
                        }
                    }
                }
                else
                {
                    if (_isDragging)
                    {
                        StopDrag();
                    }
                    _ignoreDrag = false;
                }
            }
            catch (Exception er)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ListControl_PreviewMouseMove in TreeView", er, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Runs while DoDragDrop is still active, so _isDragging and _dragItem are still set. Every
        /// guard below ends the drag without raising the reorder request.
        /// </summary>
        private void ListControl_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (!_isDragging || _dragItem == null)
                {
                    StopDrag();
                    return;
                }

                TreeViewItem targetItem = GetItemAtPosition(new GetPositionDelegate(e.GetPosition));

                if (targetItem == null)
                {
                    StopDrag();
                    return;
                }

                if (!(targetItem.Header is FolderViewModel))
                {
                    StopDrag();
                    return;
                }

                FolderViewModel targetFolder = targetItem.Header as FolderViewModel;
                if (targetFolder == null)
                {
                    StopDrag();
                    return;
                }

                ItemViewModel dragItem = _dragItem.Header as ItemViewModel;
                if (dragItem == null)
                {
                    StopDrag();
                    return;
                }

                // Walks up from the dragged item's own container, so the result is the folder node
                // that contains it.
                TreeViewItem dragParentItem = GetParentTreeViewItem(_dragItem);

                if (dragParentItem == null)
                {
                    StopDrag();
                    return;
                }

                FolderViewModel dragParentFolder = dragParentItem.Header as FolderViewModel;

                if (dragParentFolder == null)
                {
                    StopDrag();
                    return;
                }

                // Dropping an item onto the folder it is already in does nothing.
                if (targetFolder.Items.Contains(dragItem))
                {
                    StopDrag();
                    return;
                }

                // If the DataContext is not an ITreeViewModel, viewModel is null, and the call
                // below throws into the catch, where it is logged.
                ITreeViewModel viewModel = this.DataContext as ITreeViewModel;

                //pass parent item to event
                viewModel.RaiseReorderEvent(dragParentFolder.Name, dragItem.Name, targetFolder.Name);
            }
            catch (Exception er)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for ListControl_Drop in TreeView", er, System.Diagnostics.EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Uses a hard cast, so a null or unrelated DataContext throws here. That exception is
        /// caught and logged by the mouse-move handler.
        /// </summary>
        private void StartDrag(MouseEventArgs e)
        {
            if (!((ITreeViewModel)DataContext).AllowReorder)
            {
                StopDrag();
                return;
            }

            _dragItem = GetItemAtPosition(new GetPositionDelegate(e.GetPosition));

            // Only leaf items can be dragged; pressing on a folder node or on empty space ends the
            // attempt.
            if ((_dragItem == null) || (!(_dragItem.Header is ItemViewModel)))
            {
                StopDrag();
                return;
            }

            _isDragging = true;

            var effects = DragDropEffects.Move;
            
            StartScrollTimer();

            // Returns only when the drop completes or is cancelled, so ListControl_Drop has
            // already run by the time StopDrag below executes.
            DragDrop.DoDragDrop(ListControl, _dragItem, effects);

            StopDrag();
        }

        private void StopDrag()
        {
            _isDragging = false;
            _dragItem = null;
            StopScrollTimer();
        }


        /// <summary>
        /// Creates a timer only if none is running, and resets the velocity to its initial value at
        /// the start of each drag.
        /// </summary>
        private void StartScrollTimer()
        {
            if (_dragScrollTimer == null)
            {
                _dragScrollVelocity = s_dragScrollInitialVelocity;
                _dragScrollTimer = new DispatcherTimer();
                _dragScrollTimer.Tick += new EventHandler(DragScrollTimerTick);
                _dragScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)s_dragScrollInterval);
                _dragScrollTimer.Start();
            }
        }

        private void StopScrollTimer()
        {
            if (_dragScrollTimer != null)
            {
                // Detaches the handler before releasing the timer so the old timer cannot call
                // DragScrollTimerTick again.
                _dragScrollTimer.Tick -= new EventHandler(DragScrollTimerTick);
                _dragScrollTimer.Stop();
                _dragScrollTimer = null;
            }
        }

        private void DragScrollTimerTick(object sender, EventArgs e)
        {
            try
            {

            if (ListControl.IsLoaded)
            {
                Point point = MousePosition.CorrectGetPosition(ListControl);
                int direction;

                // Example: with a 300-pixel-high list, Y below 40 scrolls up and Y above 260
                // scrolls down.
                if (point.Y < s_dragScrollMargin)
                {
                    direction = -1;
                }
                else if (point.Y > ListControl.RenderSize.Height - s_dragScrollMargin)
                {
                    direction = 1;
                }
                else
                {
                    direction = 0;
                    // Resets the speed while the pointer is in the middle zone. On re-entering an
                    // edge band, scrolling starts again from 0 rather than from the initial
                    // velocity.
                    _dragScrollVelocity = 0.0;
                }

                ScrollViewer scroller = GetScrollViewer(ListControl);
                // Clamped at zero so scrolling up never asks for a negative offset.
                double offset = Math.Max(0, scroller.VerticalOffset + direction * _dragScrollVelocity * s_dragScrollInterval);
                scroller.ScrollToVerticalOffset(offset);

                // The speed grows by the same amount on every tick, including middle-zone ticks,
                // until it is capped at s_dragScrollMaxVelocity.
                _dragScrollVelocity = Math.Min(s_dragScrollMaxVelocity, _dragScrollVelocity + s_dragScrollAcceleration * s_dragScrollInterval);
            }

            }
            catch (Exception er)
            {
                FirstKeysCore.ErrorLog.WriteEntry("Unhandled exception for DragScrollTimerTick in TreeView", er, System.Diagnostics.EventLogEntryType.Warning);
            }
        }


        /// <summary>
        /// Hit-tests the list at the pointer and walks up the visual tree to the enclosing
        /// TreeViewItem. Returns null when nothing is hit or the hit element is not inside an item.
        /// </summary>
        private TreeViewItem GetItemAtPosition(GetPositionDelegate getPosition)
        {
            Point p = getPosition.Invoke(ListControl);
            DependencyObject dependencyObject = ListControl.InputHitTest(p) as DependencyObject;

            return GetParentTreeViewItem(dependencyObject);
        }

        /// <summary>
        /// Starts from the parent, never from obj itself, so passing a TreeViewItem returns the
        /// TreeViewItem that contains it. ListControl_Drop relies on this to find the dragged
        /// item's folder. Returns null when the root is reached without a match.
        /// </summary>
        private TreeViewItem GetParentTreeViewItem(DependencyObject obj)
        {
            while (obj != null)
            {
                obj = VisualTreeHelper.GetParent(obj);
                if (obj is TreeViewItem)
                {
                    break;
                }
            }

            return obj as TreeViewItem;
        }

        /// <summary>
        /// Expects the control's first visual child to be a Border wrapping the ScrollViewer, and
        /// returns null otherwise. DragScrollTimerTick does not check for null, so a different
        /// template makes each tick throw, and the exception is logged.
        /// </summary>
        private static ScrollViewer GetScrollViewer(System.Windows.Controls.TreeView treeView)
        {
            Border border = VisualTreeHelper.GetChild(treeView, 0) as Border;

            if (border != null)
            {
                ScrollViewer scroller = border.Child as ScrollViewer;

                if (scroller != null)
                {
                    return scroller;
                }

                return null;
            }

            return null;
        }
    }
}
