/*
 * Code-behind for the speech bubble message control, which only loads its XAML layout in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace FirstKeysGui.ExerciseWindow
{
   /// <summary>
   /// Interaction logic for SpeechBubbleMessageView.xaml
   /// </summary>
   public partial class SpeechBubbleMessageView : UserControl
   {
      public SpeechBubbleMessageView()
      {
         InitializeComponent();
      }
   }
}
