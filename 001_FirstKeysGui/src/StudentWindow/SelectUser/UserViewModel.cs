using System;
using System.ComponentModel;
using FirstKeysCore.Users;
using FirstKeysCore;

namespace FirstKeysGui.StudentWindow.SelectUser
{
  /// <summary>
  /// Wraps an IUser for display and passes its avatar changes on as an "Avatar" property change.
  /// </summary>
  public class UserViewModel : INotifyPropertyChanged
  {
    #region Constructors

    public UserViewModel(IUser user)
    {
      // A null user is rejected here, so Name and Avatar can read _user without a null check.
      if (user == null)
        throw new ArgumentNullException();

      _user = user;
      // Held weakly, so the longer-lived user does not keep this view model alive.
      System.Windows.WeakEventManager<IUser, EventArgs>.AddHandler(_user, "AvatarChanged", AvatarChanged);
    }

    /// <summary>
    /// Runs once the list lets this view model go, since the user holds the avatar handler only
    /// weakly; no strong handler is left to detach.
    /// </summary>
    ~UserViewModel()
    {
      if (_user != null)
        _user.AvatarChanged -= new EventHandler(AvatarChanged);
    }
    #endregion // Constructors

    #region Event Handlers
    void AvatarChanged(object sender, EventArgs e)
    {
      try
      {
        this.OnPropertyChanged("Avatar");
      }
      catch (Exception ex)
      {
        ErrorLog.WriteEntry("Unhandled exception for AvatarChanged in UserViewModel", ex, System.Diagnostics.EventLogEntryType.Warning);
      }
    }
    #endregion // Event Handlers

    #region Properties
    public string Name 
    { 
      get 
      {
        return _user.Name;
      }
    }
    
    public string Avatar
    {
      get
      {
        string result = App.FKCore.AvatarList.GetFullPath(_user.AvatarFileName);

        // A null or empty path from the avatar list falls back to the bundled default image, so
        // the binding always gets a path.
        if (string.IsNullOrEmpty(result))
          result = "..\\..\\Images\\avatar.png";  // default avatar
        return result;
      }
    }
    #endregion // Properties

    #region Implement INotifyPropertyChanged interface
    public event PropertyChangedEventHandler PropertyChanged;

    void OnPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion // Implement INotifyPropertyChanged interface

    #region Private data members
    private IUser _user;
    
    #endregion // Private data members
  }
}
