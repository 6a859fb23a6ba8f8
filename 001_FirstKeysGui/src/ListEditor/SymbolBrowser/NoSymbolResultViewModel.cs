/*
 * A placeholder entry in the symbol browser that stands for "no picture chosen". Its text is the
 * localized NoPicture string and its image is fixed at construction. Image loading is a no-op and
 * the image always counts as loaded.
 */
using System;
using System.Drawing;
using Std = System.ComponentModel;
using FirstKeysGui.Utils;


namespace FirstKeysGui.ListEditor.SymbolBrowser
{
   /// <summary>
   /// Used for a blank item that indicates that no symbol is chosen
   /// </summary>
   public class NoSymbolResultViewModel : ISymbolResultViewModel
   {
      FirstKeysGui.Utils.ImageHelper.DualImage _dualImage;

      public NoSymbolResultViewModel()
      {
         // A 1×1 bitmap gives the placeholder an image from the start, which is why IsImageLoaded
         // returns true and LoadImage has nothing to do.
         Image image = new Bitmap(1,1);
         _dualImage = new FirstKeysGui.Utils.ImageHelper.DualImage(image);
      }

      public String Text
      {
         get
         {
            return App.Localization.GetTranslation(Localization.TextLists.NoPicture);
         }
      }
      public FirstKeysGui.Utils.ImageHelper.DualImage Image
      {
         get { return _dualImage; }
      }

      public bool IsImageLoaded
      {
         get { return true ; }
      }

      public void LoadImage()
      {
      }

      public event Std.PropertyChangedEventHandler PropertyChanged;
   }
}
