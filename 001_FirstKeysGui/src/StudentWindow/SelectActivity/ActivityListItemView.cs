/*
 * Pairs a list-item user control with a view model that copies an activity's name and description
 * once, when it is built.
 */
using System.Windows;
using System.Windows.Controls;
using FirstKeysCore.Activities;
using System.ComponentModel;

namespace FirstKeysGui.StudentWindow.SelectActivity
{
  public partial class ActivityListItemView : UserControl
  {
    public ActivityListItemView()
    {
      InitializeComponent();
    }
  }
  public class ActivityListItemViewModel
  {
    #region Constructors
    public ActivityListItemViewModel(IActivity activity)
    {
      // Both values are read only here and no change notification is raised, so a changed activity
      // needs a new item, which the list rebuild in SelectActivityViewModel creates.
      _name = activity.Name;
      _description = activity.ActivityDescription;
    }
    #endregion // Constructors

    #region Properties
    public string Name
    {
      get { return _name; }
    }
    public string Description
    {
      get { return _description; }
    }
    #endregion // Properties

    #region Private data members
    string _name;
    string _description;
    #endregion // Private data members

  } // ActivityListItemViewModel
}
