/*
 * Stand-in for the RapidWpf.Controls adorner library, which no package registry serves. It holds
 * the two members the favorites indicator uses: an adorner that draws a control template over the
 * adorned element, and the placeholder that such a template puts where the adorned element is, at
 * its size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace RapidWpf.Controls
{
    public class TemplatedAdorner : Adorner
    {
        readonly Control child;

        /// <summary>
        /// The template is applied to a control whose DataContext is dataContext.
        /// </summary>
        public TemplatedAdorner(UIElement adornedElement, object dataContext, ControlTemplate template)
            : base(adornedElement)
        {
            child = new Control { Template = template, DataContext = dataContext, Focusable = false };
            IsHitTestVisible = false;
            AddVisualChild(child);
        }

        protected override int VisualChildrenCount { get { return 1; } }

        protected override Visual GetVisualChild(int index)
        {
            return child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            child.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }

    /// <summary>
    /// Takes the size of the element adorned by the TemplatedAdorner whose template holds it.
    /// </summary>
    public class AdornedElementPlaceholderExtended : FrameworkElement
    {
        protected override Size MeasureOverride(Size constraint)
        {
            TemplatedAdorner adorner = FindAdorner();
            return adorner == null ? new Size() : adorner.AdornedElement.RenderSize;
        }

        TemplatedAdorner FindAdorner()
        {
            DependencyObject d = this;
            while (d != null && !(d is TemplatedAdorner))
                d = VisualTreeHelper.GetParent(d);
            return (TemplatedAdorner)d;
        }
    }
}
