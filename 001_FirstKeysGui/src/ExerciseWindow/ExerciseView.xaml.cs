/*
 * Hosts the exercise view and forwards clicks from the on-screen keyboard to the enclosing
 * ExerciseWindow, passing the clicked key along with KeypressSource.Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.IO.Ports;
using FirstKeysCore;
using FirstKeysCore.TextLists;
using FirstKeysGui.OnScreenKeyboard;

using FirstKeysGui.Certificate;

namespace FirstKeysGui.ExerciseWindow
{
  /// <summary>
  /// Interaction logic for ExerciseView.xaml
  /// </summary>
  public partial class ExerciseView : UserControl
  {
    public ExerciseView()
    {
      InitializeComponent();
    }

    private void OnScreenKeyboard_KeyClicked(object sender, RoutedEventArgs e)
    {
      try
      {
        // Any other event args type throws here, lands in the catch below and is logged as a
        // warning.
        if (!(e is KeyClickEventArgs))
        {
          throw new ArgumentException("RoutedEventArgs is not of the correct type.", "RoutedEventArgs");
        }

        string key = (e as KeyClickEventArgs).Key;
        FrameworkElement element = this;
        // Walks up the logical Parent chain, starting at this control's parent; the first
        // ExerciseWindow found receives the key, and if none is found the click is dropped.
        while (element != null)
        {
          element = element.Parent as FrameworkElement;
          if (element is ExerciseWindow)
          {
            (element as ExerciseWindow).KeyPressed(key, KeypressSource.Click);
            break;
          }
        }
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for OnScreenKeyboard_KeyClicked in ExerciseView", ex, EventLogEntryType.Warning);
      }
    }
  }
}
