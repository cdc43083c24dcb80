/*
 * Registers every creatable type whose name ends in Service as a lazy singleton under its
 * interfaces, then makes MainViewModel the start screen.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.IoC;
using BrazilianFootball.Core.ViewModel;

namespace BrazilianFootball.Core
{
    [Preserve(AllMembers = true)]
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            RegisterAppStart<MainViewModel>();
        }
    }
}
