/*
 * Draws a frame around buttons whose numbered slot is bound to a favorite in FavoritesService.
 * Setting ButtonIndex stores the element in a static ten-slot table and computes the read-only
 * HasFavoriteAttached flag for it. When the service reports a binding change, every stored slot is
 * checked again. A change of that flag adds or removes a TemplatedAdorner built from
 * IndicatorTemplate. The adorner is kept in a private attached property so it can be found and
 * removed later. When the element has no adorner layer yet, showing is put off until its Loaded
 * event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BTPhone.Model.Favorites;
using RapidWpf.Controls;
using System.Windows.Documents;

namespace BTPhone.Componets
{
    public class FavoriteAttachedIndicator
    {
        /// <summary>
        /// Its default is the yellow border from CreateDefaultAdornerTemplate; it cannot take a
        /// data binding.
        /// </summary>
        public static readonly DependencyProperty IndicatorTemplateProperty;

        /// <summary>
        /// Only code holding this key can write the flag, so outside code can read
        /// HasFavoriteAttached but cannot set it.
        /// </summary>
        private static readonly DependencyPropertyKey HasFavoriteAttachedKey;
        public static readonly DependencyProperty HasFavoriteAttachedProperty;

        public static readonly DependencyProperty ButtonIndexProperty;

        /// <summary>
        /// Indexed by ButtonIndex and shared by every element; each slot holds at most one element,
        /// and indices must be 0 to 9, since a larger one throws IndexOutOfRangeException.
        /// </summary>
        private static DependencyObject[] bindedButton = new DependencyObject[10];

        static FavoriteAttachedIndicator()
        {
            IndicatorTemplateProperty =
                DependencyProperty.RegisterAttached(
                  "IndicatorTemplate",
                  typeof(ControlTemplate),
                  typeof(FavoriteAttachedIndicator),
                  new FrameworkPropertyMetadata(
                      CreateDefaultAdornerTemplate(),
                      FrameworkPropertyMetadataOptions.NotDataBindable,
                      new PropertyChangedCallback(IndicatorTemplateChanged)));

            HasFavoriteAttachedKey =
                DependencyProperty.RegisterAttachedReadOnly("HasFavoriteAttached", typeof(bool),
                typeof(FavoriteAttachedIndicator), new UIPropertyMetadata(false, HasFavoriteAttachedChanged));
            HasFavoriteAttachedProperty = HasFavoriteAttachedKey.DependencyProperty;

            ButtonIndexProperty =
                DependencyProperty.RegisterAttached(
                  "ButtonIndex",
                  typeof(byte?),
                  typeof(FavoriteAttachedIndicator),
                  new UIPropertyMetadata(null, ButtonIndexChanged));

            
            // The subscription is static, so every binding change in the service triggers a
            // recheck of all slots for the life of the process.
            FavoritesService.Instance.FavotiteToButtonBindingChanged += Instance_FavotiteToButtonBindingChanged;
        }

        static void Instance_FavotiteToButtonBindingChanged(object sender, EventArgs e)
        {
            // Every filled slot is recomputed, not just the one that changed; a slot whose flag
            // keeps its value raises no change callback, so its frame is left as it is.
            for (int i = 0; i < bindedButton.Length; i++)
            {
                DependencyObject elem = bindedButton[i];
                if (elem != null)
                {
                    SetHasFavoriteAttached(i, elem);
                }
            }
        }

        private static void SetHasFavoriteAttached(int buttonIndex, DependencyObject elem)
        {
            // The int slot index is cast to byte; it fits because slots run from 0 to 9.
            elem.SetValue(HasFavoriteAttachedKey, FavoritesService.Instance.IsButtonBindedToFavorite((byte)buttonIndex));
        }

        #region IndicatorTemplate
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Button))]
        public static ControlTemplate GetIndicatorTemplate(DependencyObject element)
        {
            return element.GetValue(IndicatorTemplateProperty) as ControlTemplate;
        }

        public static void SetIndicatorTemplate(DependencyObject element, ControlTemplate value)
        {
            element.SetValue(IndicatorTemplateProperty, value);
        }

        private static void IndicatorTemplateChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // Hiding and then showing again builds a new adorner from the new template, because
            // showing while an adorner already exists does nothing.
            if (FavoriteAttachedIndicator.GetHasFavoriteAttached(element))
            {
                ShowFavoriteAttachedAdorner(element, false);
                ShowFavoriteAttachedAdorner(element, true);
            }
        } 
        #endregion

        #region HasFavoriteAttached

        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Button))]
        public static bool GetHasFavoriteAttached(DependencyObject elem)
        {
            return (bool)elem.GetValue(HasFavoriteAttachedProperty);
        }

        private static void HasFavoriteAttachedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // WPF runs this only when the flag actually changes, so the frame is added once on
            // false to true and removed once on true to false.
            ShowFavoriteAttachedAdorner(d, (bool)e.NewValue);
        }

        #endregion

        #region ButtonIndex
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Button))]
        public static byte? GetButtonIndex(DependencyObject element)
        {
            return (byte?)element.GetValue(ButtonIndexProperty);
        }

        public static void SetButtonIndex(DependencyObject element, byte? value)
        {
            element.SetValue(ButtonIndexProperty, value);
        }

        private static void ButtonIndexChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            byte? newButtonIndex = (byte?)e.NewValue;
            byte? oldButtonIndex = (byte?)e.OldValue;

            // The old slot is freed first, so moving a button from slot 2 to 5 leaves slot 2 free.
            if (oldButtonIndex.HasValue)
            {
                bindedButton[oldButtonIndex.Value] = null;
                // Setting false runs HasFavoriteAttachedChanged, which removes any frame the
                // button showed for its old slot.
                element.SetValue(HasFavoriteAttachedKey, false);
            }

            if (newButtonIndex.HasValue)
            {
                // A button built later (the dial pad's template built again) takes the slot over.
                bindedButton[newButtonIndex.Value] = element;

                // For example, if slot 3 is bound to a favorite, the flag becomes true and the
                // frame appears.
                SetHasFavoriteAttached(newButtonIndex.Value, element);
            }
        }
        #endregion


        #region IndicatorAdornerProperty
        /// <summary>
        /// ReadLocalValue on this property returns UnsetValue when no adorner is stored, which the
        /// "as" cast turns into null.
        /// </summary>
        private static DependencyProperty IndicatorAdornerProperty = DependencyProperty.RegisterAttached("IndicatorAdorner", typeof(TemplatedAdorner), typeof(FavoriteAttachedIndicator));
        #endregion

        private static void ShowFavoriteAttachedAdorner(DependencyObject targetElement, bool show)
        {
            UIElement uiElem = targetElement as UIElement;
            if (uiElem != null)
            {
                // Returns null until the element sits under an adorner layer, such as before it is
                // loaded; the frame is then drawn once the element is loaded.
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(uiElem);
                FrameworkElement fe = uiElem as FrameworkElement;
                // The handler unsubscribes itself, so it runs once, and it checks the flag again
                // in case it was cleared before the element loaded; several handlers add only one
                // frame, because later calls find the adorner already stored.
                if (adornerLayer == null && show && fe != null)
                {
                    RoutedEventHandler onLoaded = null;
                    onLoaded = (s, e) =>
                    {
                        fe.Loaded -= onLoaded;
                        if (GetHasFavoriteAttached(fe))
                            ShowFavoriteAttachedAdorner(fe, true);
                    };
                    fe.Loaded += onLoaded;
                }

                if (adornerLayer != null)
                {
                    TemplatedAdorner adorner = uiElem.ReadLocalValue(IndicatorAdornerProperty) as TemplatedAdorner;

                    // Showing when an adorner exists, or hiding when none exists, is a no-op.
                    if (show && adorner == null)
                    {
                        ControlTemplate indicator = FavoriteAttachedIndicator.GetIndicatorTemplate(uiElem);
                        if (indicator == null)
                            indicator = FavoriteAttachedIndicator.GetIndicatorTemplate(targetElement);

                        // With no template, no frame is drawn and nothing is stored.
                        if (indicator != null)
                        {
                            adorner = new TemplatedAdorner(uiElem, uiElem, indicator);
                            adornerLayer.Add(adorner);
                            uiElem.SetValue(IndicatorAdornerProperty, adorner);
                        }
                    }
                    else if (!show && adorner != null)
                    {
                        adornerLayer.Remove(adorner);
                        uiElem.ClearValue(IndicatorAdornerProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a one pixel yellow Border around an AdornedElementPlaceholderExtended, so the
        /// border wraps the adorned button. Sealing makes the template read-only before every
        /// element shares it as the property default.
        /// </summary>
        private static ControlTemplate CreateDefaultAdornerTemplate()
        {
            ControlTemplate adornerTemplate = new ControlTemplate(typeof(Control));
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(Border), "Border");
            factory.SetValue(Border.BorderBrushProperty, Brushes.Yellow);
            factory.SetValue(Border.BorderThicknessProperty, new Thickness(1));

            FrameworkElementFactory adornerChildPlaceholder =
                new FrameworkElementFactory(typeof(AdornedElementPlaceholderExtended), "Placeholder");

            factory.AppendChild(adornerChildPlaceholder);
            adornerTemplate.VisualTree = factory;

            adornerTemplate.Seal();

            return adornerTemplate;
        }
    }
}
