/*
 * Declares the contract for a treadmill user-control service object that extends
 * CodeGenerator.IServiceObject. It exposes five read-only byte status values, each paired with a
 * change event whose handler receives the new byte. Commands start, pause or stop manual runs,
 * tests, profiles and heart-rate control, and step speed and grade. Queries hand results back
 * through ref parameters instead of return values, so C# requires callers to assign those
 * variables before each call.
 */
namespace XDOP.schemas_galdevia_org.service {
    using CodeGenerator;
    
    
    /// <summary>
    /// Each of the five delegates carries only the new value, so a handler that needs the previous
    /// value must keep it itself.
    /// </summary>
    public delegate void OnChangeTreadmillUserControlControlStatus(byte newValue);
    
    public delegate void OnChangeTreadmillUserControlHrcStatus(byte newValue);
    
    public delegate void OnChangeTreadmillUserControlMode(byte newValue);
    
    public delegate void OnChangeTreadmillUserControlNextStepCountdown(byte newValue);
    
    public delegate void OnChangeTreadmillUserControlStep(byte newValue);
    
    public interface ISTreadmillUserControl : CodeGenerator.IServiceObject {
        
        /// <summary>
        /// Getter-only here; consumers can poll this value or subscribe to ControlStatusChanged
        /// instead.
        /// </summary>
        byte ControlStatus {
            get;
        }
        
        event OnChangeTreadmillUserControlControlStatus ControlStatusChanged;
        
        byte HrcStatus {
            get;
        }
        
        event OnChangeTreadmillUserControlHrcStatus HrcStatusChanged;
        
        byte Mode {
            get;
        }
        
        event OnChangeTreadmillUserControlMode ModeChanged;
        
        byte NextStepCountdown {
            get;
        }
        
        event OnChangeTreadmillUserControlNextStepCountdown NextStepCountdownChanged;
        
        byte Step {
            get;
        }
        
        event OnChangeTreadmillUserControlStep StepChanged;
        
        /// <summary>
        /// Time arrives as three separate bytes, so hours, minutes and seconds can each range from
        /// 0 to 255 by type alone.
        /// </summary>
        void Countdown(byte hrs, byte min, byte sec, bool stopFlag);
        
        /// <summary>
        /// Duration is a ushort and is limited to 0–65535 by its type.
        /// </summary>
        void Cooldown(float speed, float grade, ushort duration);
        
        void Pause();
        
        void QuickStop();
        
        void Stop();
        
        void StartManual();
        
        void StartTestStepper(float startSpeed, ushort intervalTime, float speedIncrement, byte accelIndex, ushort pauseTime);
        
        void StartTestConconi(float startSpeed, ushort interval, float speedIncrement);
        
        void StartTestRamp(float endSpeed, byte interval);
        
        /// <summary>
        /// Sex is passed as a single char, and age, weight and size each fit in a byte.
        /// </summary>
        void StartTestUKK(char sex, byte age, byte weight, byte size);
        
        void StartTestProfile(byte number);
        
        void StartTestCooper();
        
        void StartTestGardner();
        
        void StartProfile(byte number, byte scaleSpeed, byte scaleGrade, byte scaleInterval);
        
        void StartHeartRateControl(float maxSpeed, byte maxHeartrate, byte minHeartrate);
        
        void StartNextStepperTestInterval();
        
        /// <summary>
        /// All four results are written through ref parameters, so the method has no return value
        /// to check.
        /// </summary>
        void GetHRCStatus(ref byte heartRate, ref byte controlState, ref byte minHeartRate, ref byte maxHeartRate);
        
        void GetNextStepStatus(ref byte mode, ref float speed, ref float grade, ref byte countdown);
        
        void FreezeStepperTestPause(ref bool freezed);
        
        void GetPersonData(ref char sex, ref byte age, ref byte weight, ref byte size);
        
        void SetPersonData(char sex, byte age, byte weight, byte size);
        
        void GetUKKTestResult(ref byte heartRate500, ref byte heartRate1000, ref byte heartRate1500, ref byte heartRate2000, ref byte heartRateAverage, ref ushort time2000, ref byte index);
        
        void SetProfileStepInterval(ushort intervalEnd);
        
        void GetTestListEntry(byte index, ref string name, ref byte number, ref byte testType, ref bool allowed);
        
        /// <summary>
        /// Returns a byte and also writes size through ref; the signature does not tie the two
        /// together.
        /// </summary>
        byte GetTestListSize(ref byte size);
        
        void GetTestStatus(ref string name, ref byte number, ref byte testType, ref byte step);
        
        void GetProfListEntry(byte index, ref byte number, ref byte intervalType, ref bool allowed);
        
        byte GetProfListSize(ref byte size);
        
        void GetProfileStatus(ref byte number, ref byte step, ref float speed, ref float grade, ref byte intervalType, ref ushort intervalStart, ref ushort intervalEnd);
        
        /// <summary>
        /// The speed steps take an accelIndex, while the matching grade steps take no argument.
        /// </summary>
        void DecSpeed(byte accelIndex);
        
        void DecGrade();
        
        void HoldSpeed();
        
        void HoldGrade();
        
        void IncSpeed(byte accelIndex);
        
        void IncGrade();
        
        void ShowNextStep(byte mode, float speed, float grade, byte time);
        
        void ProfileStepBack();
        
        void ProfileStepForward();
        
        void TestCooperStepBack();
        
        void TestCooperStepForward();
    }
}
