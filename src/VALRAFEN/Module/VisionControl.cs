/*
 * Keeps a TCP link to a vision unit and exchanges framed binary commands with it. Each frame is a
 * 4-byte body length, a 2-byte command code and the body. Received splits incoming bytes into
 * whole frames, keeping any unfinished tail for the next read, and queues them. The background
 * thread CommandTrigger dequeues them, parses each body into a result struct, marks its entry in
 * CommnadAcks and sometimes replies. The same thread sends heartbeat requests, drops the link when
 * no frame arrives in time and reconnects every few seconds.
 */
using System;
using System.Threading;
using VALRAFEN.Base;
using EasyModbus;
using System.Collections;
using System.Net;
using System.Collections.Generic;

namespace VALRAFEN.Module
{
    /// <summary>
    /// Extends SocketClient and adds framing, command dispatch, heartbeat and reconnect on top of
    /// it. Two threads share its state: the receive handler fills commandlist and _pendingData, and
    /// the worker thread empties the queue and writes the parsed values and ack flags.
    /// </summary>
    public class VisionControl : SocketClient
    {
        private bool IsDisposed = false;

        /// <summary>
        /// Default endpoint; the constructor parses it and passes it to ChangeAddress before any
        /// connect attempt.
        /// </summary>
        string _ip = "127.000.000.1";
        int _port = 9119;
        Equipment _equipment;
        /// <summary>
        /// Holds whole received frames as byte arrays. The constructor wraps it with
        /// Queue.Synchronized because Received enqueues and CommandTrigger dequeues.
        /// </summary>
        public Queue commandlist;
        byte[] _pendingData = new byte[0];     // 앞 수신에서 남은 완성되지 않은 명령 (다음 수신에 이어 붙인다)
        Thread communicationThread;

        /// <summary>
        /// Counts failed reconnect attempts in a row and goes back to 0 on a success. Nothing in
        /// the shown code reads it.
        /// </summary>
        int retry_connect_cnt;
        /// <summary>
        /// Time the last frame was handled or the link was made. CommandTrigger disconnects once
        /// more than VisionHeartBeatTimeOut seconds pass after it.
        /// </summary>
        DateTime alive_check;
        /// <summary>
        /// Time of the last reconnect attempt, so that attempts happen at most about once every 3
        /// seconds.
        /// </summary>
        DateTime connect_time_check;

        /// <summary>
        /// Run value from the most recent VISION_ALIVE_ACK frame, stored by CommandTrigger.
        /// </summary>
        public int AliveAck
        {
            get
            {
                return _aliveAck;
            }

            set
            {
                _aliveAck = value;
            }
        }

        /// <summary>
        /// One flag per VisionToControlCommand value. A Send method clears the flags for the
        /// replies it expects, and CommandTrigger sets a flag to true after it handles a frame with
        /// that code. A caller can wait for that change.
        /// </summary>
        public Dictionary<VisionToControlCommand, bool> CommnadAcks { get => _commnadAcks; private set => _commnadAcks = value; }
        /// <summary>
        /// These properties read the same backing fields that CommandTrigger overwrites through out
        /// arguments, so they always show the latest parsed frame of each kind.
        /// </summary>
        public InspReadyEnd InspectionReadyEndValue { get => _inspectionReadyEndValue; set => _inspectionReadyEndValue = value; }
        public WaferDetectionResult WaferDetectionResultValue { get => _waferDetectionResultValue; set => _waferDetectionResultValue = value; }
        public RecipeSwitchAck RecipeSwitchAckValue { get => _recipeSwitchAckValue; set => _recipeSwitchAckValue = value; }
        public RecipeUpdate RecipeUpdateValue { get => _recipeUpdateValue; set => _recipeUpdateValue = value; }
        public AlarmOccured AlarmOccuredValue { get => _alarmOccuredValue; set => _alarmOccuredValue = value; }

        Dictionary<VisionToControlCommand, bool> _commnadAcks = new Dictionary<VisionToControlCommand, bool>();


        InspReadyEnd _inspectionReadyEndValue = new InspReadyEnd();
        WaferDetectionResult _waferDetectionResultValue = new WaferDetectionResult();
        RecipeSwitchAck _recipeSwitchAckValue = new RecipeSwitchAck();
        RecipeUpdate _recipeUpdateValue = new RecipeUpdate();
        AlarmOccured _alarmOccuredValue = new AlarmOccured();

