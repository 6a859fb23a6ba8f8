using System.Windows.Controls;

namespace FirstKeysGui.Certificate
{
  /// <summary>
  /// Interaction logic for CertificateView.xaml
  /// </summary>
  public partial class CertificateView : UserControl
  {
    /// <summary>
    /// Loads the XAML layout only. The certificate's content and commands come from
    /// CertificateViewModel.
    /// </summary>
    public CertificateView()
    {
      InitializeComponent();
    }
  }
}
