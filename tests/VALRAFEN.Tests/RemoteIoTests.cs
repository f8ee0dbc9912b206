using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VALRAFEN.Alarm;
using VALRAFEN.Base;
using VALRAFEN.Module;
using VALRAFEN.StandIns;
using Xunit;
using Input = VALRAFEN.Module.Crevis.DigitalInput;
using Output = VALRAFEN.Module.Crevis.DigitalOutput;
using Ack = VALRAFEN.Module.VisionToControlCommand;

namespace VALRAFEN.Tests
{
    /// <summary> Crevis (through Chamber) and VisionControl as Equipment creates them, against their stand-ins </summary>
    public class RemoteIoTests
    {
        /// <summary>
        /// SpinUntil returns false on timeout, and the assert turns that into a failure naming what
        /// was awaited; the default wait is 5 s.
        /// </summary>
        private static void Until(Func<bool> condition, string what, int milliseconds = 5000)
        {
            Assert.True(SpinWait.SpinUntil(condition, milliseconds), "timed out waiting for " + what);
        }

        private static void WithEquipment(Action<Equipment> job)
        {
            Equipment equipment = new Equipment();
            try
            {
                // Lowered to 1 so a lost vision link is noticed quickly; it is saved before the
                // job so the running Equipment uses it.
                Parameter.SettingParameter setting = equipment.settingParameterManager.SettingParameter;
                setting.VisionHeartBeatTimeOut = 1;
                equipment.settingParameterManager.Save(setting);
                job(equipment);
            }
            finally
            {
                equipment.Dispose();
            }
        }

        [Fact]
        public void ChamberDrivesOutputsAndReadsTheirSensorsThroughCrevis()
        {
            using (new RunFolder())
            using (CrevisStandIn standIn = new CrevisStandIn())
            {
                WithEquipment(equipment =>
                {
                    Chamber chamber = equipment.chamber;
                    Until(() => chamber.IsGateClose && chamber.IsLiftPinDown, "first poll");

                    chamber.GateOpen();
                    chamber.LiftPinUp();
                    chamber.ChuckVacuumOn();
                    // Outputs are written at once but their sensors follow only on a later poll,
                    // so the test waits for them.
                    Until(() => chamber.IsGateOpen && chamber.IsLiftPinUp && chamber.IsChuckVacuumSensorOn, "gate open, pins up, vacuum");
                    Assert.True(chamber.IsGateOpenValve && chamber.IsChuckVacuumOn);
                    Assert.False(chamber.IsGateClose || chamber.IsGateCloseValve || chamber.IsLiftPinDown);

                    chamber.GateClose();
                    chamber.LiftPinDown();
                    chamber.ChuckVacuumOff();
                    Until(() => chamber.IsGateClose && chamber.IsLiftPinDown && !chamber.IsChuckVacuumSensorOn, "gate closed, pins down");
                    Assert.False(chamber.IsGateOpen || chamber.IsGateOpenValve || chamber.IsLiftPinUp || chamber.IsChuckVacuumOn);

                    chamber.N2ChamberValveOn();
                    chamber.N2MFCValveOn();
                    chamber.ByPassValveOn();
                    chamber.AirBlowOn();
                    chamber.SetMFCFlow(5.0);
                    standIn.Command("input CST_DETECTOR_2 on".Split(' '));
                    Until(() => chamber.IsN2ChamberValveOn && chamber.IsN2MFCValveOn && chamber.IsByPassValveOn && chamber.IsAirBlowOn &&
                        chamber.MFCSetPoint == 5.0 && chamber.MFCFlow == 5.0 && equipment.crevis.DigitalInputs[Input.CST_DETECTOR_2], "N2, bypass, air blow, MFC, cassette");
                    Assert.False(equipment.crevis.DigitalInputs[Input.CST_DETECTOR_1]);

                    chamber.N2ChamberValveOff();
                    chamber.N2MFCValveOff();
                    chamber.ByPassValveOff();
                    chamber.AirBlowOff();
                    // With the valves off, the flow reading falls to 0 while the set point stays
                    // at 5.0.
                    Until(() => !chamber.IsN2ChamberValveOn && !chamber.IsN2MFCValveOn && !chamber.IsByPassValveOn && !chamber.IsAirBlowOn &&
                        chamber.MFCFlow == 0 && chamber.MFCSetPoint == 5.0, "N2, bypass, air blow off");
                });
            }
        }

