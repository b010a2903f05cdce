// Stand-in for the code generator's base interface of generated service objects, which is outside
// this project. It declares the service-object members that TreadmillUserControl has beside the
// treadmill contract.
namespace CodeGenerator
{
    public interface IServiceObject
    {
        string ServiceType { get; }

        string ServiceId { get; }

        bool IsServiceOfType(string serviceType);

        void LoadService();

        bool ServiceLoaded { get; }

        int MajorVersion { get; }

        int MinorVersion { get; }

        event XDOPLib.ILoadServiceCallback ServiceLoading;
    }
}
