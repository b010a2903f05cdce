/*
 * Exercises TreadmillUserControl against the in-memory TreadmillStandIn. Each test builds a fresh
 * control, drives it, and then checks one of three things: the actions standIn recorded, the
 * values the control read back, or the events it raised. Args and Sent build expected actions from
 * flat name/value lists, and AssertSent compares them with standIn.Actions in order.
 * TreadmillStandIn answers most actions with a copy of its single Values dictionary, so tests that
 * read status set it up by writing readings into Values directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeGenerator;
using XDOP;
using XDOP.schemas_galdevia_org.service;
using XDOPLib;
using Xunit;

public class TreadmillUserControlTests
{
    /// <summary>
    /// The service type without its version; tests append one, such as "2" for standIn and "1" for
    /// the type the control is generated from.
    /// </summary>
    private const string Type = "urn:schemas-galdevia-org:service:TreadmillUserControl:";
    /// <summary>
    /// standIn reports version 2 while CodeGeneratorServiceType ends in 1, and Connect shows the
    /// constructor accepts this.
    /// </summary>
    private readonly TreadmillStandIn standIn = new TreadmillStandIn(Type + "2", "treadmill-7");
    private readonly TreadmillUserControl control;

    /// <summary>
    /// xUnit creates a new class instance for each test, so every test starts with an empty Actions
    /// list and the five default state variables.
    /// </summary>
    public TreadmillUserControlTests()
    {
        control = new TreadmillUserControl(standIn);
    }

    /// <summary>Arguments given as name, value, name, value ...</summary>
    private static Dictionary<string, object> Args(params object[] nameValues)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        for (int i = 0; i < nameValues.Length; i += 2)
            dict.Add((string)nameValues[i], nameValues[i + 1]);
        return dict;
    }

    private static KeyValuePair<string, Dictionary<string, object>> Sent(string action, params object[] args)
    {
        return new KeyValuePair<string, Dictionary<string, object>>(action, Args(args));
    }

    /// <summary>
    /// The first assertion checks the action names and their count in order. The loop then compares
    /// each action's argument names as sequences, so their order matters too. It then compares each
    /// value as an object, so (byte)3 does not equal int 3, and the argument types must match
    /// exactly.
    /// </summary>
    private void AssertSent(params KeyValuePair<string, Dictionary<string, object>>[] expected)
    {
        Assert.Equal(expected.Select(e => e.Key), standIn.Actions.Select(a => a.Key));
        for (int i = 0; i < expected.Length; i++)
        {
            Assert.Equal(expected[i].Value.Keys, standIn.Actions[i].Value.Keys);
            foreach (KeyValuePair<string, object> arg in expected[i].Value)
                Assert.Equal(arg.Value, standIn.Actions[i].Value[arg.Key]);
        }
    }

    /// <summary>
    /// Call this before driving the control so that every Mode change lands in the list; per
    /// EventRules, a handler added after a change is first handed the last value.
    /// </summary>
    private List<byte> FollowMode()
    {
        List<byte> modes = new List<byte>();
        control.ModeChanged += modes.Add;
        return modes;
    }

    [Fact]
    public void Connect()
    {
        // Type and id pass through from standIn, while MajorVersion and MinorVersion stay 1 and 1
        // even though standIn reports version 2.
        Assert.Equal(Type + "2", control.ServiceType);
        Assert.Equal("treadmill-7", control.ServiceId);
        Assert.Equal(Type + "1", TreadmillUserControl.CodeGeneratorServiceType);
        Assert.Equal(1, control.MajorVersion);
        Assert.Equal(1, control.MinorVersion);
    }

    [Theory]
    [InlineData("urn:schemas-galdevia-org:service:Bike:1")]
    [InlineData(Type + "0")]
    [InlineData(Type + "1a")]
    public void ConstructorRejectsOtherTypesAndVersions(string serviceType)
    {
        // A different service name, a lower version and a version with a non-digit suffix all fail
        // with error code 1062.
        XDOPAPIException e = Assert.Throws<XDOPAPIException>(() => new TreadmillUserControl(new TreadmillStandIn(serviceType, "x")));
        Assert.Equal(1062, e.ErrorCode);
    }

    [Fact]
    public void MatchServiceTypeIgnoresVersion()
    {
        // Version 9 is above both 1 and 2 and still matches, so only the part before the version
        // decides.
        Assert.True(control.IsServiceOfType(Type + "9"));
    }

    [Theory]
    [InlineData("urn:schemas-galdevia-org:service:Bike:2")]
    [InlineData("TreadmillUserControl")]
    [InlineData("")]
    public void MatchServiceTypeRejects(string serviceType)
    {
        Assert.False(control.IsServiceOfType(serviceType));
    }

    [Fact]
    public void LoadService()
    {
        // Going through IServiceObject checks that the control serves that interface, and that its
        // ServiceLoading passes on the id with true before false.
        IServiceObject serviceObject = control;
        List<string> notes = new List<string>();
        serviceObject.ServiceLoading += (id, start) => notes.Add(id + ":" + start);

        serviceObject.LoadService();

        Assert.True(serviceObject.ServiceLoaded);
        Assert.Equal(new[] { "treadmill-7:True", "treadmill-7:False" }, notes);
    }

    [Fact]
    public void ReadStateVariables()
    {
        // Writing Values directly raises no callbacks, so this checks only that the five
        // properties read what standIn holds.
        standIn.Values["ControlStatus"] = (byte)1;
        standIn.Values["HrcStatus"] = (byte)2;
        standIn.Values["Mode"] = (byte)8;
        standIn.Values["NextStepCountdown"] = (byte)30;
        standIn.Values["Step"] = (byte)4;

        Assert.Equal(new byte[] { 1, 2, 8, 30, 4 },
            new[] { control.ControlStatus, control.HrcStatus, control.Mode, control.NextStepCountdown, control.Step });
    }

    [Fact]
    public void FollowStateVariables()
    {
        List<string> seen = new List<string>();
        control.ControlStatusChanged += v => seen.Add("ControlStatus " + v);
        control.HrcStatusChanged += v => seen.Add("HrcStatus " + v);
        control.ModeChanged += v => seen.Add("Mode " + v);
        control.NextStepCountdownChanged += v => seen.Add("NextStepCountdown " + v);
        control.StepChanged += v => seen.Add("Step " + v);

        // Subscribing before any change delivers nothing, so seen holds just these two changes, in
        // the order they were set; the other three handlers stay silent.
        standIn.SetVariable("NextStepCountdown", (byte)9);
        standIn.SetVariable("HrcStatus", (byte)3);

        Assert.Equal(new[] { "NextStepCountdown 9", "HrcStatus 3" }, seen);
    }

    [Fact]
    public void EventRules()
    {
        OnChangeTreadmillUserControlMode onMode = v => { };
        OnChangeTreadmillUserControlStep onStep = v => { };
        control.ModeChanged += onMode;
        control.StepChanged += onStep;
        // Two handlers on two different events register one callback, so the control shares a
        // single callback among all five events.
        Assert.Single(standIn.Callbacks);

        // A later handler is handed the last value at once.
        standIn.SetVariable("Mode", (byte)16);
        List<byte> late = new List<byte>();
        control.ModeChanged += late.Add;
        Assert.Equal(new byte[] { 16 }, late);

        // A callback for another service is ignored.
        standIn.Callbacks[0]("VariableChanged", new TreadmillStandIn(Type + "1", "other"), "Mode", (byte)64);
        Assert.Equal(new byte[] { 16 }, late);

        // The callback stays while any handler of the five is left.
        control.ModeChanged -= onMode;
        control.ModeChanged -= late.Add;
        Assert.Single(standIn.Callbacks);
        control.StepChanged -= onStep;
        Assert.Empty(standIn.Callbacks);
    }

    [Fact]
    public void StartTrainingRun()
    {
        // In TreadmillStandIn, StartManual sets Mode 1, StartProfile 4, StartHeartRateControl 32
        // and Cooldown 2, while Countdown changes no mode, hence four modes for five actions.
        List<byte> modes = FollowMode();

        control.StartManual();
        control.StartProfile(3, 120, 100, 50);
        control.StartHeartRateControl(12.5f, 160, 120);
        control.Cooldown(4.5f, 1.5f, 300);
        control.Countdown(0, 5, 30, false);

        AssertSent(
            Sent("StartManual"),
            Sent("StartProfile", "number", (byte)3, "scaleSpeed", (byte)120, "scaleGrade", (byte)100, "scaleInterval", (byte)50),
            Sent("StartHeartRateControl", "maxSpeed", 12.5f, "maxHeartrate", (byte)160, "minHeartrate", (byte)120),
            Sent("Cooldown", "speed", 4.5f, "grade", 1.5f, "duration", (ushort)300),
            Sent("Countdown", "hrs", (byte)0, "min", (byte)5, "sec", (byte)30, "stopFlag", false));
        Assert.Equal(new byte[] { 1, 4, 32, 2 }, modes);
    }

    [Fact]
    public void StartTest()
    {
        // StartTestUKK and StartTestGardner change no mode in TreadmillStandIn, so seven actions
        // yield five modes: stepper 8, Conconi 64, ramp 16, profile 4, Cooper 128.
        List<byte> modes = FollowMode();

        control.StartTestStepper(6.5f, 120, 0.5f, 1, 30);
        control.StartTestConconi(8f, 200, 5f);
        control.StartTestRamp(14f, 60);
        control.StartTestUKK('M', 41, 80, 182);
        control.StartTestProfile(2);
        control.StartTestCooper();
        control.StartTestGardner();

        AssertSent(
            Sent("StartTestStepper", "startSpeed", 6.5f, "intervalTime", (ushort)120, "speedIncrement", 0.5f, "accelIndex", (byte)1, "pauseTime", (ushort)30),
            Sent("StartTestConconi", "startSpeed", 8f, "interval", (ushort)200, "speedIncrement", 5f),
            Sent("StartTestRamp", "endSpeed", 14f, "interval", (byte)60),
            Sent("StartTestUKK", "sex", 'M', "age", (byte)41, "weight", (byte)80, "size", (byte)182),
            Sent("StartTestProfile", "number", (byte)2),
            Sent("StartTestCooper"),
            Sent("StartTestGardner"));
        Assert.Equal(new byte[] { 8, 64, 16, 4, 128 }, modes);
    }

    /// <summary>
    /// Step starts at 0. StartNextStepperTestInterval, ProfileStepForward, ProfileStepBack,
    /// TestCooperStepForward and TestCooperStepBack then make it 1, 2, 1, 2, 1. Pause,
    /// SetProfileStepInterval and ShowNextStep change no state variable, because ShowNextStep's
    /// "mode" argument is stored under lowercase "mode", not "Mode".
    /// </summary>
    [Fact]
    public void DriveRunningTest()
    {
        List<byte> steps = new List<byte>();
        control.StepChanged += steps.Add;
        List<byte> modes = FollowMode();
        bool freezed = false;

        control.Pause();
        // The action is sent without arguments; standIn flips its "freezed" entry (absent counts
        // as false) and returns it among all its values, so the ref comes back true, then false.
        control.FreezeStepperTestPause(ref freezed);
        Assert.True(freezed);
        control.FreezeStepperTestPause(ref freezed);
        Assert.False(freezed);
        control.StartNextStepperTestInterval();
        control.ProfileStepForward();
        control.ProfileStepBack();
        control.TestCooperStepForward();
        control.TestCooperStepBack();
        control.SetProfileStepInterval(900);
        control.ShowNextStep(8, 7.5f, 2f, 10);
        control.Stop();
        control.QuickStop();

        AssertSent(
            Sent("Pause"),
            Sent("FreezeStepperTestPause"),
            Sent("FreezeStepperTestPause"),
            Sent("StartNextStepperTestInterval"),
            Sent("ProfileStepForward"),
            Sent("ProfileStepBack"),
            Sent("TestCooperStepForward"),
            Sent("TestCooperStepBack"),
            Sent("SetProfileStepInterval", "intervalEnd", (ushort)900),
            Sent("ShowNextStep", "mode", (byte)8, "speed", 7.5f, "grade", 2f, "time", (byte)10),
            Sent("Stop"),
            Sent("QuickStop"));
        Assert.Equal(new byte[] { 1, 2, 1, 2, 1 }, steps);
        // Mode is already 0, yet both Stop and QuickStop are reported, so a change event fires
        // even when the value stays the same.
        Assert.Equal(new byte[] { 0, 0 }, modes);
    }

    [Fact]
    public void ChangeSpeedAndGrade()
    {
        // These actions change nothing in TreadmillStandIn; only their names and the byte
        // accelIndex are checked.
        control.IncSpeed(1);
        control.DecSpeed(0);
        control.HoldSpeed();
        control.IncGrade();
        control.DecGrade();
        control.HoldGrade();

        AssertSent(
            Sent("IncSpeed", "accelIndex", (byte)1),
            Sent("DecSpeed", "accelIndex", (byte)0),
            Sent("HoldSpeed"),
            Sent("IncGrade"),
            Sent("DecGrade"),
            Sent("HoldGrade"));
    }

    [Fact]
    public void PersonData()
    {
        char sex = 'N';
        byte age = 0, weight = 0, size = 0;

        // SetPersonData leaves sex, age, weight and size in standIn's memory as input arguments,
        // and GetPersonData reads them back from the full copy of that memory.
        control.SetPersonData('F', 34, 61, 170);
        control.GetPersonData(ref sex, ref age, ref weight, ref size);

        // The bytes are cast to int so the tuple matches the int literals.
        Assert.Equal(('F', 34, 61, 170), (sex, (int)age, (int)weight, (int)size));
    }

    [Fact]
    public void ReadStatus()
    {
        // One dictionary serves all five reads, so shared names such as number, step, speed and
        // grade feed several calls, for example step 2 in both GetTestStatus and GetProfileStatus.
        foreach (KeyValuePair<string, object> reading in Args(
            "heartRate", (byte)131, "controlState", (byte)1, "minHeartRate", (byte)110, "maxHeartRate", (byte)150,
            "mode", (byte)8, "speed", 9.5f, "grade", 1f, "countdown", (byte)12,
            "name", "Ramp", "number", (byte)5, "testType", (byte)3, "step", (byte)2,
            "intervalType", (byte)1, "intervalStart", (ushort)60, "intervalEnd", (ushort)120,
            "heartRate500", (byte)120, "heartRate1000", (byte)130, "heartRate1500", (byte)140, "heartRate2000", (byte)150,
            "heartRateAverage", (byte)135, "time2000", (ushort)840, "index", (byte)97))
            standIn.Values[reading.Key] = reading.Value;
        byte heartRate = 0, controlState = 0, minHeartRate = 0, maxHeartRate = 0, mode = 0, countdown = 0, number = 0, testType = 0,
            step = 0, intervalType = 0, hr500 = 0, hr1000 = 0, hr1500 = 0, hr2000 = 0, hrAverage = 0, index = 0;
        float speed = 0, grade = 0;
        ushort intervalStart = 0, intervalEnd = 0, time2000 = 0;
        string name = null;

        control.GetHRCStatus(ref heartRate, ref controlState, ref minHeartRate, ref maxHeartRate);
        Assert.Equal(new byte[] { 131, 1, 110, 150 }, new[] { heartRate, controlState, minHeartRate, maxHeartRate });
        control.GetNextStepStatus(ref mode, ref speed, ref grade, ref countdown);
        Assert.Equal((8, 9.5f, 1f, 12), ((int)mode, speed, grade, (int)countdown));
        control.GetTestStatus(ref name, ref number, ref testType, ref step);
        Assert.Equal(("Ramp", 5, 3, 2), (name, (int)number, (int)testType, (int)step));
        control.GetProfileStatus(ref number, ref step, ref speed, ref grade, ref intervalType, ref intervalStart, ref intervalEnd);
        Assert.Equal((5, 2, 9.5f, 1f, 1, 60, 120), ((int)number, (int)step, speed, grade, (int)intervalType, (int)intervalStart, (int)intervalEnd));
        control.GetUKKTestResult(ref hr500, ref hr1000, ref hr1500, ref hr2000, ref hrAverage, ref time2000, ref index);
        Assert.Equal((120, 130, 140, 150, 135, 840, 97), ((int)hr500, (int)hr1000, (int)hr1500, (int)hr2000, (int)hrAverage, (int)time2000, (int)index));
    }

    [Fact]
    public void MissingOutArgumentNamesActionAndArgument()
    {
        byte heartRate = 0, controlState = 0, minHeartRate = 0, maxHeartRate = 0, mode = 0, countdown = 0;
        float speed = 0, grade = 0;

        // Values holds only the five capitalised state variables, so heartRate, the first
        // argument, is missing; Assert.Throws demands exactly Exception, not a subclass.
        Exception first = Assert.Throws<Exception>(() => control.GetHRCStatus(ref heartRate, ref controlState, ref minHeartRate, ref maxHeartRate));
        Assert.Equal("An out argument couldn't be mapped, action was: GetHRCStatus, Argument: heartRate", first.Message);

        // ShowNextStep leaves mode, speed and grade in the treadmill, but no countdown.
        control.ShowNextStep(4, 6f, 3f, 20);
        // Names are matched exactly, so the stored NextStepCountdown does not stand in for
        // countdown, while mode, speed and grade from ShowNextStep map.
        Exception last = Assert.Throws<Exception>(() => control.GetNextStepStatus(ref mode, ref speed, ref grade, ref countdown));
        Assert.Equal("An out argument couldn't be mapped, action was: GetNextStepStatus, Argument: countdown", last.Message);
    }

    [Fact]
    public void BrowseTestAndProfileLists()
    {
        standIn.TestList.Add(Args("name", "Conconi", "number", (byte)1, "testType", (byte)4, "allowed", true));
        standIn.TestList.Add(Args("name", "Cooper", "number", (byte)2, "testType", (byte)5, "allowed", false));
        standIn.ProfList.Add(Args("number", (byte)11, "intervalType", (byte)0, "allowed", true));
        standIn.ProfList.Add(Args("number", (byte)12, "intervalType", (byte)1, "allowed", false));
        List<string> tests = new List<string>(), profiles = new List<string>();
        string name = null;
        byte size = 0, number = 0, kind = 0;
        bool allowed = false;

        // The condition resends GetTestListSize on each pass, so two entries cost three size
        // actions, and size stays 2 for the text.
        for (byte i = 0; i < control.GetTestListSize(ref size); i++)
        {
            // The index goes out as a byte argument, and standIn answers with a copy of that list
            // entry, whose names must match what the control reads.
            control.GetTestListEntry(i, ref name, ref number, ref kind, ref allowed);
            tests.Add(name + " " + number + " " + kind + " " + allowed + " of " + size);
        }
        for (byte i = 0; i < control.GetProfListSize(ref size); i++)
        {
            // Profile entries carry no name, so GetProfListEntry takes only number, interval type
            // and allowed.
            control.GetProfListEntry(i, ref number, ref kind, ref allowed);
            profiles.Add(number + " " + kind + " " + allowed + " of " + size);
        }

        Assert.Equal(new[] { "Conconi 1 4 True of 2", "Cooper 2 5 False of 2" }, tests);
        Assert.Equal(new[] { "11 0 True of 2", "12 1 False of 2" }, profiles);
    }
}