        [Fact]
        public void ModbusExceptionReplyFailsThatRequestOnly()
        {
            using (new RunFolder())
            using (new CrevisStandIn())
            {
                WithEquipment(equipment =>
                {
                    Until(() => equipment.crevis.DigitalInputs[Input.CMB_GATE_CLOSE], "first poll");

                    IOException error = Assert.Throws<IOException>(() => equipment.crevis.ReadCoils(0x2000, 8));
                    Assert.Contains("exception code 2", error.Message);

                    equipment.crevis.WriteOutput(Output.AIR_BLOW_ON, true);
                    // A write after the failed read still goes through and the link stays
                    // connected, so the exception fails only its own request.
                    Until(() => equipment.crevis.DigitalOutputs[Output.AIR_BLOW_ON], "air blow after the exception");
                    Assert.True(equipment.crevis.Connected);
                });
            }
        }

        [Fact]
        public void LostCrevisLinkRaisesAL0050()
        {
            using (new RunFolder())
            {
                // Not in a using block, since the job disposes it to cut the link.
                CrevisStandIn standIn = new CrevisStandIn();
                WithEquipment(equipment =>
                {
                    Until(() => equipment.crevis.DigitalInputs[Input.CMB_GATE_CLOSE], "first poll");
                    Assert.DoesNotContain(equipment.alarmManager.OccurredAlarms, a => a.Code == AlarmCode.AL_0050_CREVIS_DISCONNECTED);

                    standIn.Dispose();
                    Until(() => equipment.alarmManager.OccurredAlarms.Exists(a => a.Code == AlarmCode.AL_0050_CREVIS_DISCONNECTED), "AL_0050");
                    Assert.False(equipment.crevis.Connected);
                });
            }
        }

        [Fact]
        public void VisionAlignmentRecipeAlarmAndHeartbeat()
        {
            using (new RunFolder())
            using (VisionStandIn standIn = new VisionStandIn())
            {
                WithEquipment(equipment =>
                {
                    VisionControl vision = equipment.visionControl;
                    standIn.Command("offset 0.1 0.2 -0.3".Split(' '));
                    // Allows 6 s rather than the default 5 for the first connection.
                    Until(() => vision.isConnected, "connect", 6000);

                    Assert.True(vision.SendVisionReady("Default"));
                    Until(() => vision.CommnadAcks[Ack.INSPECTION_READY_ACK] && vision.CommnadAcks[Ack.INSPECTION_READY_END_ACK], "vision ready");
                    Assert.Equal("Default", vision.InspectionReadyEndValue.RecipeName);

                    Assert.True(vision.SendWaferDetectionReady());
                    Until(() => vision.CommnadAcks[Ack.WAFER_DETECTION_READY_ACK] && vision.CommnadAcks[Ack.WAFER_DETECTION_READY_END_ACK], "detection ready");

                    Assert.True(vision.SendWaferDetectionStart());
                    Until(() => vision.CommnadAcks[Ack.WAFER_DETECTION_START_ACK] && vision.CommnadAcks[Ack.WAFER_DETECTION_RESULT], "detection");
                    Assert.Equal(new WaferDetectionResult(0, 0.1, 0.2, -0.3), vision.WaferDetectionResultValue);

                    Assert.True(vision.SendWaferDetectionStart());
                    Until(() => vision.CommnadAcks[Ack.WAFER_DETECTION_RESULT], "second detection");
                    Assert.Equal(1, vision.WaferDetectionResultValue.Result);

                    Assert.True(vision.SendRecipeSwitch("Wafer8"));
                    Until(() => vision.CommnadAcks[Ack.RECIPE_SWITCH_ACK] && vision.CommnadAcks[Ack.RECIPE_UPDATE], "recipe switch");
                    Assert.Equal(1, vision.RecipeSwitchAckValue.Result);
                    Assert.Equal("Wafer8", vision.RecipeUpdateValue.RecipeName);

                    standIn.Command("alarm 7".Split(' '));
                    Until(() => vision.CommnadAcks[Ack.ALARM_OCCWRED], "alarm");
                    Assert.Equal(7, vision.AlarmOccuredValue.AlarmCode);
                    Assert.True(vision.SendAlarmAck());
                    Assert.True(vision.SendRecipeUpdateAck());

                    // the control's acknowledgements, in order (alive requests left out)
                    short[] expected = { 100, 101, 200, 201, 202, 203, 202, 203, 700, 900, 701 };
                    // Command 1000, the alive request, is left out of the count so the periodic
                    // requests do not disturb the order check; at least one of them must still
                    // have been sent.
                    Until(() => standIn.ReceivedCommands.Count(c => c != 1000) == expected.Length, "acknowledgements");
                    Assert.Equal(expected, standIn.ReceivedCommands.Where(c => c != 1000));
                    Assert.Contains((short)1000, standIn.ReceivedCommands);
                    // AliveAck equal to 1 shows that an alive reply came back.
                    Assert.Equal(1, vision.AliveAck);
                    Assert.True(vision.isConnected);
                });
            }
        }

