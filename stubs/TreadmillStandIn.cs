// Stand-in for a treadmill reached through the device library: no belt, motor, sensor or network.
// It keeps the treadmill's state in memory, records the actions it receives and answers them from
// that memory. It is not a treadmill simulator.
using System.Collections.Generic;

namespace XDOPLib
{
    public class TreadmillStandIn : IService
    {
        /// <summary>The treadmill's memory by name: the input arguments received, the five state
        /// variables and whatever readings the caller puts in.</summary>
        public Dictionary<string, object> Values = new Dictionary<string, object>
        {
            { "ControlStatus", (byte)0 },
            { "HrcStatus", (byte)0 },
            { "Mode", (byte)0 },
            { "NextStepCountdown", (byte)0 },
            { "Step", (byte)0 },
        };

        /// <summary>The entries that GetTestListEntry and GetProfListEntry answer, by index.</summary>
        public List<Dictionary<string, object>> TestList = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> ProfList = new List<Dictionary<string, object>>();

        /// <summary>Each action received: its name and its input arguments.</summary>
        public List<KeyValuePair<string, Dictionary<string, object>>> Actions = new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>The registered variable callbacks.</summary>
        public List<IServiceCallback> Callbacks = new List<IServiceCallback>();

        public TreadmillStandIn(string serviceTypeIdentifier, string id)
        {
            ServiceTypeIdentifier = serviceTypeIdentifier;
            Id = id;
        }

        public string ServiceTypeIdentifier { get; }

        public string Id { get; }

        public bool ServiceLoaded { get; private set; }

        public event ILoadServiceCallback ServiceLoading;

        public void LoadService()
        {
            ServiceLoading?.Invoke(Id, true);
            ServiceLoaded = true;
            ServiceLoading?.Invoke(Id, false);
        }

        public void AddCallback(IServiceCallback callback)
        {
            Callbacks.Add(callback);
        }

        public void RemoveCallback(IServiceCallback callback)
        {
            Callbacks.Remove(callback);
        }

        public object QueryVariable(string variableName)
        {
            return Values[variableName];
        }

        /// <summary>Stores a state variable and tells every registered callback.</summary>
        public void SetVariable(string name, object value)
        {
            Values[name] = value;
            foreach (IServiceCallback callback in Callbacks.ToArray())
                callback("VariableChanged", this, name, value);
        }

        public object InvokeAction(string actionName, Dictionary<string, object> inArgs, ref Dictionary<string, object> outArgs)
        {
            Actions.Add(new KeyValuePair<string, Dictionary<string, object>>(actionName, new Dictionary<string, object>(inArgs)));
            foreach (KeyValuePair<string, object> arg in inArgs)
                Values[arg.Key] = arg.Value;
            switch (actionName)
            {
                case "StartManual": Start(1); break;
                case "Cooldown": Start(2); break;
                case "StartProfile":
                case "StartTestProfile": Start(4); break;
                case "StartTestStepper": Start(8); break;
                case "StartTestRamp": Start(16); break;
                case "StartHeartRateControl": Start(32); break;
                case "StartTestConconi": Start(64); break;
                case "StartTestCooper": Start(128); break;
                case "Stop":
                case "QuickStop": SetVariable("Mode", (byte)0); break;
                case "StartNextStepperTestInterval":
                case "ProfileStepForward":
                case "TestCooperStepForward": SetVariable("Step", (byte)((byte)Values["Step"] + 1)); break;
                case "ProfileStepBack":
                case "TestCooperStepBack": SetVariable("Step", (byte)((byte)Values["Step"] - 1)); break;
                case "FreezeStepperTestPause":
                    Values["freezed"] = !(Values.TryGetValue("freezed", out object freezed) && (bool)freezed);
                    break;
                case "GetTestListSize":
                case "GetProfListSize":
                    byte size = (byte)(actionName == "GetTestListSize" ? TestList : ProfList).Count;
                    outArgs["size"] = size;
                    return size;
                case "GetTestListEntry":
                case "GetProfListEntry":
                    List<Dictionary<string, object>> list = actionName == "GetTestListEntry" ? TestList : ProfList;
                    outArgs = new Dictionary<string, object>(list[(byte)inArgs["index"]]);
                    return null;
            }
            outArgs = new Dictionary<string, object>(Values);
            return null;
        }

        private void Start(byte mode)
        {
            SetVariable("Mode", mode);
            SetVariable("Step", (byte)0);
        }
    }
}
