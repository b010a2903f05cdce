// Stand-in for the device library's service interface (XDOPLib), which is outside this project.
// Only the members that TreadmillUserControl calls are declared.
using System.Collections.Generic;

namespace XDOPLib
{
    /// <summary>Called by a service when one of its state variables changes.</summary>
    public delegate void IServiceCallback(string reason, IService service, string varName, object value);

    /// <summary>Called by a service when it starts (true) and ends (false) loading.</summary>
    public delegate void ILoadServiceCallback(string serviceId, bool startLoading);

    /// <summary>A service object of a device: its actions and state variables.</summary>
    public interface IService
    {
        string ServiceTypeIdentifier { get; }

        string Id { get; }

        bool ServiceLoaded { get; }

        void LoadService();

        event ILoadServiceCallback ServiceLoading;

        void AddCallback(IServiceCallback callback);

        void RemoveCallback(IServiceCallback callback);

        object InvokeAction(string actionName, Dictionary<string, object> inArgs, ref Dictionary<string, object> outArgs);

        object QueryVariable(string variableName);
    }
}
