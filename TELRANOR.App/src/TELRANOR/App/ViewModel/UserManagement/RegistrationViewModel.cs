/*
 * Observable view model exposing a get-only Roles collection of Role items for binding.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;

namespace TELRANOR.App.ViewModel.UserManagement
{
    using TELRANOR.Core.Model;
    using System.Collections.ObjectModel;

    internal class RegistrationViewModel : ObservableObject
    {
        public ObservableCollection<Role> Roles { get; }
    }
}
