// Drives the treadmill stand-in from stubs/ through TreadmillUserControl.
using System;
using System.Collections.Generic;
using XDOP.schemas_galdevia_org.service;
using XDOPLib;

// The type must end in a version the control accepts. The tests accept 1 and 2 and reject 0 and
// 1a.
TreadmillStandIn treadmill = new TreadmillStandIn("urn:schemas-galdevia-org:service:TreadmillUserControl:1", "treadmill-1");
// Entry values must be bytes and bools under these names, because each list entry comes back as
// out arguments read by name.
treadmill.TestList.Add(new Dictionary<string, object> { { "name", "Conconi" }, { "number", (byte)1 }, { "testType", (byte)4 }, { "allowed", true } });
treadmill.TestList.Add(new Dictionary<string, object> { { "name", "Cooper" }, { "number", (byte)2 }, { "testType", (byte)5 }, { "allowed", false } });
treadmill.ProfList.Add(new Dictionary<string, object> { { "number", (byte)1 }, { "intervalType", (byte)0 }, { "allowed", true } });
treadmill.ProfList.Add(new Dictionary<string, object> { { "number", (byte)2 }, { "intervalType", (byte)1 }, { "allowed", true } });

TreadmillUserControl control = new TreadmillUserControl(treadmill);
// Both handlers are added before LoadService so that the started and the finished note are both
// printed.
control.ServiceLoading += (id, start) => Console.WriteLine($"ServiceLoading: {id} {(start ? "started" : "finished")}");
control.ModeChanged += mode => Console.WriteLine($"ModeChanged: {mode}");
control.LoadService();
Console.WriteLine($"ServiceLoaded: {control.ServiceLoaded}");

control.SetPersonData('F', 34, 61, 170);
char sex = 'N';
byte age = 0, weight = 0, size = 0;
control.GetPersonData(ref sex, ref age, ref weight, ref size);
Console.WriteLine($"Person: {sex}, {age} years, {weight} kg, {size} cm");

string name = null;
byte count = 0, number = 0, kind = 0;
bool allowed = false;
for (byte i = 0; i < control.GetTestListSize(ref count); i++)
{
    control.GetTestListEntry(i, ref name, ref number, ref kind, ref allowed);
    Console.WriteLine($"Test {i + 1} of {count}: {name}, number {number}, type {kind}, allowed {allowed}");
}
for (byte i = 0; i < control.GetProfListSize(ref count); i++)
{
    control.GetProfListEntry(i, ref number, ref kind, ref allowed);
    Console.WriteLine($"Profile {i + 1} of {count}: number {number}, interval type {kind}, allowed {allowed}");
}

control.StartTestStepper(6.5f, 120, 0.5f, 1, 30);
control.StartNextStepperTestInterval();
Console.WriteLine($"Mode {control.Mode}, Step {control.Step}");
control.Stop();
Console.WriteLine($"Stopped: Mode {control.Mode}");
