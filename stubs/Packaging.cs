// Stand-in for SimpleInjector.Packaging's IPackage, which is not served: the one interface the
// host program calls to let a plug-in register its services.
namespace SimpleInjector.Packaging
{
    public interface IPackage
    {
        void RegisterServices(Container container);
    }
}