        [Fact]
        public void VisionReconnectsAfterLostLink()
        {
            using (new RunFolder())
            {
                // Not in a using block, since the job disposes it to break the link.
                VisionStandIn first = new VisionStandIn();
                WithEquipment(equipment =>
                {
                    VisionControl vision = equipment.visionControl;
                    Until(() => vision.isConnected && vision.AliveAck == 1, "connect", 6000);

                    first.Dispose();
                    // With the heartbeat timeout lowered in WithEquipment, the missing replies
                    // soon mark the link as down.
                    Until(() => !vision.isConnected, "heartbeat timeout");

                    using (VisionStandIn second = new VisionStandIn())
                    {
                        Until(() => vision.isConnected, "reconnect", 6000);
                        Until(() => second.ReceivedCommands.Contains((short)1000), "alive request on the new link");
                    }
                });
            }
        }

        [Fact]
        public void VisionJoinsACommandSplitAcrossReads()
        {
            using (new RunFolder())
            {
                TcpListener server = new TcpListener(IPAddress.Loopback, 9119);
                server.Start();
                try
                {
                    WithEquipment(equipment =>
                    {
                        Task<TcpClient> accept = server.AcceptTcpClientAsync();
                        Assert.True(accept.Wait(10000), "no connection");
                        using (TcpClient link = accept.Result)
                        {
                            link.NoDelay = true;
                            // Ten bytes: the int 4, the short 950 and the int 7, each in
                            // BitConverter's byte order.
                            byte[] alarm = BitConverter.GetBytes(4).Concat(BitConverter.GetBytes((short)950)).Concat(BitConverter.GetBytes(7)).ToArray();
                            foreach ((int start, int count) in new[] { (0, 3), (3, 4), (7, 3) })   // inside the length, inside the body, the rest
                            {
                                // NoDelay and a 100 ms pause between the pieces (bytes 0-2, 3-6
                                // and 7-9) let each piece arrive in its own read, so the control
                                // must join them into one command.
                                link.GetStream().Write(alarm, start, count);
                                Thread.Sleep(100);
                            }
                            Until(() => equipment.visionControl.CommnadAcks[Ack.ALARM_OCCWRED], "alarm");
                            Assert.Equal(7, equipment.visionControl.AlarmOccuredValue.AlarmCode);
                        }
                    });
                }
                finally
                {
                    server.Stop();
                }
            }
        }

        [Fact]
        public void SocketConnectRefusedIsNotConnected()
        {
            // Binding port 0 takes a free port from the system. Stopping the listener right away
            // leaves nothing listening on that port, so the connect is refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();

            SocketClient client = new SocketClient();
            client.ChangeAddress(IPAddress.Loopback, port);
            // Connect reports the refusal by returning false rather than throwing, and isConnected
            // stays false.
            Assert.False(client.Connect());
            Assert.False(client.isConnected);
        }
    }
}
