/*
 * Empty base view model adding nothing to ObservableObject's property-change support.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace RaldeVex.ViewModel.Base
{
    public class BaseViewModel : ObservableObject
    {
        public BaseViewModel()
        {
        }
    }
}
