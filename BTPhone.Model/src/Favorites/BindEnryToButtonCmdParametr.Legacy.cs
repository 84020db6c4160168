/*
 * Carries a button index and a favorite entry as one command parameter, stored as dependency
 * properties so both can take part in WPF binding.
 */
using System.Windows;

namespace BTPhone.Model.Favorites
{
    public class BindEnryToButtonCmdParametr: DependencyObject
    {
        public BindEnryToButtonCmdParametr(int btInd, FavoriteEntry fe)
        {
            this.ButtonIndex = btInd;
            this.FavoriteEntry = fe;
        }

        #region ButtonIndex

        /// <summary>
        /// The default of -1 is seen only when no value has been set, since the constructor always
        /// writes the index.
        /// </summary>
        public static readonly DependencyProperty ButtonIndexProperty = DependencyProperty.Register(
            "ButtonIndex", typeof(int), typeof(BindEnryToButtonCmdParametr), new UIPropertyMetadata(-1));

        public int ButtonIndex
        {
            get { return (int)GetValue(ButtonIndexProperty); }
            // Private, so only the constructor assigns the index.
            private set { SetValue(ButtonIndexProperty, value); }
        }
        #endregion

        #region FavoriteEntry

        /// <summary>
        /// Unlike ButtonIndex this one is publicly settable, so a binding can replace the entry
        /// after construction. Because the type derives from DependencyObject, its properties are
        /// read and written on the thread that created it.
        /// </summary>
        public static readonly DependencyProperty FavoriteEntryProperty = DependencyProperty.Register(
            "FavoriteEntry", typeof(FavoriteEntry), typeof(BindEnryToButtonCmdParametr), new UIPropertyMetadata(null));

        public FavoriteEntry FavoriteEntry
        {
            get { return (FavoriteEntry)GetValue(FavoriteEntryProperty); }
            set { SetValue(FavoriteEntryProperty, value); }
        }
        #endregion

    }
}