        int _aliveAck;
        /// <summary>
        /// Sets the endpoint, fills every ack flag with false, registers Received as the receive
        /// handler, then starts the worker thread. The thread starts last, so the queue and flags
        /// exist before it can touch them.
        /// </summary>
        public VisionControl(Equipment equipment)
        {
            _equipment = equipment;
            ChangeAddress(IPAddress.Parse(_ip), _port);
            alive_check = DateTime.Now;
            connect_time_check = DateTime.Now;
            // Adds every enum value as a key. Because of this, the ContainsKey check in
            // CommandTrigger fails only for codes that are not in the enum.
            foreach (VisionToControlCommand i in Enum.GetValues(typeof(VisionToControlCommand)))
            {
                CommnadAcks[i] = false;
            }
            Add_received_event(Received);

            commandlist = Queue.Synchronized(new Queue());

            // The worker thread runs until _equipment.IsDisposed becomes true.
            communicationThread = new Thread(CommandTrigger);
            communicationThread.Start();
        }
        #region Connect
     /// <summary>
     /// Tcp 소켓 연결을 시도하는 함수
     /// </summary>
        public bool Connect()
        {
            // Returns true only if the base connect succeeds and the socket still reports
            // connected 50 ms later. Any exception gives false.
            try
            {
                // Drops any partial frame left from an earlier connection so it is not glued to
                // the front of the new stream.
                _pendingData = new byte[0];
                if (base.Connect())
                {
                    System.Threading.Thread.Sleep(50);
                    if (isConnected)
                    {
                        // Resets the heartbeat clock. Without it, a stale alive_check would make
                        // CommandTrigger disconnect the new link on its next pass.
                        alive_check = DateTime.Now;
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Worker loop that wakes every 10 ms. If a frame is queued, it handles that frame. If not,
        /// it may send a heartbeat. It then checks the timeout and the reconnect timer. Any
        /// exception in a pass is swallowed and the loop keeps going. When that happens the frame
        /// is already dequeued, so it is dropped without updating alive_check or its ack flag.
        /// </summary>
        public void CommandTrigger()
        {
            DateTime send_check = DateTime.Now;
            while (!_equipment.IsDisposed)
            {
                try
                {
                    System.Threading.Thread.Sleep(10);
                    if (commandlist.Count > 0)
                    {
                        // Handles one frame per 10 ms pass, so a burst of frames is worked through
                        // over several passes.
                        var value = (byte[])commandlist.Dequeue();
                        byte[] length = new byte[4];
                        byte[] cmd = new byte[2];
                        // Reads the header. Bytes 0–3 hold the length and bytes 4–5 hold the
                        // command code, so the body starts at offset 6.
                        Array.Copy(value, length, length.Length);
                        Array.Copy(value, 4, cmd, 0, cmd.Length);
                        short cmd_type = BitConverter.ToInt16(cmd, 0);
                        switch (cmd_type)
                        {
                            // These cases connect reception and replies: some codes only store a
                            // parsed struct, some only send an acknowledgement, some do both, and
                            // some do nothing except set the ack flag below.
                            case (short)VisionToControlCommand.INSPECTION_READY_ACK:
                                SendInspReadyEndAck();
                                break;
                            case (short)VisionToControlCommand.INSPECTION_READY_END_ACK:
                                // Writes straight into the backing field behind
                                // InspectionReadyEndValue.
                                RecvInspReadyEnd(value, out _inspectionReadyEndValue);
                                break;
                            case (short)VisionToControlCommand.WAFER_DETECTION_READY_ACK:
                                break;
                            case (short)VisionToControlCommand.WAFER_DETECTION_READY_END_ACK:
                                SendWaferDetectionReadyEndAck();
                                break;
                            case (short)VisionToControlCommand.WAFER_DETECTION_START_ACK:
                                break;
                            // Stores the result first and then acknowledges it to the vision side.
                            case (short)VisionToControlCommand.WAFER_DETECTION_RESULT:
                                RecvWaferDetectionResult(value, out _waferDetectionResultValue);
                                SendWaferDetectionResultAck();
                                break;
                            case (short)VisionToControlCommand.RECIPE_SWITCH_ACK:
                                RecvRecipeSwitchAck(value, out _recipeSwitchAckValue);
                                break;
                            case (short)VisionToControlCommand.RECIPE_UPDATE:
                                RecvRecipeUpdate(value, out _recipeUpdateValue);
                                break;
                            case (short)VisionToControlCommand.ALARM_OCCWRED:
                                RecvAlarm(value, out _alarmOccuredValue);
                                break;
                            // The body is one Int32, which is copied into the AliveAck property.
                            case (short)VisionToControlCommand.VISION_ALIVE_ACK:
                                RecvAliveAck(value, out AliveAck tmp);
                                AliveAck = tmp.Run;
                                break;

                        }
                        // Any handled frame, including one with an unknown code, counts as a sign
                        // of life for the timeout check below.
                        alive_check = DateTime.Now;
                        // The cast keeps the code even if it is not in the enum. The check stops
                        // such codes from being added to the dictionary as new keys.
                        if (CommnadAcks.ContainsKey((VisionToControlCommand)cmd_type))
                        {
                            CommnadAcks[(VisionToControlCommand)cmd_type] = true;
                        }
                    }
                    else
                    {
                        // Sends a heartbeat only when the queue is empty, half a second before the
                        // timeout. For example, with a timeout of 5 s and no traffic, it sends a
                        // request every 4.5 s, so a reply can come back before the 5 s limit.
                        if ((DateTime.Now - send_check).TotalSeconds > _equipment.settingParameterManager.SettingParameter.VisionHeartBeatTimeOut - 0.5)
                        {
                            SendRequestAlive();
                            send_check = DateTime.Now;
                        }

                    }
                    // No frame within the timeout means the link is treated as dead, even if the
                    // socket still says it is connected.
                    if ((DateTime.Now - alive_check).TotalSeconds > _equipment.settingParameterManager.SettingParameter.VisionHeartBeatTimeOut)
                    {
                        if (isConnected)
                        {
                            this.Disconnect();
                            // Skips the reconnect block for this pass. The next pass, 10 ms later,
                            // finds the link disconnected and uses the 3-second timer.
                            continue;
                        }
                    }

                    if (!isConnected)
                    {
                        // Limits reconnect attempts. A failed attempt also restarts the timer, so
                        // attempts happen about every 3 seconds while the link is down.
                        if ((DateTime.Now - connect_time_check).TotalSeconds > 3)
                        {
                            if (Connect())
                            {
                                retry_connect_cnt = 0;
                            }
                            else
                            {
                                retry_connect_cnt++;
                            }
                            connect_time_check = DateTime.Now;
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs on each socket receive. It prepends the bytes left over from the last call, cuts
        /// the result into whole frames with RecvData and enqueues them in order. An unfinished
        /// frame at the end goes back into _pendingData.
        /// </summary>
        public void Received(object sender, ReceiveEventArgs events)
        {
            // Buffer size is leftover length plus new length. For example, 10 leftover bytes and
            // 30 new bytes give 40 bytes, which are parsed as one stream.
            byte[] data = new byte[_pendingData.Length + events.stateobject.Received_data.Length];
            Array.Copy(_pendingData, data, _pendingData.Length);
            Array.Copy(events.stateobject.buffer, 0, data, _pendingData.Length, events.stateobject.Received_data.Length);
            // Cleared here so that only an incomplete tail found by RecvData below is kept.
            _pendingData = new byte[0];
            ArrayList recv = new ArrayList();

            // Each pass takes one frame from the front. RecvData returns false while bytes remain
            // after that frame, and data then moves forward to the remainder.
            while (true)
            {
                byte[] Data1;
                byte[] Data2;
                bool result = RecvData(data, out Data1, out Data2);
                if (result)
                {
                    if (Data1 != null)
                        recv.Add(Data1);
                    break;
                }
                else
                {
                    // On the false path Data1 always holds a whole frame.
                    recv.Add(Data1);
                    data = Data2;
                }
            }
            // Frames are queued only after the whole buffer is split, so they keep their arrival
            // order.
            foreach (byte[] array in recv)
            {
                commandlist.Enqueue(array);
            }
        }
        /// <summary>
        /// 데이터 수신버퍼에 데이터가 쌓일경우 가비지에 따른 버퍼 영역내 비정상 데이터 포함 있을때 유효데이터만 감지
        /// </summary>
        private bool RecvData(byte[] recvData, out byte[] Data1, out byte[] Data2)
        {
            // Looks at the first frame in recvData and returns false only if more bytes follow it.
            // Data1 gets that frame and Data2 gets the rest. When the buffer is exactly one frame,
            // Data1 gets it, Data2 is null and the result is true. When the frame is incomplete,
            // the buffer goes to _pendingData, both outputs are null and the result is true.
            try
            {
                byte[] Check_Data1 = new byte[recvData.Length];
                Array.Copy(recvData, Check_Data1, Check_Data1.Length);
                byte[] length = new byte[4];
                Array.Copy(Check_Data1, length, Math.Min(length.Length, Check_Data1.Length)); // 길이가 다 오지 않았어도 아래 '그 외의 경우' 로 간다
                // Total frame size is the body length plus the 6 header bytes. For example, a
                // length field of 20 means a 26-byte frame.
                int dataLength = BitConverter.ToInt32(length, 0)+6; //현재 버퍼에 쌓인  total size의 크기
                // Example: with 40 bytes and a 26-byte first frame, Data1 gets bytes 0–25 and
                // Data2 gets the other 14 bytes. The 14 bytes are parsed again on the next loop
                // pass in Received.
                if (recvData.Length > dataLength) //같지 않을 경우 남은 부분 2번으로 입력
                {

                    Data1 = new byte[dataLength];
                    Array.Copy(recvData, Data1, Data1.Length);

                    Data2 = new byte[recvData.Length - dataLength];
                    Array.Copy(recvData, Data1.Length, Data2, 0, Data2.Length);

                    // False means "keep splitting", not failure.
                    return false;
                }
                else if (recvData.Length == dataLength) //같을 경우 Data1에 입력
                {
                    Data1 = new byte[dataLength];
                    Array.Copy(recvData, Data1, Data1.Length);
                    Data2 = null;
                    return true;
                }
                else // 그 외의 경우 : 명령이 다 오지 않았으므로 다음 수신에 이어 붙인다
                {
                    // Keeps the whole buffer, including its header, so the next receive can
                    // complete the frame.
                    _pendingData = recvData;
                    Data1 = null;
                    Data2 = null;
                    return true;
                }

            }
            catch (System.Exception)
            {
                // On any parsing exception the bytes are neither queued nor kept as pending, and
                // Received's loop ends.
                Data1 = null;
                Data2 = null;
                return true;
            }
        }

        /// <summary>
        /// Sends VISION_READY with the recipe name in a fixed 20-byte ASCII field. A shorter name
        /// is padded with zero bytes. A name longer than 20 characters makes Array.Copy throw, and
        /// this method does not catch that exception.
        /// </summary>
        public bool SendVisionReady(string recipeName)
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();
            byte[] data = new byte[20];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(recipeName), data, recipeName.Length);

            body.InsertRange(body.Count, data);
            // Writes the length of the body only (20), not the full 26-byte frame. The receiving
            // parser in RecvData follows the same convention.
            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.VISION_READY));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.INSPECTION_READY_ACK] = false;
            CommnadAcks[VisionToControlCommand.INSPECTION_READY_END_ACK] = false;

            // The ack flags were already cleared, so a failed send leaves them false. A caller
            // that waits on them then sees no reply.
            return SendData(total.ToArray());
        }

        /// <summary>
        /// Header-only frame with a length field of 0, so it is 6 bytes on the wire. The other
        /// empty-body Send methods below are built the same way.
        /// </summary>
        public bool SendInspReadyEndAck()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.INSPECTION_READY_END_ACK));
            total.InsertRange(total.Count, body);

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Clears both flags for the two replies expected to this request before sending.
        /// </summary>
        public bool SendWaferDetectionReady()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.WAFER_DETECTION_READY));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.WAFER_DETECTION_READY_ACK] = false;
            CommnadAcks[VisionToControlCommand.WAFER_DETECTION_READY_END_ACK] = false;

