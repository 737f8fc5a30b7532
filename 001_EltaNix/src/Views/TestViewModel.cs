/*
 * A POCO view model whose command creates a ProjektiViewModel, makes itself that model's parent,
 * loads its data and navigates to "ProjektiView" with it.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.DataAnnotations;

namespace EltaNix.Views
{
    [POCOViewModel]
    public class TestViewModel : BaseViewModel
    {
        public TestViewModel()
        {
            TestCommand = new DelegateCommand(this.Test);
        }

        public static TestViewModel Create()
        {
            return ViewModelSource.Create(() => new TestViewModel());
        }

        public System.Windows.Input.ICommand TestCommand { get; set; }

        public virtual void Test()
        {
            ProjektiViewModel vm = ViewModelSource.Create(() => new ProjektiViewModel());
            ((ISupportParentViewModel)vm).ParentViewModel = this;
            // Loading happens before Navigate, so the view receives an already filled model.
            vm.LoadProjekti();
            NavigationService1.Navigate("ProjektiView", vm, vm, this, true);
        }
    }
}
