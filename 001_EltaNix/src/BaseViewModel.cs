using DevExpress.Mvvm;


namespace EltaNix
{
    /// <summary>
    /// Abstract base class for your view models
    /// </summary>


    public abstract class BaseViewModel : NavigationViewModelBase, ISupportParentViewModel
    {
        private bool _isbusy = false;

        /// <summary>
        /// Default navigation service for all viewmodels
        /// </summary>
        protected INavigationService NavigationService1 { get { return  GetService<INavigationService>(); } }

        public BaseViewModel() : base()
        {

        }
        ///<summary>Check if view are still working after ISupportParentViewModel</summary>
        public bool IsBusy
        {
            get { return _isbusy; }
            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                _isbusy = value;
                RaisePropertyChanged();
            }
        }

        ///<summary>Ko se pride navigtion nazaj</summary>
        protected override void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            // Runs after the base handling on each navigation back, so bound views re-read the
            // view model's values.
            RaisePropertiesChanged("");
        }
        /// <summary>
        /// Parent View
        /// </summary>
        public object ParentViewModel { get; set; }
    }
}
