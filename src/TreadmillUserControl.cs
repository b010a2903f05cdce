using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace XDOP.schemas_galdevia_org.service
{
    /// <summary>    Defines a treadmill which can be controlled as desired.   </summary>
    public class TreadmillUserControl : ISTreadmillUserControl, CodeGenerator.IServiceObject
    {
        /// <summary>
        /// Guards SubscribedToServiceEvents together with the AddCallback and RemoveCallback calls,
        /// so the service callback is registered at most once at a time. The value cache and the
        /// adding of event handlers are done under it too.
        /// </summary>
        private object LockSubscribedToServiceEvents = new object();
        /// <summary>
        /// Last value reported by the service for each variable name. It is filled only by
        /// XDOPServiceCallback and read to replay a value to late subscribers.
        /// </summary>
        private Dictionary<string, object> MyVariableValues = new Dictionary<string, object>();
        #region The members for event handling and / or variable storage
        // needed for event ControlStatusChanged
        private object lockControlStatus = new object();
        // needed for event HrcStatusChanged
        private object lockHrcStatus = new object();
        // needed for event ModeChanged
        private object lockMode = new object();
        // needed for event NextStepCountdownChanged
        private object lockNextStepCountdown = new object();
        // needed for event StepChanged
        private object lockStep = new object();
        #endregion

        public event XDOPLib.ILoadServiceCallback ServiceLoading
        {
            // Synchronized locks on the instance, so concurrent adds and removes of loading
            // handlers cannot lose an update to the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                serviceLoadingHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                serviceLoadingHandlers -= value;
            }
        }
        private XDOPLib.ILoadServiceCallback serviceLoadingHandlers;

        /// <summary>
        /// Gets a string with the required service type for this class
        /// </summary>
        public static string CodeGeneratorServiceType
        {
            // Full type, including version 1, that the constructor's prefix check is built around.
            get { return "urn:schemas-galdevia-org:service:TreadmillUserControl:1"; }
        }

        /// <summary>
        /// Gets a string with the service type of the internal service
        /// </summary>
        public string ServiceType
        {
            get
            {
                // Reported by the wrapped service, so it can carry a version higher than 1.
                return MyService.ServiceTypeIdentifier;
            }
        }

        /// <summary>
        /// Gets a string with the service id of the internal service
        /// </summary>
        public string ServiceId
        {
            get
            {
                return MyService.Id;
            }
        }

        private XDOPLib.IService MyService;

        /// <summary>
        /// Checks if a service type matches
        /// </summary>
        /// <param name="serviceType">
        /// The string with the service type that should be checked for matching (e.g. "urn:schemas-elbera-de:device:LightControl" would match all LightControl service at all version numbers.)
        /// </param>
        /// <returns>true if the device fits the service type. Does not check the version</returns>
        public bool IsServiceOfType(string serviceType)
        {
            // An empty string never matches.
            if (serviceType.Length < 1)
                return false;
            // The text after the last colon is treated as the version and ignored. For
            // "urn:x:service:Foo:2" only "urn:x:service:Foo" is compared.
            int lastColonPos = serviceType.LastIndexOf(":");
            // A type without any colon has no version part and never matches.
            if (lastColonPos < 0)
                return false;
            string serviceTypeNameOnly = serviceType.Substring(0, lastColonPos);
            // This is a prefix test on the service's full type, so a shorter name would also match
            // longer type names that start with it.
            return MyService.ServiceTypeIdentifier.StartsWith(serviceTypeNameOnly);
        }

        /// <summary>
        /// To query the LastChange state table the service has to be loaded.
        /// </summary>
        public void LoadService()
        {
            // Fails with a clear message before the service is called.
            if (MyService == null)
                throw new NullReferenceException("You must first connect to a device!");
            MyService.LoadService();
        }

        /// <summary>
        /// Gets if the doppler service is already loaded and the initial event was sent already.
        /// </summary>
        public bool ServiceLoaded
        {
            get
            {
                // Same guard as LoadService. ServiceLoaded cannot be read before a service is set.
                if (MyService == null)
                    throw new NullReferenceException("You must first connect to a device!");
                return MyService.ServiceLoaded;
            }
        }

        /// <summary>
        /// Fixed version of this wrapper. It does not reflect the version number the connected
        /// service reports.
        /// </summary>
        public int MajorVersion
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Fixed minor version of this wrapper. The actions marked as added in version 1.1 are
        /// called regardless of the service's version.
        /// </summary>
        public int MinorVersion
        {
            get
            {
                return 1;
            }
        }

        #region The eventing helpers
        // Checks if we are already be registered for the callbacks and if the service is already loaded
        private void AddEventCallback()
        {
            // Registers the service callback only once the service has finished loading. The flag
            // check under the lock prevents a second registration when an event add accessor
            // already subscribed.
            if (MyService.ServiceLoaded)
            {
                lock (LockSubscribedToServiceEvents)
                {
                    if (!SubscribedToServiceEvents)
                    {
                        SubscribedToServiceEvents = true;
                        MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                    }
                }
            }
        }
        #endregion

        #region eventing logic
        /// <summary>
        /// True while XDOPServiceCallback is registered with the service. It is set and cleared
        /// only under LockSubscribedToServiceEvents.
        /// </summary>
        private bool SubscribedToServiceEvents;

        private void MyLoadServiceCallback(string serviceId, bool startLoading)
        {
            // The handler list is copied to a local first, so an unsubscribe on another thread
            // between the null check and the call cannot leave a null to invoke.
            XDOPLib.ILoadServiceCallback ev = serviceLoadingHandlers;
            if (ev != null)
                ev.Invoke(serviceId, startLoading);
        }

        /// <summary>
        /// One multicast storage per evented variable. A null storage means that variable has no
        /// subscriber.
        /// </summary>
        private OnChangeTreadmillUserControlControlStatus EventStorageControlStatus;
        private OnChangeTreadmillUserControlHrcStatus EventStorageHrcStatus;
        private OnChangeTreadmillUserControlMode EventStorageMode;
        private OnChangeTreadmillUserControlNextStepCountdown EventStorageNextStepCountdown;
        private OnChangeTreadmillUserControlStep EventStorageStep;

        #endregion


        public TreadmillUserControl(XDOPLib.IService service)
        {
            // check if the passed service is ok.
            if (!service.ServiceTypeIdentifier.Substring(0, service.ServiceTypeIdentifier.LastIndexOf(":")).Equals("urn:schemas-galdevia-org:service:TreadmillUserControl"))
                throw new XDOPAPIException(1062);
            int servicever;
            // The text after the last colon must parse as an integer. A suffix such as "1a" is
            // rejected with the same error code.
            if (!int.TryParse(service.ServiceTypeIdentifier.Substring(service.ServiceTypeIdentifier.LastIndexOf(":") + 1), out servicever))
                throw new XDOPAPIException(1062);
            // Version 0 or negative is rejected. Any version of 1 or higher is accepted, since the
            // wrapper only needs the actions of version 1 to exist.
            if (1 > servicever)
                throw new XDOPAPIException(1062);
            MyService = service;
            // Loading notifications from the service are forwarded to ServiceLoading subscribers
            // through MyLoadServiceCallback. The service is stored first, so the forwarder never
            // sees a null service.
            MyService.ServiceLoading += new XDOPLib.ILoadServiceCallback(MyLoadServiceCallback);
        }


        ///<summary>internal method that accepts the callbacks from the service object.</summary>
        private void XDOPServiceCallback(string reason, XDOPLib.IService service, string varName, object value)
        {
            // Callbacks raised for any service other than the wrapped one are ignored. This keeps
            // the cache and the events tied to this instance's service only.
            if (!service.Equals(MyService))
                return;

            // The old entry is dropped before the new one is added, so the cache holds exactly one
            // latest value per variable name. Add alone would throw on a duplicate key. The update
            // holds the lock under which the event add accessors read the cache for their replay.
            lock (LockSubscribedToServiceEvents)
            {
                if (MyVariableValues.ContainsKey(varName))
                    MyVariableValues.Remove(varName);
                MyVariableValues.Add(varName, value);
            }

            #region this is an event storage! call all subscribers for this variable
            // The value is unboxed to byte. If the service delivers any other boxed type for these
            // names, the cast throws InvalidCastException inside the callback. Variables with
            // other names are cached but raise no event. Each storage is read once, so a handler
            // removed on another thread meanwhile cannot leave a null to invoke.
            if (varName.Equals("ControlStatus"))
                EventStorageControlStatus?.Invoke((byte)value);
            if (varName.Equals("HrcStatus"))
                EventStorageHrcStatus?.Invoke((byte)value);
            if (varName.Equals("Mode"))
                EventStorageMode?.Invoke((byte)value);
            if (varName.Equals("NextStepCountdown"))
                EventStorageNextStepCountdown?.Invoke((byte)value);
            if (varName.Equals("Step"))
                EventStorageStep?.Invoke((byte)value);
            #endregion

        }

        /// <summary>
        /// <para>Starts a cooldown run with the treadmill. A cooldown run means a mode where the speed and grade of
        /// some given values are approached and the speed is decreased linearly until the running belt stopps.</para></summary>
        /// <param name="speed">
        /// The final speed in km/h that should be reached while cooling down. Only positive values are allowed.
        /// </param>
        /// <param name="grade">
        /// The final grade that should be reached while cooling down. Only positive values are allowed. If negative values are passed the behavior is UNDEFINED.
        /// </param>
        /// <param name="duration">
        ///  The duration of the cooling down in seconds.
        /// </param>
        public void Cooldown(float speed, float grade, ushort duration)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // Keys must equal the action's argument names exactly, because the service maps
            // arguments by name. The boxed float and ushort types are passed through as they are.
            dictIn.Add("speed", speed);
            dictIn.Add("grade", grade);
            dictIn.Add("duration", duration);
            // The return value of the action is not used. Failures surface only as exceptions from
            // InvokeAction.
            MyService.InvokeAction("Cooldown", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a countdown where only hour, minute and second are important and the signal value false is sent
        /// to ShowNextStep. This method should be used to display the time until the user must hold on for the next step.
        /// </summary>
        /// <param name="hrs">
        /// The time that is counted down in hour
        /// </param>
        /// <param name="min">
        /// The time that is counted down in minute
        /// </param>
        /// <param name="sec">
        /// The time that is counted down in second
        /// </param>
        /// <param name="stopFlag">
        /// Indicates if the countdown should be stopped
        /// </param>
        public void Countdown(byte hrs, byte min, byte sec, bool stopFlag)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // The argument names hrs, min, sec and stopFlag must match the action definition. The
            // values are passed as bytes and a bool.
            dictIn.Add("hrs", hrs);
            dictIn.Add("min", min);
            dictIn.Add("sec", sec);
            dictIn.Add("stopFlag", stopFlag);
            MyService.InvokeAction("Countdown", dictIn, ref dictOut);
        }

        /// <summary>
        /// Decrements the grade of the treadmill in order to slow down the treadmill belt.
        /// </summary>
        public void DecGrade()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // An action without arguments still needs an empty input dictionary.
            MyService.InvokeAction("DecGrade", dictIn, ref dictOut);
        }

        /// <summary>Decrements the speed of a treadmill.</summary>
        /// <param name="accelIndex">
        /// Defines if we should accelerate quit fast (1) or slow down (0)
        /// </param>
        public void DecSpeed(byte accelIndex)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // accelIndex is passed unchecked. Per the parameter description, 0 is slow and 1 is
            // fast.
            dictIn.Add("accelIndex", accelIndex);
            MyService.InvokeAction("DecSpeed", dictIn, ref dictOut);
        }

        /// <summary>
        /// Defines if a currently running test or profile should freeze or pause at the current speed and grade settings until unfreeze action is called.
        /// </summary>
        /// <param name="freezed">
        /// New Parameter in version 1.1 
        /// True if the test is freeezed, false if the test is pausing
        /// </param>
        public void FreezeStepperTestPause(ref bool freezed)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // The action takes no input. Its only result is read from the output dictionary.
            MyService.InvokeAction("FreezeStepperTestPause", dictIn, ref dictOut);
            // Each out argument is checked before it is unboxed, so a missing argument raises a
            // message naming the action and the argument instead of a KeyNotFoundException.
            if (!dictOut.ContainsKey("freezed"))
                throw new Exception("An out argument couldn't be mapped, action was: FreezeStepperTestPause, Argument: freezed");
            freezed = (bool)dictOut["freezed"];
        }

        /// <summary>Gets the current status of the heart rate control mode</summary>
        /// <param name="heartRate">
        /// The current heart rate
        /// </param>
        /// <param name="controlState">
        /// The last control hrc state. 255 if no request has yet been send to the service. 0 Startings, 1 PosControl, 2 NegControl, 3 ConstControl
        /// </param>
        /// <param name="minHeartRate">
        /// The minimal allowed heart rate
        /// </param>
        /// <param name="maxHeartRate">
        /// The maximal allowed heart rate
        /// </param>
        public void GetHRCStatus(ref byte heartRate, ref byte controlState, ref byte minHeartRate, ref byte maxHeartRate)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("GetHRCStatus", dictIn, ref dictOut);
            // Outputs are assigned one by one. If a later argument is missing, the earlier ref
            // parameters have already been overwritten when the exception is thrown.
            if (!dictOut.ContainsKey("heartRate"))
                throw new Exception("An out argument couldn't be mapped, action was: GetHRCStatus, Argument: heartRate");
            // Unboxing requires the service to return exactly a byte. Another numeric type throws
            // InvalidCastException.
            heartRate = (byte)dictOut["heartRate"];
            if (!dictOut.ContainsKey("controlState"))
                throw new Exception("An out argument couldn't be mapped, action was: GetHRCStatus, Argument: controlState");
            controlState = (byte)dictOut["controlState"];
            if (!dictOut.ContainsKey("minHeartRate"))
                throw new Exception("An out argument couldn't be mapped, action was: GetHRCStatus, Argument: minHeartRate");
            minHeartRate = (byte)dictOut["minHeartRate"];
            if (!dictOut.ContainsKey("maxHeartRate"))
                throw new Exception("An out argument couldn't be mapped, action was: GetHRCStatus, Argument: maxHeartRate");
            maxHeartRate = (byte)dictOut["maxHeartRate"];
        }

        /// <summary>
        /// Requests the current step status used during the step cycle test or profile, but also during cooldown run or manual mode.
        /// </summary>
        /// <param name="mode">
        /// The current mode id the treadmill currently is in 0 NoMode, 1 ManualMode, 2 CooldownMode, 4 ProfileMode, 8 StepperMode, 16 RampMode, 32 HrControl, 64 ConconiMode, 128 CooperMode
        /// </param>
        /// <param name="speed">
        /// The speed of the next step
        /// </param>
        /// <param name="grade">
        /// The grade of the next step
        /// </param>
        /// <param name="countdown">
        /// The time in seconds until the end of the step
        /// </param>
        public void GetNextStepStatus(ref byte mode, ref float speed, ref float grade, ref byte countdown)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("GetNextStepStatus", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("mode"))
                throw new Exception("An out argument couldn't be mapped, action was: GetNextStepStatus, Argument: mode");
            // Mode is read as a byte, whose single-bit values cover the modes up to 128.
            mode = (byte)dictOut["mode"];
            if (!dictOut.ContainsKey("speed"))
                throw new Exception("An out argument couldn't be mapped, action was: GetNextStepStatus, Argument: speed");
            // Speed and grade must come back as boxed floats. A double would not unbox to float.
            speed = (float)dictOut["speed"];
            if (!dictOut.ContainsKey("grade"))
                throw new Exception("An out argument couldn't be mapped, action was: GetNextStepStatus, Argument: grade");
            grade = (float)dictOut["grade"];
            if (!dictOut.ContainsKey("countdown"))
                throw new Exception("An out argument couldn't be mapped, action was: GetNextStepStatus, Argument: countdown");
            countdown = (byte)dictOut["countdown"];
        }

        /// <summary>Gets the person data of the treadmill user.</summary>
        /// <param name="sex">
        /// The sex of the current user. M == MALE, F == FEMALE, N == Neutral/not set. Example: char g := GetPersonData();
        /// </param>
        /// <param name="age">
        /// The age of the current user
        /// </param>
        /// <param name="weight">
        /// The weight of the current user
        /// </param>
        /// <param name="size">
        /// The size of the current user
        /// </param>
        public void GetPersonData(ref char sex, ref byte age, ref byte weight, ref byte size)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("GetPersonData", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("sex"))
                throw new Exception("An out argument couldn't be mapped, action was: GetPersonData, Argument: sex");
            // sex must come back as a boxed char, matching the char sent by SetPersonData.
            sex = (char)dictOut["sex"];
            if (!dictOut.ContainsKey("age"))
                throw new Exception("An out argument couldn't be mapped, action was: GetPersonData, Argument: age");
            age = (byte)dictOut["age"];
            if (!dictOut.ContainsKey("weight"))
                throw new Exception("An out argument couldn't be mapped, action was: GetPersonData, Argument: weight");
            weight = (byte)dictOut["weight"];
            if (!dictOut.ContainsKey("size"))
                throw new Exception("An out argument couldn't be mapped, action was: GetPersonData, Argument: size");
            size = (byte)dictOut["size"];
        }

        /// <summary>
        /// While a profile run is running this method requests the profile number, the current step, the speed and grade of this step
        /// as well as the intervalType and the start end endtime (in total time of the profile run).
        /// </summary>
        /// <param name="number">
        /// The profile number being currently run
        /// </param>
        /// <param name="step">
        /// The step within the profile run that is currently active (step-x-end is the current time)
        /// </param>
        /// <param name="speed">
        /// The speed for the current profile run step
        /// </param>
        /// <param name="grade">
        /// The grade for current profile run step
        /// </param>
        /// <param name="intervalType">
        /// The intervaltype of the current profile step (ABSOLUTE == 0, RELATIVE == 1)
        /// </param>
        /// <param name="intervalStart">
        /// The start time of the profile step within the profile run
        /// </param>
        /// <param name="intervalEnd">
        /// The end time of the profile step within the profile run
        /// </param>
        public void GetProfileStatus(ref byte number, ref byte step, ref float speed, ref float grade, ref byte intervalType, 
            ref ushort intervalStart, ref ushort intervalEnd)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("GetProfileStatus", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("number"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: number");
            number = (byte)dictOut["number"];
            if (!dictOut.ContainsKey("step"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: step");
            step = (byte)dictOut["step"];
            if (!dictOut.ContainsKey("speed"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: speed");
            speed = (float)dictOut["speed"];
            if (!dictOut.ContainsKey("grade"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: grade");
            grade = (float)dictOut["grade"];
            if (!dictOut.ContainsKey("intervalType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: intervalType");
            intervalType = (byte)dictOut["intervalType"];
            if (!dictOut.ContainsKey("intervalStart"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: intervalStart");
            // Interval times must come back as boxed ushort, up to 65535.
            intervalStart = (ushort)dictOut["intervalStart"];
            if (!dictOut.ContainsKey("intervalEnd"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfileStatus, Argument: intervalEnd");
            intervalEnd = (ushort)dictOut["intervalEnd"];
        }

        /// <summary>
        /// Iterates the internal list of available profiles. There are 8 profiles which count from 0 to 7 as 
        /// index. Returns the profiles bound test number and if it is allowed or not. To get the total count of 
        /// profiles GetProfListSize must be called. The resulting profile numbers are to be interpretated 
        /// in a client related way. 
        /// The testpage might translate the profile numbers with an offset of 257 in order to separate 
        /// profile numbers from test program numbers.
        /// You can call StartTestProfile on one of the profiles if it is allowed to run it.
        /// </summary>
        /// <param name="index">
        /// The profiles list index of the profile on which properties you like to interrogate. 0 == First profile, 7 == Last profile.
        /// </param>
        /// <param name="number">
        /// The number of this profile.
        /// </param>
        /// <param name="intervalType">
        /// The type of this profiles intervals. 0 == IntervalType_ABSOLUTE, 1 == IntervalType_RELATIVE.
        /// </param>
        /// <param name="allowed">
        /// If the profile is allowed to be run on this treadmill.
        /// </param>
        public void GetProfListEntry(byte index, ref byte number, ref byte intervalType, ref bool allowed)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // index is passed unchecked. The entries are numbered 0 to 7.
            dictIn.Add("index", index);
            MyService.InvokeAction("GetProfListEntry", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("number"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfListEntry, Argument: number");
            number = (byte)dictOut["number"];
            if (!dictOut.ContainsKey("intervalType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfListEntry, Argument: intervalType");
            intervalType = (byte)dictOut["intervalType"];
            if (!dictOut.ContainsKey("allowed"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfListEntry, Argument: allowed");
            allowed = (bool)dictOut["allowed"];
        }

        /// <summary>Gets the profile list size.</summary>
        /// <param name="size">
        /// The length of the list
        /// </param>
        public byte GetProfListSize(ref byte size)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            object retVal = MyService.InvokeAction("GetProfListSize", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("size"))
                throw new Exception("An out argument couldn't be mapped, action was: GetProfListSize, Argument: size");
            size = (byte)dictOut["size"];
            // The size is delivered both as the out argument and as the return value. The return
            // cast fails if the action returns null or a type other than a byte.
            return (byte)retVal;
        }

        /// <summary>Gets the test list entry.</summary>
        /// <param name="index">
        /// The index of the list
        /// </param>
        /// <param name="name">
        /// The name of the test
        /// </param>
        /// <param name="number">
        /// The number
        /// </param>
        /// <param name="testType">
        /// The test type
        /// </param>
        /// <param name="allowed">
        /// True to allowed
        /// </param>
        public void GetTestListEntry(byte index, ref string name, ref byte number, ref byte testType, ref bool allowed)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            dictIn.Add("index", index);
            MyService.InvokeAction("GetTestListEntry", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("name"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestListEntry, Argument: name");
            // A name that comes back as null is assigned as null without error.
            name = (string)dictOut["name"];
            if (!dictOut.ContainsKey("number"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestListEntry, Argument: number");
            number = (byte)dictOut["number"];
            if (!dictOut.ContainsKey("testType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestListEntry, Argument: testType");
            testType = (byte)dictOut["testType"];
            if (!dictOut.ContainsKey("allowed"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestListEntry, Argument: allowed");
            allowed = (bool)dictOut["allowed"];
        }

        /// <summary>Gets the test list size.</summary>
        /// <param name="size">
        /// The size of the list
        /// </param>
        public byte GetTestListSize(ref byte size)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            object retVal = MyService.InvokeAction("GetTestListSize", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("size"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestListSize, Argument: size");
            size = (byte)dictOut["size"];
            // The return value is also unboxed to byte, the same way as GetProfListSize.
            return (byte)retVal;
        }

        /// <summary>
        /// Requests the status through the running parameter of currently running test or profile run name, number and type.
        /// </summary>
        /// <param name="name">
        /// The name of the currently running profile or test
        /// </param>
        /// <param name="number">
        /// The identifier of the currently running profile or test
        /// </param>
        /// <param name="testType">
        /// The type of the currently running profile or test (Manual = 0, Profile = 1, Cooldown = 2, Ramp = 3, Conconi = 4, Cooper = 5, Gardner = 6, UKK = 7)
        /// </param>
        /// <param name="step">
        /// The current step within the profile or test running.
        /// </param>
        public void GetTestStatus(ref string name, ref byte number, ref byte testType, ref byte step)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("GetTestStatus", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("name"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestStatus, Argument: name");
            name = (string)dictOut["name"];
            if (!dictOut.ContainsKey("number"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestStatus, Argument: number");
            number = (byte)dictOut["number"];
            if (!dictOut.ContainsKey("testType"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestStatus, Argument: testType");
            testType = (byte)dictOut["testType"];
            if (!dictOut.ContainsKey("step"))
                throw new Exception("An out argument couldn't be mapped, action was: GetTestStatus, Argument: step");
            step = (byte)dictOut["step"];
        }

        /// <summary>Gets the ukk test result.</summary>
        /// <param name="heartRate500">
        /// The heart rate 500
        /// </param>
        /// <param name="heartRate1000">
        /// The heart rate 1000
        /// </param>
        /// <param name="heartRate1500">
        /// The heart rate 1500
        /// </param>
        /// <param name="heartRate2000">
        /// The heart rate 2000
        /// </param>
        /// <param name="heartRateAverage">
        /// The heart rate average
        /// </param>
        /// <param name="time2000">
        /// The time 2000
        /// </param>
        /// <param name="index">
        /// Zero-based index of the
        /// </param>
        public void GetUKKTestResult(ref byte heartRate500, ref byte heartRate1000, ref byte heartRate1500, ref byte heartRate2000, ref byte heartRateAverage, ref ushort time2000, ref byte index)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // The action takes no input. The index is an output here, not a selector.
            MyService.InvokeAction("GetUKKTestResult", dictIn, ref dictOut);
            if (!dictOut.ContainsKey("heartRate500"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: heartRate500");
            heartRate500 = (byte)dictOut["heartRate500"];
            if (!dictOut.ContainsKey("heartRate1000"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: heartRate1000");
            heartRate1000 = (byte)dictOut["heartRate1000"];
            if (!dictOut.ContainsKey("heartRate1500"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: heartRate1500");
            heartRate1500 = (byte)dictOut["heartRate1500"];
            if (!dictOut.ContainsKey("heartRate2000"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: heartRate2000");
            heartRate2000 = (byte)dictOut["heartRate2000"];
            if (!dictOut.ContainsKey("heartRateAverage"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: heartRateAverage");
            heartRateAverage = (byte)dictOut["heartRateAverage"];
            if (!dictOut.ContainsKey("time2000"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: time2000");
            time2000 = (ushort)dictOut["time2000"];
            if (!dictOut.ContainsKey("index"))
                throw new Exception("An out argument couldn't be mapped, action was: GetUKKTestResult, Argument: index");
            index = (byte)dictOut["index"];
        }

        /// <summary>Holds the grade.</summary>
        public void HoldGrade()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("HoldGrade", dictIn, ref dictOut);
        }

        /// <summary>Holds the speed.</summary>
        public void HoldSpeed()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("HoldSpeed", dictIn, ref dictOut);
        }

        /// <summary>Increments the grade.</summary>
        public void IncGrade()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("IncGrade", dictIn, ref dictOut);
        }

        /// <summary>
        /// Increments the speed of a treadmill.
        /// </summary>
        /// <param name="accelIndex">
        /// Defines if we should accelerate quit fast (1) or slow down (0).
        /// </param>
        public void IncSpeed(byte accelIndex)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            dictIn.Add("accelIndex", accelIndex);
            MyService.InvokeAction("IncSpeed", dictIn, ref dictOut);
        }

        /// <summary>
        /// <para>Pauses the currently running test or profile. </para><para>Pause works for ramp test and profile test. For treadmill 
        /// training profiles, a pause mode is offered with different possibilities to make pausing possible. For some treadmills the belt 
        /// will also be frozen for any cases.</para></summary>
        public void Pause()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("Pause", dictIn, ref dictOut);
        }

        /// <summary>
        /// Step back in a running profile
        /// </summary>
        public void ProfileStepBack()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("ProfileStepBack", dictIn, ref dictOut);
        }

        /// <summary>
        /// Step forward in a running profile
        /// </summary>
        public void ProfileStepForward()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("ProfileStepForward", dictIn, ref dictOut);
        }

        /// <summary>Emergency stop for the treadmill</summary>
        public void QuickStop()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("QuickStop", dictIn, ref dictOut);
        }

        /// <summary>Sets the person data.</summary>
        /// <param name="sex">
        /// The sex either M if it is male or F if it is female.
        /// </param>
        /// <param name="age">
        /// The age of the person being who is going to use the treadmill service.
        /// </param>
        /// <param name="weight">
        /// The weight of the person being who is going to use the treadmill service.
        /// </param>
        /// <param name="size">
        /// Size in meters of the person being who is going to use the treadmill service.
        /// </param>
        public void SetPersonData(char sex, byte age, byte weight, byte size)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // sex is sent as a char. Per the parameter description, M means male and F means
            // female.
            dictIn.Add("sex", sex);
            dictIn.Add("age", age);
            dictIn.Add("weight", weight);
            dictIn.Add("size", size);
            MyService.InvokeAction("SetPersonData", dictIn, ref dictOut);
        }

        /// <summary>
        /// A profile run step that currently is active can be aligned to a different time by calling setProfileStepInterval. 
        /// The length of the profile run would be altered by calling this method.
        /// </summary>
        /// <param name="intervalEnd">
        /// The new intervalEnd time in the company of the profiles time base (absolute/relative).
        /// </param>
        public void SetProfileStepInterval(ushort intervalEnd)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // A single value re-aligns the end of the currently active step, which also changes
            // the total length of the profile run.
            dictIn.Add("intervalEnd", intervalEnd);
            MyService.InvokeAction("SetProfileStepInterval", dictIn, ref dictOut);
        }

        /// <summary>Show the next program step to the user.</summary>
        /// <param name="mode">
        /// The operating mode Mode_None := (0), Mode_Manual := (1), Mode_Cooldown := (2), Mode_Profile := (4), Mode_Stepper := (8), Mode_Ramp := (16), 
        /// Mode_Heartrate := (32)
        /// </param>
        /// <param name="speed">
        /// The speed with which the next program step should start
        /// </param>
        /// <param name="grade">
        /// The grade with which the next program step should start
        /// </param>
        /// <param name="time">
        /// The time in seconds in which the next step should start
        /// </param>
        public void ShowNextStep(byte mode, float speed, float grade, byte time)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // Mode, speed, grade and time are forwarded unchecked to the display action.
            dictIn.Add("mode", mode);
            dictIn.Add("speed", speed);
            dictIn.Add("grade", grade);
            dictIn.Add("time", time);
            MyService.InvokeAction("ShowNextStep", dictIn, ref dictOut);
        }

        /// <summary>Starts the heart rate control.</summary>
        /// <param name="maxSpeed">
        /// The maximum speed
        /// </param>
        /// <param name="maxHeartrate">
        /// The maximum heartrate
        /// </param>
        /// <param name="minHeartrate">
        /// The minimum heartrate
        /// </param>
        public void StartHeartRateControl(float maxSpeed, byte maxHeartrate, byte minHeartrate)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // Heart rate limits are bytes, so each is limited to 0 to 255.
            dictIn.Add("maxSpeed", maxSpeed);
            dictIn.Add("maxHeartrate", maxHeartrate);
            dictIn.Add("minHeartrate", minHeartrate);
            MyService.InvokeAction("StartHeartRateControl", dictIn, ref dictOut);
        }

        /// <summary>Starts the manual mode mode.</summary>
        public void StartManual()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("StartManual", dictIn, ref dictOut);
        }

        /// <summary>
        /// New action in version 1.1. Calling this method a interval stepper test will be forwarded to the next 
        /// interval in the future on call. The first interval can not be started via this method, but the second and any other following interval actions.
        /// </summary>
        public void StartNextStepperTestInterval()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("StartNextStepperTestInterval", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a profile run running it with the passed on values for the predefined profile passed on in number parameter.
        /// </summary>
        /// <param name="number">
        /// The number of the profile that is to be run. This number is to get from GetProfListEntry actions number output argument.
        /// </param>
        /// <param name="scaleSpeed">
        /// Defines the percentage to which all speed values of the profile are to scale. E.g. if the percent value 120 is passed 
        /// all the speed values of the profile would be multiplied with a factor of 1.20, if 50 is passed as percent value 
        /// all the speed values of the profile would be multiplied with a factor of 0.50, if this parameter is passed with 0 
        /// / UI4, the original speed values of the program are used.
        /// </param>
        /// <param name="scaleGrade">
        /// Defines the percentage to which all grade values of the profile are to scale. Works like the scaleSpeed parameter does.
        /// </param>
        /// <param name="scaleInterval">
        /// Defines the percentage to which all interval values of the profile are to scale. Works like the scaleSpeed parameter does.
        /// </param>
        public void StartProfile(byte number, byte scaleSpeed, byte scaleGrade, byte scaleInterval)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // Per the parameter description, a scale value of 0 keeps the original profile values.
            // For example, 120 multiplies them by 1.20.
            dictIn.Add("number", number);
            dictIn.Add("scaleSpeed", scaleSpeed);
            dictIn.Add("scaleGrade", scaleGrade);
            dictIn.Add("scaleInterval", scaleInterval);
            MyService.InvokeAction("StartProfile", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a Conconi test program with the treadmill. In a Conconi test program the user
        /// increases the speed he is running with. Table stepping with the treadmill so to say. 
        /// The user should go on as long his heart beats rate can go, until he reaches his maximum 
        /// value. The speed increases linearly with the starting value passed as 
        /// startSpeed, the interval during which the speed is held passed as interval and the 
        /// speed increment.
        /// </summary>
        /// <param name="startSpeed">
        /// The speed at the beginning of the test. Only positive values in km/h are allowed.
        /// </param>
        /// <param name="interval">
        /// The interval at which the speed is raised by the value passed as speedIncrement.
        /// </param>
        /// <param name="speedIncrement">
        /// The percentage value that the speed is raised by at the end of each of the passed intervals. The following
        /// formula is used to calculate the new speed V(n+1) = V(n) + V(n)*percentage-value/100.
        /// </param>
        public void StartTestConconi(float startSpeed, ushort interval, float speedIncrement)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // Per the parameter description, speedIncrement is a percentage. For example, 10 km/h
            // with 5 gives 10.5 km/h for the next step.
            dictIn.Add("startSpeed", startSpeed);
            dictIn.Add("interval", interval);
            dictIn.Add("speedIncrement", speedIncrement);
            MyService.InvokeAction("StartTestConconi", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a Cooper test program with the treadmill
        /// </summary>
        public void StartTestCooper()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("StartTestCooper", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a Gardner test program with the treadmill
        /// </summary>
        public void StartTestGardner()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("StartTestGardner", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a test profile with a specified profile number.
        /// </summary>
        /// <param name="number">
        /// The profile number that is to be started.
        /// </param>
        public void StartTestProfile(byte number)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // The number should come from GetProfListEntry.
            dictIn.Add("number", number);
            MyService.InvokeAction("StartTestProfile", dictIn, ref dictOut);
        }

        /// <summary>
        /// <para>Starts a Ramp test with the given parameters.</para></summary>
        /// <param name="endSpeed">
        /// A positive value describing the final speed in km/h that is to reach while running the ramp test.
        /// </param>
        /// <param name="interval">
        /// A positive value describing the time in seconds the increment of the speed is to raise by 0.5 km/h after the endTime elapsed.
        /// </param>
        public void StartTestRamp(float endSpeed, byte interval)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // interval is a byte, so it is limited to 255 seconds.
            dictIn.Add("endSpeed", endSpeed);
            dictIn.Add("interval", interval);
            MyService.InvokeAction("StartTestRamp", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a stepper test program on the treadmill. In the stepper test program the speed increments
        /// after the end of intervals. The start speed is passed as start speed parameter, the interval value
        /// with which the regular end of intervals is autoated by the treadmill via parameter interval Time
        /// the speed increment at each step at parameter speedIncrement and the value of how fast the belt
        /// accelerates with parameter accelIndex.
        /// </summary>
        /// <param name="startSpeed">
        /// A positive value describing the initial speed in km/h to start the stepper test with.
        /// </param>
        /// <param name="intervalTime">
        /// A positive value that indicates after how  many time the speed is to be incremented by the number passed on speedIncrement.
        /// </param>
        /// <param name="speedIncrement">
        /// A positive value indicating the speed increment which is to be added to the actual speed at the end of the interval to have the 
        /// next step. The speed maximum is controlled by the treadmill. If the treadmill gets at its best regarding speed the speed does not 
        /// increment anymore and the intervals are stopped.
        /// </param>
        /// <param name="accelIndex">
        /// A value between 0 and 2 to control the linear acceleration on an existing speed change. Very fast (2), fast (1) and slow (0).
        /// </param>
        /// <param name="pauseTime">
        /// A positive value which indicates the time in seconds which a user is allowed to pause his interval with the intervalFreeze 
        /// action. If a freeze action is called and the pauseTime is set to 0, the interval is ignored and not stopped, if pauseTime 
        /// is set to 0 the testing starts immediatly with the next interval speeds.
        /// </param>
        public void StartTestStepper(float startSpeed, ushort intervalTime, float speedIncrement, byte accelIndex, ushort pauseTime)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // accelIndex is documented as 0 to 2, but this wrapper does not enforce that range.
            dictIn.Add("startSpeed", startSpeed);
            dictIn.Add("intervalTime", intervalTime);
            dictIn.Add("speedIncrement", speedIncrement);
            dictIn.Add("accelIndex", accelIndex);
            dictIn.Add("pauseTime", pauseTime);
            MyService.InvokeAction("StartTestStepper", dictIn, ref dictOut);
        }

        /// <summary>
        /// Starts a Ukk test program with the passen personal parameters. 
        /// </summary>
        /// <param name="sex">
        /// The sex of the person going to run the test.
        /// </param>
        /// <param name="age">
        /// The age of the person going to run the test.
        /// </param>
        /// <param name="weight">
        /// The weight of the person going to run the test.
        /// </param>
        /// <param name="size">
        /// The size of the person going to run the test.
        /// </param>
        public void StartTestUKK(char sex, byte age, byte weight, byte size)
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            // The same personal data shape as SetPersonData is sent directly with the test start.
            dictIn.Add("sex", sex);
            dictIn.Add("age", age);
            dictIn.Add("weight", weight);
            dictIn.Add("size", size);
            MyService.InvokeAction("StartTestUKK", dictIn, ref dictOut);
        }

        /// <summary>Stops the currently running test or profile.</summary>
        public void Stop()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("Stop", dictIn, ref dictOut);
        }

        /// <summary>New action in version 1.1: manually controls a test of type cooper to go one step back in a profile.</summary>
        public void TestCooperStepBack()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("TestCooperStepBack", dictIn, ref dictOut);
        }

        /// <summary>New action in version 1.1: manually controls a test of type cooper to do the next step forward in a profile.</summary>
        public void TestCooperStepForward()
        {
            Dictionary<string, object> dictIn = new Dictionary<string, object>();
            Dictionary<string, object> dictOut = new Dictionary<string, object>();

            MyService.InvokeAction("TestCooperStepForward", dictIn, ref dictOut);
        }

        public byte ControlStatus
        {
            get
            {
                // Every read queries the service. The cached MyVariableValues are not used here,
                // and the cast requires a boxed byte.
                return (byte)MyService.QueryVariable("ControlStatus");
            }
        }

        /// <summary>Registers or unregisters for event notifiaction for variable ControlStatus.</summary>
        public event OnChangeTreadmillUserControlControlStatus ControlStatusChanged
        {
            add
            {
                // The per-variable lock is always taken before LockSubscribedToServiceEvents, in
                // both add and remove. Keeping this order across all five events prevents two
                // accessors from waiting on each other.
                lock (lockControlStatus)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The first subscriber to any of the five variable events registers the
                        // single service callback shared by all of them. Later subscribers get the
                        // cached last value replayed at once, so they start with the current state
                        // instead of waiting for the next change. The first subscriber never gets
                        // a replay, because the callback has only just been registered. The replay
                        // runs while both locks are held, so a handler that subscribes or
                        // unsubscribes on another thread must not be awaited from inside it.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                            if (MyVariableValues.ContainsKey("ControlStatus"))
                                value((byte)MyVariableValues["ControlStatus"]);
                        SubscribedToServiceEvents = true;
                        // Stored under the same lock as the removes' emptiness check, so a remove of
                        // another event cannot detach the callback before this handler is stored.
                        EventStorageControlStatus += value;
                    }
                }
            }
            remove
            {
                lock (lockControlStatus)
                {
                    // The handler is removed before the emptiness check, so removing the last
                    // handler is what allows the callback to be detached.
                    EventStorageControlStatus -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The shared service callback is only detached when all five event
                        // storages are empty. Clearing the flag makes the next add register the
                        // callback again. As long as any other variable still has a subscriber,
                        // the callback stays registered and keeps filling the value cache.
                        if (SubscribedToServiceEvents)
                            if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                    if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                        if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                                if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                                {
                                                    // The removal builds a new delegate over the same
                                                    // target and method. .NET delegate equality compares
                                                    // target and method, so this matches the delegate
                                                    // that was added.
                                                    MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                                    SubscribedToServiceEvents = false;
                                                }
                    }
                }
            }
        }
        public byte HrcStatus
        {
            get
            {
                // Every read queries the service, and the result is unboxed to byte.
                return (byte)MyService.QueryVariable("HrcStatus");
            }
        }

        /// <summary>Registers or unregisters for event notifiaction for variable HrcStatus.</summary>
        public event OnChangeTreadmillUserControlHrcStatus HrcStatusChanged
        {
            add
            {
                lock (lockHrcStatus)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // Same pattern as ControlStatusChanged. The callback is registered once
                        // for all variables, and late subscribers get the cached HrcStatus
                        // replayed immediately.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                            if (MyVariableValues.ContainsKey("HrcStatus"))
                                value((byte)MyVariableValues["HrcStatus"]);
                        SubscribedToServiceEvents = true;
                        EventStorageHrcStatus += value;
                    }
                }
            }
            remove
            {
                lock (lockHrcStatus)
                {
                    EventStorageHrcStatus -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The callback is detached only when none of the five variable events has
                        // any subscriber left.
                        if (SubscribedToServiceEvents)
                            if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                    if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                        if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                                if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                                {
                                                    MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                                    SubscribedToServiceEvents = false;
                                                }
                    }
                }
            }
        }
        public byte Mode
        {
            get
            {
                // Every read queries the service, and the result is unboxed to byte.
                return (byte)MyService.QueryVariable("Mode");
            }
        }

        /// <summary>Registers or unregisters for event notifiaction for variable Mode.</summary>
        public event OnChangeTreadmillUserControlMode ModeChanged
        {
            add
            {
                lock (lockMode)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // Same pattern as ControlStatusChanged. The callback is registered once,
                        // and late subscribers get the cached Mode replayed immediately.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                            if (MyVariableValues.ContainsKey("Mode"))
                                value((byte)MyVariableValues["Mode"]);
                        SubscribedToServiceEvents = true;
                        EventStorageMode += value;
                    }
                }
            }
            remove
            {
                lock (lockMode)
                {
                    EventStorageMode -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The callback is detached only when none of the five variable events has
                        // any subscriber left.
                        if (SubscribedToServiceEvents)
                            if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                    if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                        if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                                if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                                {
                                                    MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                                    SubscribedToServiceEvents = false;
                                                }
                    }
                }
            }
        }
        public byte NextStepCountdown
        {
            get
            {
                // Every read queries the service, and the result is unboxed to byte.
                return (byte)MyService.QueryVariable("NextStepCountdown");
            }
        }

        /// <summary>Registers or unregisters for event notifiaction for variable NextStepCountdown.</summary>
        public event OnChangeTreadmillUserControlNextStepCountdown NextStepCountdownChanged
        {
            add
            {
                lock (lockNextStepCountdown)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // Same pattern as ControlStatusChanged. The callback is registered once,
                        // and late subscribers get the cached NextStepCountdown replayed
                        // immediately.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                            if (MyVariableValues.ContainsKey("NextStepCountdown"))
                                value((byte)MyVariableValues["NextStepCountdown"]);
                        SubscribedToServiceEvents = true;
                        EventStorageNextStepCountdown += value;
                    }
                }
            }
            remove
            {
                lock (lockNextStepCountdown)
                {
                    EventStorageNextStepCountdown -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The callback is detached only when none of the five variable events has
                        // any subscriber left.
                        if (SubscribedToServiceEvents)
                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                    if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                        if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                                if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                                {
                                                    MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                                    SubscribedToServiceEvents = false;
                                                }
                    }
                }
            }
        }
        public byte Step
        {
            get
            {
                // Every read queries the service, and the result is unboxed to byte.
                return (byte)MyService.QueryVariable("Step");
            }
        }

        /// <summary>Registers or unregisters for event notifiaction for variable Step.</summary>
        public event OnChangeTreadmillUserControlStep StepChanged
        {
            add
            {
                lock (lockStep)
                {
                    lock (LockSubscribedToServiceEvents)
                    {
                        // Same pattern as ControlStatusChanged. The callback is registered once,
                        // and late subscribers get the cached Step replayed immediately.
                        if (!SubscribedToServiceEvents)
                            MyService.AddCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                        else
                            if (MyVariableValues.ContainsKey("Step"))
                                value((byte)MyVariableValues["Step"]);
                        SubscribedToServiceEvents = true;
                        EventStorageStep += value;
                    }
                }
            }
            remove
            {
                lock (lockStep)
                {
                    EventStorageStep -= value;
                    lock (LockSubscribedToServiceEvents)
                    {
                        // The callback is detached only when none of the five variable events has
                        // any subscriber left.
                        if (SubscribedToServiceEvents)
                            if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                if (EventStorageControlStatus == null || EventStorageControlStatus.GetInvocationList().Length == 0)
                                    if (EventStorageHrcStatus == null || EventStorageHrcStatus.GetInvocationList().Length == 0)
                                        if (EventStorageMode == null || EventStorageMode.GetInvocationList().Length == 0)
                                            if (EventStorageNextStepCountdown == null || EventStorageNextStepCountdown.GetInvocationList().Length == 0)
                                                if (EventStorageStep == null || EventStorageStep.GetInvocationList().Length == 0)
                                                {
                                                    MyService.RemoveCallback(new XDOPLib.IServiceCallback(XDOPServiceCallback));
                                                    SubscribedToServiceEvents = false;
                                                }
                    }
                }
            }
        }
    }
}
