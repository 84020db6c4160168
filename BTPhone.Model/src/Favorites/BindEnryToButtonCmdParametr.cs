/*
 * Command parameter that pairs a button position with a favourite entry. Both are dependency
 * properties, so they can take part in WPF binding.
 */
using System.Windows;

namespace BTPhone.Model.Favorites
{
    public class BindEnryToButtonCmdParametr : DependencyObject
    {
        public BindEnryToButtonCmdParametr(int btInd, FavoriteEntry fe)
        {
            ButtonIndex = btInd;
            FavoriteEntry = fe;
        }

        /// <summary>
        /// The default of -1 stands until the constructor writes the real index.
        /// </summary>
        public static readonly DependencyProperty ButtonIndexProperty =
            DependencyProperty.Register("ButtonIndex", typeof(int), typeof(BindEnryToButtonCmdParametr), new UIPropertyMetadata(-1));

        public static readonly DependencyProperty FavoriteEntryProperty =
            DependencyProperty.Register("FavoriteEntry", typeof(FavoriteEntry), typeof(BindEnryToButtonCmdParametr), new UIPropertyMetadata(null));

        /// <summary>
        /// Позиция кнопки
        /// </summary>
        public int ButtonIndex
        {
            get { return (int)GetValue(ButtonIndexProperty); }
            // The index can be set only by the constructor, while the entry stays publicly
            // settable.
            private set { SetValue(ButtonIndexProperty, value); }
        }
        /// <summary>
        /// Запись номера ассоциированная с кнопкой
        /// </summary>
        public FavoriteEntry FavoriteEntry
        {
            get { return (FavoriteEntry)GetValue(FavoriteEntryProperty); }
            set { SetValue(FavoriteEntryProperty, value); }
        }
    }
}