            return SendData(total.ToArray());
        }

        public bool SendWaferDetectionReadyEndAck()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.WAFER_DETECTION_READY_END_ACK));
            total.InsertRange(total.Count, body);

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Clears the flags for the start ack and for the detection result, so a result left from
        /// an earlier run cannot look new.
        /// </summary>
        public bool SendWaferDetectionStart()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.WAFER_DETECTION_START));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.WAFER_DETECTION_START_ACK] = false;
            CommnadAcks[VisionToControlCommand.WAFER_DETECTION_RESULT] = false;

            return SendData(total.ToArray());
        }

        public bool SendWaferDetectionResultAck()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.WAFER_DETECTION_RESULT_ACK));
            total.InsertRange(total.Count, body);

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Same 20-byte zero-padded name field and the same overflow limit as SendVisionReady. It
        /// clears the flags for the switch ack and for the recipe update that may follow.
        /// </summary>
        public bool SendRecipeSwitch(string recipeName)
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();
            byte[] data = new byte[20];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(recipeName), data, recipeName.Length);

            body.InsertRange(body.Count, data);
            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.RECIPE_SWITCH));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.RECIPE_SWITCH_ACK] = false;
            CommnadAcks[VisionToControlCommand.RECIPE_UPDATE] = false;

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Acknowledges a recipe update. It changes no ack flag.
        /// </summary>
        public bool SendRecipeUpdateAck()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.RECIPE_UPDATE_ACK));
            total.InsertRange(total.Count, body);

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Acknowledges an alarm, then clears the ALARM_OCCWRED flag so the next alarm frame can be
        /// noticed.
        /// </summary>
        public bool SendAlarmAck()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();
            
            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.ALARM_OCCWRED_ACK));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.ALARM_OCCWRED] = false;

            return SendData(total.ToArray());
        }

        /// <summary>
        /// Heartbeat request sent by CommandTrigger when the link is idle. It clears the
        /// VISION_ALIVE_ACK flag until a reply comes in.
        /// </summary>
        public bool SendRequestAlive()
        {
            List<byte> total = new List<byte>();
            List<byte> body = new List<byte>();

            total.InsertRange(total.Count, BitConverter.GetBytes(body.Count));
            total.InsertRange(total.Count, BitConverter.GetBytes((short)ControlToVisionCommand.CONTROL_ALIVE_REQ));
            total.InsertRange(total.Count, body);

            //CommandAck 초기화
            CommnadAcks[VisionToControlCommand.VISION_ALIVE_ACK] = false;

            return SendData(total.ToArray());
        }
        #endregion Connect

        #region Send, Receive
        /// <summary>
        /// Sends only while connected. It returns false when disconnected or when the base send
        /// throws, so callers never see an exception from the socket.
        /// </summary>
        private bool SendData(byte[] data)
        {
            try
            {
                if (isConnected)
                {
                    return base.SendData(data);
                }
                else
                {
                    return false;
                }
            }
            catch(Exception)
            {
                return false;
            }
        }
        #endregion Send, Receive

        #region Receive Proc
        /// <summary>
        /// Reads a 20-byte ASCII recipe name at offset 6. A frame shorter than 26 bytes makes
        /// Array.Copy throw, and CommandTrigger's catch handles that.
        /// </summary>
        private void RecvInspReadyEnd(byte[] recvData, out InspReadyEnd value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] recipeName = new byte[20];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, recipeName, 0, recipeName.Length);
            start_index += recipeName.Length;

            // Removes the zero padding, so a name sent as "ABC" plus 17 zeros becomes "ABC".
            string _recipeName = System.Text.Encoding.ASCII.GetString(recipeName).TrimEnd('\0');
            value = new InspReadyEnd(_recipeName);
        }

        /// <summary>
        /// Body layout is an Int32 result at offset 6, then doubles X, Y and T at offsets 10, 18
        /// and 26, for a 34-byte frame.
        /// </summary>
        private void RecvWaferDetectionResult(byte[] recvData, out WaferDetectionResult value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] result = new byte[sizeof(Int32)];
            byte[] resultX = new byte[sizeof(double)];
            byte[] resultY = new byte[sizeof(double)];
            byte[] resultT = new byte[sizeof(double)];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, result, 0, result.Length);
            start_index += result.Length;
            Array.Copy(recvData, start_index, resultX, 0, resultX.Length);
            start_index += resultX.Length;
            Array.Copy(recvData, start_index, resultY, 0, resultY.Length);
            start_index += resultY.Length;
            Array.Copy(recvData, start_index, resultT, 0, resultT.Length);
            start_index += resultT.Length;

            // BitConverter uses the machine's byte order, so the fields are read in the same order
            // that the Send methods write them.
            int _result = BitConverter.ToInt32(result,0);
            double _resultX = BitConverter.ToDouble(resultX, 0);
            double _resultY = BitConverter.ToDouble(resultY, 0);
            double _resultT = BitConverter.ToDouble(resultT, 0);
            _resultY = -_resultY;//Y값 부호 반대로 받기
            value = new WaferDetectionResult(_result, _resultX, _resultY, _resultT);
        }

        /// <summary>
        /// Reads one Int32 result at offset 6, so it needs a frame of at least 10 bytes.
        /// </summary>
        private void RecvRecipeSwitchAck(byte[] recvData, out RecipeSwitchAck value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] result = new byte[sizeof(Int32)];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, result, 0, result.Length);
            start_index += result.Length;

            int _result = BitConverter.ToInt32(result, 0);

            value = new RecipeSwitchAck(_result);
        }

        /// <summary>
        /// Same 20-byte name layout and the same padding removal as RecvInspReadyEnd.
        /// </summary>
        private void RecvRecipeUpdate(byte[] recvData, out RecipeUpdate value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] recipeName = new byte[20];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, recipeName, 0, recipeName.Length);
            start_index += recipeName.Length;

            string _recipeName = System.Text.Encoding.ASCII.GetString(recipeName).TrimEnd('\0');
            value = new RecipeUpdate(_recipeName);
        }

        /// <summary>
        /// The Int32 at offset 6 is stored as AlarmOccured.AlarmCode.
        /// </summary>
        private void RecvAlarm(byte[] recvData, out AlarmOccured value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] result = new byte[sizeof(Int32)];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, result, 0, result.Length);
            start_index += result.Length;

            int _result = BitConverter.ToInt32(result, 0);

            value = new AlarmOccured(_result);
        }

        /// <summary>
        /// The Int32 at offset 6 becomes AliveAck.Run, which CommandTrigger copies into the
        /// AliveAck property.
        /// </summary>
        private void RecvAliveAck(byte[] recvData, out AliveAck value)
        {
            byte[] length = new byte[sizeof(Int32)];
            byte[] command = new byte[sizeof(Int16)];

            byte[] result = new byte[sizeof(Int32)];

            int start_index = 0;

            Array.Copy(recvData, length, length.Length);
            start_index += length.Length;
            Array.Copy(recvData, start_index, command, 0, command.Length);
            start_index += command.Length;
            Array.Copy(recvData, start_index, result, 0, result.Length);
            start_index += result.Length;

            int _result = BitConverter.ToInt32(result, 0);

            value = new AliveAck(_result);
        }

        #endregion Receive Proc
    }

    /// <summary>
    /// Holds one Int32 result. A parameterless construction gives 0.
    /// </summary>
    public struct VisionReadyAck
    {
        public int result { get; private set; }

        public VisionReadyAck(int result = 0)
        {
            this.result = result;
        }
    }

    /// <summary>
    /// Recipe name parsed from an INSPECTION_READY_END_ACK frame, with its padding removed.
    /// </summary>
    public struct InspReadyEnd
    {
        public string RecipeName { get; private set; }
        public InspReadyEnd(string recipeName)
        {
            this.RecipeName = recipeName;
        }
    }

    /// <summary>
    /// Parsed wafer detection values. ResultY already has its sign flipped by
    /// RecvWaferDetectionResult.
    /// </summary>
    public struct WaferDetectionResult
    {
        public int Result { get; private set; }
        public double ResultX { get; private set; }
        public double ResultY { get; private set; }
        public double ResultT { get; private set; }
        public WaferDetectionResult(int result, double resultX, double resultY, double resultT)
        {
            this.Result = result;
            this.ResultX = resultX;
            this.ResultY = resultY;
            this.ResultT = resultT;
        }
    }

    /// <summary>
    /// Result code from a RECIPE_SWITCH_ACK frame.
    /// </summary>
    public struct RecipeSwitchAck
    {
        public int Result { get; private set; }
        public RecipeSwitchAck(int result)
        {
            this.Result = result;
        }
    }

    public struct RecipeUpdate
    {
        public string RecipeName { get; private set; }
        public RecipeUpdate(string recipeName)
        {
            this.RecipeName = recipeName;
        }
    }

    /// <summary>
    /// Alarm code read from an ALARM_OCCWRED frame.
    /// </summary>
    public struct AlarmOccured
    {
        public int AlarmCode { get; private set; }
        public AlarmOccured(int alarmCode)
        {
            this.AlarmCode = alarmCode;
        }
    }

    /// <summary>
    /// Run value from a VISION_ALIVE_ACK frame.
    /// </summary>
    public struct AliveAck
    {
        public int Run { get; private set; }
        public AliveAck(int run)
        {
            this.Run = run;
        }
    }
}
