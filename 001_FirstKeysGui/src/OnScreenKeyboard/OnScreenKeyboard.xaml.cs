  /*
   * Provides an on-screen keyboard control that turns clicks on its key buttons into routed events
   * carrying the key's text. First a tunnelling preview event is raised; the bubbling event
   * follows only if no handler marked the preview handled. The routed events are static and are
   * registered once, however many keyboards are created.
   */
  namespace FirstKeysGui.OnScreenKeyboard
{
  using System;
  using System.Diagnostics;
  using System.Windows;
  using System.Windows.Controls;
  using FirstKeysCore;

  /// <summary>
  /// Interaction logic for OnScreenKeyboard.xaml
  /// </summary>
  public partial class OnScreenKeyboard : UserControl
  {
    public static RoutedEvent KeyClickedEvent;
    public static RoutedEvent PreviewKeyClickedEvent;
    /// <summary>
    /// Guards the registration, since EventManager refuses a second registration of the same event
    /// name for one owner type.
    /// </summary>
    private static bool _routedEventsRegistered = false;

    public OnScreenKeyboard()
    {
      InitializeComponent();
      RegisterOnScreenKeyboardRoutedEvents();
    }

    private static void RegisterOnScreenKeyboardRoutedEvents()
    {
      if (!_routedEventsRegistered)
      {
        KeyClickedEvent = EventManager.RegisterRoutedEvent("KeyClicked",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(OnScreenKeyboard));

        PreviewKeyClickedEvent = EventManager.RegisterRoutedEvent("PreviewKeyClicked",
            RoutingStrategy.Tunnel, typeof(RoutedEventHandler), typeof(OnScreenKeyboard));

        _routedEventsRegistered = true;
      }
    }

    public event RoutedEventHandler KeyClicked
    {
      add { AddHandler(KeyClickedEvent, value); }
      remove { RemoveHandler(KeyClickedEvent, value); }
    }

    public event RoutedEventHandler PreviewKeyClicked
    {
      add { AddHandler(PreviewKeyClickedEvent, value); }
      remove { RemoveHandler(PreviewKeyClickedEvent, value); }
    }

    protected virtual void OnKeyClicked(string key)
    {
      // Ancestors can cancel a key by setting Handled on the preview, which travels down from the
      // root.
      KeyClickEventArgs args = new KeyClickEventArgs(PreviewKeyClickedEvent, key);
      RaiseEvent(args);

      if (!args.Handled)
      {
        // Raise the real KeyClickedEvent
        args = new KeyClickEventArgs(KeyClickedEvent, key);
        RaiseEvent(args);
      }
    }

    private void Key_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Button button = sender as Button;
        if (button == null)
          return;

        // Each key button takes the text to send from the KeyboardKeyViewModel in its DataContext;
        // buttons without one are ignored.
        KeyboardKeyViewModel keyViewModel = button.DataContext as KeyboardKeyViewModel;
        if (keyViewModel == null)
          return;

        OnKeyClicked(keyViewModel.KeyToType);
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception in KeyClick in OnScreenKeyboard", ex, EventLogEntryType.Warning);
      }
    }
  }
}
