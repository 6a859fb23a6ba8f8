/*
 * Code-behind for the detailed report view; it only loads the XAML-defined layout through
 * InitializeComponent and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using System.IO.Ports;
using FirstKeysCore;
using FirstKeysCore.Reports;
using FirstKeysCore.TextLists;

namespace FirstKeysGui.DetailedReport
{
  /// <summary>
  /// Interaction logic for DetailedReportView.xaml
  /// </summary>
  public partial class DetailedReportView : UserControl
  {
    public DetailedReportView()
    {
      InitializeComponent();
    }
  }
}
