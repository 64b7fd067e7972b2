/*
 * Lays out its children in the sequence given by the attached Order property and lets the user
 * drag one child with mouse or touch to reorder them. A press on a Rectangle named "DragDropMask"
 * picks the panel's direct child that holds it, lifts it above its siblings and styles its
 * "ItemDrawingArea" border. Each move sets the child's Order from the layout strategy's index
 * under the pointer and moves its Position with the pointer. The next measure pass renumbers the
 * other children around it and gives them new DesiredPosition values, whose change animates their
 * Position, and arrange places each child at its Position. Release or leave ends the drag, sets
 * DirtyFlag if the Order changed, and animates the child into its slot; the drag fields and
 * touchmode are shared by all of these handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Reflection;

namespace VALLANOR.V4PrinterExtension.Utility
{
    [Obfuscation(Exclude = true)]
    class DragPanel : Panel
    {
        /// <summary>
        /// Attached int whose default of -1 means no order has been assigned yet; changing it makes
        /// the parent panel measure again, which is what renumbers and repositions siblings during
        /// a drag.
        /// </summary>
        public static readonly DependencyProperty OrderProperty;
        /// <summary>
        /// Registered under the name "DirtyFlag"; this class only ever sets it to true, when a drag
        /// ends with an Order that differs from the one the drag started with.
        /// </summary>
        public static readonly DependencyProperty IsDirtyFlagProperty;
        /// <summary>
        /// The rectangle a child is actually arranged in; it is the value that gets animated, and a
        /// NaN rectangle means the child has never been placed.
        /// </summary>
        public static readonly DependencyProperty PositionProperty;
        /// <summary>
        /// The slot the strategy computed for a child; every change runs OnDesiredPositionChanged,
        /// which animates Position toward the new slot.
        /// </summary>
        public static readonly DependencyProperty DesiredPositionProperty;

        /// <summary>
        /// The direct child currently being dragged, or null when no drag is in progress; most
        /// handlers test this to decide whether anything needs doing.
        /// </summary>
        private UIElement _draggingObject;
        private Border _draggingObjectBorder;
        /// <summary>
        /// Order of the dragged child when the drag began, compared on release or leave to decide
        /// whether to set DirtyFlag.
        /// </summary>
        private int _draggingObject_InitOrder;
        private Rectangle _baseGrid;
        /// <summary>
        /// Offset from the pointer to the dragged child's top-left corner, so the child keeps its
        /// grip point instead of jumping: top-left (0,120) pressed at (50,130) gives (-50,-10), and
        /// a pointer at (50,200) then puts the corner at (0,190).
        /// </summary>
        private Vector _delta;
        private readonly ILayoutStrategy _strategy = new TableLayoutStrategy();
        private Point _startPosition;
        /// <summary>
        /// Available size from the last measure pass; ArrangeOverride gives every child this width.
        /// </summary>
        private Size availableChildSize;
        /// <summary>
        /// Set by a touch press and cleared in StopReordering; while set, the mouse press and mouse
        /// move handlers return at once, so a touch drag is driven only by touch events.
        /// </summary>
        private bool touchmode;

        static DragPanel()
        {
            // The NaN default acts as the "never positioned" marker that ArrangeOverride and
            // animateToPosition test for.
            PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(Rect), typeof(DragPanel),
                                                                    new FrameworkPropertyMetadata(new Rect(double.NaN, double.NaN, double.NaN, double.NaN), FrameworkPropertyMetadataOptions.AffectsParentArrange));

            DesiredPositionProperty = DependencyProperty.RegisterAttached("DesiredPosition", typeof(Rect), typeof(DragPanel),
                                                                          new FrameworkPropertyMetadata(new Rect(double.NaN, double.NaN, double.NaN, double.NaN), OnDesiredPositionChanged));

            OrderProperty = DependencyProperty.RegisterAttached("Order", typeof(int), typeof(DragPanel),
                                                                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

            IsDirtyFlagProperty = DependencyProperty.RegisterAttached("DirtyFlag", typeof(bool), typeof(DragPanel),
                                                                       new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
        }


        /// <summary>
        /// Starts a mouse drag only when the press lands directly on a Rectangle named
        /// "DragDropMask"; any other press leaves the panel's state untouched.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (touchmode)
            {
                return;
            }
            if (e.OriginalSource is System.Windows.Shapes.Rectangle)
            {
                _baseGrid = e.OriginalSource as System.Windows.Shapes.Rectangle;
                if (_baseGrid.Name.Equals("DragDropMask"))
                {
                    StartReordering(e);
                    if (_draggingObject != null)
                    {
                        // The named Border inside the dragged child is what gets the lifted look;
                        // if none is found the drag still works without the styling.
                        _draggingObjectBorder = FindChild(_draggingObject, "ItemDrawingArea") as Border;
                    }
                    if (_draggingObjectBorder != null)
                    {
                        _draggingObjectBorder.Opacity = 0.8;
                        _draggingObjectBorder.BorderThickness = new Thickness(0);
                        DropShadowEffect ef = new DropShadowEffect();
                        ef.BlurRadius = 4;
                        ef.Color = Colors.Black;
                        ef.ShadowDepth = 3;
                        ef.Opacity = 0.55;
                        _draggingObjectBorder.Effect = ef;
                        _draggingObjectBorder.Opacity = 0.8;
                        _draggingObjectBorder.ClipToBounds = false;
                    }
                }
            }
        }

        protected override void OnPreviewTouchDown(TouchEventArgs e)
        {
            // Set before the source is checked, so mouse handling stays suppressed from this touch
            // even when the touch does not start a drag.
            touchmode = true;
            if (e.OriginalSource is System.Windows.Shapes.Rectangle)
            {
                _baseGrid = e.OriginalSource as System.Windows.Shapes.Rectangle;
                if (_baseGrid.Name.Equals("DragDropMask"))
                {
                    StartReordering(e);
                    if (_draggingObject != null)
                    {
                        _draggingObjectBorder = FindChild(_draggingObject, "ItemDrawingArea") as Border;
                    }
                    if (_draggingObjectBorder != null)
                    {
                        _draggingObjectBorder.Opacity = 0.8;
                        _draggingObjectBorder.BorderThickness = new Thickness(0);
                        DropShadowEffect ef = new DropShadowEffect();
                        ef.BlurRadius = 4;
                        ef.Color = Colors.Black;
                        ef.ShadowDepth = 3;
                        ef.Opacity = 0.55;
                        _draggingObjectBorder.Effect = ef;
                        _draggingObjectBorder.Opacity = 0.8;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the child dirty only when its Order really changed, then ends the drag whether or
        /// not it did.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (_draggingObject != null && _draggingObject_InitOrder != GetOrder(_draggingObject))
            {
                SetDirtyFlag(_draggingObject, true);
            }
            StopReordering();
        }

        protected override void OnPreviewTouchUp(TouchEventArgs e)
        {
            if (_draggingObject != null && _draggingObject_InitOrder != GetOrder(_draggingObject))
            {
                SetDirtyFlag(_draggingObject, true);
            }
            StopReordering();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (touchmode)
            {
                return;
            }
            if (_draggingObject != null)
            {
                // A move that arrives with the button already up ends the drag without comparing
                // orders, so DirtyFlag is not set in that case.
                if (e.LeftButton == MouseButtonState.Released)
                {
                    StopReordering();
                    return;
                }
                DoReordering(e);
            }
        }

        protected override void OnPreviewTouchMove(TouchEventArgs e)
        {
            if (_draggingObject != null)
            {
                DoReordering(e);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // The cursor override is cleared even in touch mode, before the early return.
            Mouse.OverrideCursor = null;
            if (touchmode)
            {
                return;
            }
            if (_draggingObject != null && _draggingObject_InitOrder != GetOrder(_draggingObject))
            {
                SetDirtyFlag(_draggingObject, true);
            }
            StopReordering();
            base.OnMouseLeave(e);
        }

        protected override void OnTouchLeave(TouchEventArgs e)
        {
            if (_draggingObject != null && _draggingObject_InitOrder != GetOrder(_draggingObject))
            {
                SetDirtyFlag(_draggingObject, true);
            }
            StopReordering();
            base.OnTouchLeave(e);
        }

        /// <summary>
        /// Depth-first search that returns the first element, the start element included, whose
        /// Name matches; ApplyTemplate is called first so templated parts are present in the visual
        /// tree before it is walked. A null parent or empty name yields null.
        /// </summary>
        public static DependencyObject FindChild(DependencyObject parent, string name)
        {
            if (parent == null || string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (parent is FrameworkElement && (parent as FrameworkElement).Name == name)
            {
                return parent;
            }
            DependencyObject foundChild = null;
            if (parent is FrameworkElement)
            {
                (parent as FrameworkElement).ApplyTemplate();
            }
            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                foundChild = FindChild(child, name);
                if (foundChild != null)
                {
                    break;
                }
            }
            return foundChild;
        }

        /// <summary>
        /// Resolves the press to the panel's direct child, raises it with ZIndex 100 so it draws
        /// over siblings, and records its Order and the pointer-to-corner offset.
        /// </summary>
        void StartReordering(MouseEventArgs e)
        {
            _startPosition = e.GetPosition(this);
            _draggingObject = getMyChildOfUiElement((UIElement)e.OriginalSource);
            _draggingObject.SetValue(ZIndexProperty, 100);
            _draggingObject_InitOrder = GetOrder(_draggingObject);
            Rect currentPosition = GetPosition(_draggingObject);
            _delta = currentPosition.TopLeft - _startPosition;
            // Removing the running animation would drop Position back to its base value, so the
            // rectangle read just above (the animated value on screen) is set again as the local
            // value to keep the child where it was seen.
            _draggingObject.BeginAnimation(PositionProperty, null);
            SetPosition(_draggingObject, currentPosition);
        }
        void StartReordering(TouchEventArgs e)
        {
            _draggingObject = getMyChildOfUiElement((UIElement)e.OriginalSource);
            // Unlike the mouse path, the touch point is passed through the device-to-logical
            // transform of the child's presentation source before the offset is computed.
            Matrix transformMatrix = PresentationSource.FromVisual(_draggingObject).CompositionTarget.TransformFromDevice;
            Point touchPoint = e.GetTouchPoint(this).Position;
            Point _startPointOnScreen = transformMatrix.Transform(touchPoint);
            _draggingObject.SetValue(ZIndexProperty, 100);
            _draggingObject_InitOrder = GetOrder(_draggingObject);
            Rect currentPosition = GetPosition(_draggingObject);
            _delta = currentPosition.TopLeft - _startPointOnScreen;
            _draggingObject.BeginAnimation(DragPanel.PositionProperty, null);
            SetPosition(_draggingObject, currentPosition);
        }

        /// <summary>
        /// Handles the event so ancestors do not also react, scrolls if the pointer is near an
        /// edge, then sets the new Order; that change queues a measure pass in which ReorderOthers
        /// shifts the remaining children.
        /// </summary>
        void DoReordering(MouseEventArgs e)
        {
            e.Handled = true;

            Point position = e.GetPosition(this);
            AutoScrollUpDown(e);

            int newIndex = _strategy.GetIndex(position);
            SetOrder(_draggingObject, newIndex);

            Point newPosition = position + _delta;
            // The dragged child keeps its current size and only its corner follows the pointer.
            Rect newRect = new Rect(newPosition, GetPosition(_draggingObject).Size);
            SetPosition(_draggingObject, newRect);
        }

        /// <summary>
        /// Applies only when the panel is the items host of an ItemsControl; each move within 40
        /// units of the top scrolls up 3 units and within 40 of the bottom scrolls down 3, so with
        /// a height of 400 a pointer at y = 370 (over 360) scrolls down.
        /// </summary>
        void AutoScrollUpDown(MouseEventArgs e)
        {
            if (!(TemplatedParent is ItemsPresenter && (TemplatedParent as ItemsPresenter).TemplatedParent is ItemsControl))
            {
                return;
            }
            var parent = (TemplatedParent as ItemsPresenter).TemplatedParent as ItemsControl;
            var movePoint = e.GetPosition(parent);
            var scroll = FindVisualChild<ScrollViewer>(parent);
            double top = 40;
            double currentY = movePoint.Y;
            double offset = 3.0;
            if (currentY < top)
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - offset);
            }
            else if (currentY > parent.ActualHeight - top)
            {
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset + offset);
            }
        }
        /// <summary>
        /// Depth-first search that tests each child before descending into it and returns the first
        /// element of the requested type, or null if the subtree has none.
        /// </summary>
        public static childItem FindVisualChild<childItem>(DependencyObject obj)
          where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Same steps as the mouse version but without auto-scroll, and the touch point is
        /// transformed from device units before use.
        /// </summary>
        void DoReordering(TouchEventArgs e)
        {
            Point origPosition = e.GetTouchPoint(this).Position;
            Matrix transformMatrix = PresentationSource.FromVisual(_draggingObject).CompositionTarget.TransformFromDevice;
            Point position = transformMatrix.Transform(origPosition);

            int newIndex = _strategy.GetIndex(position);
            SetOrder(_draggingObject, newIndex);
            Point newPosition = position + _delta;
            Rect newRect = new Rect(newPosition, GetPosition(_draggingObject).Size);
            SetPosition(_draggingObject, newRect);

            e.Handled = true;
        }

        /// <summary>
        /// With no drag in progress it only clears touchmode; otherwise it drops the raised ZIndex,
        /// queues a measure pass, animates the child toward its desired slot and restores the
        /// border's normal look.
        /// </summary>
        void StopReordering()
        {
            if (_draggingObject == null)
            {
                touchmode = false;
                return;
            }
            _draggingObject.ClearValue(ZIndexProperty);
            this.InvalidateMeasure();
            // During the drag the measure pass skipped this child when assigning slots; the pass
            // queued above runs after _draggingObject is cleared, so it can assign the child's new
            // slot and, if that slot differs, start another animation through
            // OnDesiredPositionChanged.
            animateToPosition(_draggingObject, GetDesiredPosition(_draggingObject));

            if (this._draggingObjectBorder != null)
            {
                _draggingObjectBorder.Opacity = 1;
                _draggingObjectBorder.BorderThickness = new Thickness(2, 1, 2, 1);
                _draggingObjectBorder.Effect = null;
            }
            
            touchmode = false;
            _draggingObjectBorder = null;
            _draggingObject = null;
        }

        /// <summary>
        /// Walks up visual parents until the next parent is this panel and returns the element just
        /// below it, i.e. the panel's direct child; if the panel is not an ancestor, the topmost
        /// ancestor is returned.
        /// </summary>
        UIElement getMyChildOfUiElement(UIElement e)
        {
            UIElement pre = e;
            UIElement parent = (UIElement)VisualTreeHelper.GetParent(pre);
            while (parent != null && parent != this)
            {
                pre = parent;
                parent = (UIElement)VisualTreeHelper.GetParent(pre);
            }
            return pre;
        }


        /// <summary>
        /// Gives orders to children that lack one, renumbers the others around a dragged child,
        /// measures, lets the strategy compute the layout and hands out slots by rank in Order.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            InitializeEmptyOrder();
            if (_draggingObject != null)
                ReorderOthers();
            availableChildSize = availableSize;
            Size[] measures = MeasureChildren();

            _strategy.Calculate(availableSize, measures);

            var index = -1;
            // The index is the child's rank after sorting, not its Order value; the dragged child
            // still uses up a rank but gets no DesiredPosition, so its slot stays empty beneath
            // it.
            foreach (UIElement child in Children.OfType<UIElement>().OrderBy(GetOrder))
            {
                index++;
                if (child == _draggingObject)
                    continue;
                SetDesiredPosition(child, _strategy.GetPosition(index));
            }
            Size v = _strategy.ResultSize;
            double listViewHeight = 0;
            // Inside a ListView the panel reports at least the view's current height, so it fills
            // the visible area even with few items.
            if (TemplatedParent is ItemsPresenter &&
                (TemplatedParent as ItemsPresenter).TemplatedParent is ListView)
            {
                listViewHeight =((TemplatedParent as ItemsPresenter).TemplatedParent as ListView).ActualHeight;
            }
            if (v.Height < listViewHeight)
            {
                v.Height = listViewHeight;
            }

            return  v;
        }

        /// <summary>
        /// Arranges each child at its Position, or at its DesiredPosition while Position is still
        /// unset; the returned size follows the same ListView height rule as MeasureOverride.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in Children.OfType<UIElement>().OrderBy(GetOrder))
            {
                Rect position = GetPosition(child);
                if (double.IsNaN(position.Top))
                    position = GetDesiredPosition(child);
                // Every child is stretched to the width measured as available, whatever width its
                // rectangle had.
                position.Width = availableChildSize.Width;
                child.Arrange(position);
            }
            Size v = _strategy.ResultSize;
            double listViewHeight = 0;
            if (TemplatedParent is ItemsPresenter &&
                (TemplatedParent as ItemsPresenter).TemplatedParent is ListView)
            {
                listViewHeight = ((TemplatedParent as ItemsPresenter).TemplatedParent as ListView).ActualHeight;
            }
            if (v.Height < listViewHeight)
            {
                v.Height = listViewHeight;
            }
            return v;
        }

        /// <summary>
        /// Measures every child with unlimited space, then stores the desired sizes in Order order,
        /// so entry i belongs to the child of rank i, matching the indexes the strategy works with.
        /// </summary>
        Size[] MeasureChildren()
        {
            _measures = new Size[Children.Count];
            Size infinity = new Size(double.PositiveInfinity, double.PositiveInfinity);
            foreach (UIElement ch in Children)
                ch.Measure(infinity);
            int i = 0;
            foreach (Size s in Children.OfType<UIElement>().OrderBy(GetOrder).Select(ch => ch.DesiredSize))
            {
                _measures[i] = s;
                i++;
            }
            return _measures;
        }

        /// <summary>
        /// Numbers the other children consecutively in their current order, skipping the number the
        /// dragged child took: with A=0, B=1, C=2, D=3 and D dragged to 1, the result is A=0, D=1,
        /// B=2, C=3.
        /// </summary>
        void ReorderOthers()
        {
            int newIndex = GetOrder(_draggingObject);
            int i = 0;
            foreach (UIElement ch in Children.OfType<UIElement>().OrderBy(GetOrder))
            {
                if (i == newIndex)
                    i++;
                if (ch == _draggingObject)
                    continue;
                int chOldIndex = GetOrder(ch);
                if (i != chOldIndex)
                    SetOrder(ch, i);
                i++;
            }
        }
        Size[] _measures;

        /// <summary>
        /// Gives children still at the default -1 the numbers after the current maximum, in
        /// collection order: orders 0, 1, -1, -1 become 0, 1, 2, 3, and if every child is at -1 the
        /// numbering starts at 0.
        /// </summary>
        void InitializeEmptyOrder()
        {
            if (Children.Count == 0)
                return;
            int maxOrder = Children.OfType<UIElement>().Max(ch => GetOrder(ch)) + 1;
            foreach (UIElement child in Children.OfType<UIElement>().Where(child => GetOrder(child) == -1))
            {
                SetOrder(child, maxOrder);
                maxOrder++;
            }
        }



        private static void OnDesiredPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Rect newPosition = (Rect)e.NewValue;
            animateToPosition(d, newPosition);
        }



        /// <summary>
        /// A child that has never been placed jumps straight to the target; otherwise the animation
        /// lasts 8 ms per unit of the larger of the two corner displacements (a 50-unit move takes
        /// 400 ms) and decelerates to the end.
        /// </summary>
        private static void animateToPosition(DependencyObject d, Rect desiredPosition)
        {
            Rect currentPosition = GetPosition(d);
            if (double.IsNaN(currentPosition.X))
            {
                SetPosition(d, desiredPosition);
                return;
            }
            TimeSpan duration = TimeSpan.FromMilliseconds(Math.Max((desiredPosition.TopLeft - currentPosition.TopLeft).Length, (desiredPosition.BottomRight - currentPosition.BottomRight).Length) * 8); ;
            RectAnimation a = new RectAnimation(currentPosition, desiredPosition, new Duration(duration));
            a.DecelerationRatio = 1;
            ((UIElement)d).BeginAnimation(PositionProperty, a);
        }

        /// <summary>
        /// Reads the boolean flag but returns it as 1 or 0.
        /// </summary>
        public static int GetDirtyFlag(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDirtyFlagProperty) ? 1 : 0;
        }
        public static void SetDirtyFlag(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDirtyFlagProperty, value);
        }
        public static int GetOrder(DependencyObject obj)
        {
            return (int)obj.GetValue(OrderProperty);
        }
        public static void SetOrder(DependencyObject obj, int value)
        {
            obj.SetValue(OrderProperty, value);
        }
        public static Rect GetPosition(DependencyObject obj)
        {
            return (Rect)obj.GetValue(PositionProperty);
        }
        public static void SetPosition(DependencyObject obj, Rect value)
        {
            obj.SetValue(PositionProperty, value);
        }
        public static Rect GetDesiredPosition(DependencyObject obj)
        {
            return (Rect)obj.GetValue(DesiredPositionProperty);
        }
        public static void SetDesiredPosition(DependencyObject obj, Rect value)
        {
            obj.SetValue(DesiredPositionProperty, value);
        }
    }
}
