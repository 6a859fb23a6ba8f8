using System;
using System.Windows;
using System.Windows.Input;

namespace VMCommanding
{
    /// <summary>
    /// A CommandBinding that hands CanExecute and Executed on to an ICommandSink. The sink is set
    /// through the attached CommandSink property on the element whose CommandBindings hold this
    /// binding, for example CommandSink="{Binding}" on a view whose DataContext is its view model.
    /// A command the sink does not know is left unhandled, so it routes on to the elements above.
    /// </summary>
    public class CommandSinkBinding : CommandBinding
    {
        private ICommandSink _commandSink;

        public CommandSinkBinding()
        {
            CanExecute += OnCanExecute;
            Executed += OnExecuted;
        }

        public ICommandSink CommandSink
        {
            get { return _commandSink; }
            set { _commandSink = value; }
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_commandSink == null) { return; }

            bool handled;
            e.CanExecute = _commandSink.CanExecuteCommand(e.Command, e.Parameter, out handled);
            e.Handled = handled;
        }

        private void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (_commandSink == null) { return; }

            bool handled;
            _commandSink.ExecuteCommand(e.Command, e.Parameter, out handled);
            e.Handled = handled;
        }

        #region CommandSink attached property

        public static readonly DependencyProperty CommandSinkProperty = DependencyProperty.RegisterAttached(
            "CommandSink", typeof(ICommandSink), typeof(CommandSinkBinding), new UIPropertyMetadata(null, OnCommandSinkChanged));

        public static ICommandSink GetCommandSink(DependencyObject element)
        {
            if (element == null) { throw new ArgumentNullException("element"); }
            return (ICommandSink)element.GetValue(CommandSinkProperty);
        }

        public static void SetCommandSink(DependencyObject element, ICommandSink value)
        {
            if (element == null) { throw new ArgumentNullException("element"); }
            element.SetValue(CommandSinkProperty, value);
        }

        private static void OnCommandSinkChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ApplyCommandSink(element);

            // XAML fills an element's CommandBindings after its attributes, so the bindings are
            // handed the sink again once the element has loaded.
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement != null && !frameworkElement.IsLoaded)
            {
                RoutedEventHandler loaded = null;
                loaded = delegate
                {
                    frameworkElement.Loaded -= loaded;
                    ApplyCommandSink(frameworkElement);
                };
                frameworkElement.Loaded += loaded;
            }
        }

        private static void ApplyCommandSink(DependencyObject element)
        {
            CommandBindingCollection commandBindings;
            if (element is UIElement)
            {
                commandBindings = ((UIElement)element).CommandBindings;
            }
            else if (element is ContentElement)
            {
                commandBindings = ((ContentElement)element).CommandBindings;
            }
            else
            {
                throw new ArgumentException("CommandSinkBinding.CommandSink is set on an element that has no CommandBindings.");
            }

            ICommandSink commandSink = GetCommandSink(element);
            foreach (CommandBinding commandBinding in commandBindings)
            {
                CommandSinkBinding commandSinkBinding = commandBinding as CommandSinkBinding;
                if (commandSinkBinding != null)
                {
                    commandSinkBinding.CommandSink = commandSink;
                }
            }
        }

        #endregion
    }
}
