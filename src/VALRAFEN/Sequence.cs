/*
 * Runs the wafer-handling side and the chamber-processing side of the machine as two step-driven
 * state machines, each of which does only the work of its current step per call and then sets the
 * next step. TmcSequence moves each wafer from a load-port slot through the flip station and
 * pre-aligner into the chamber and back the same way, and PmcSequence prepares the chamber, aligns
 * the wafer with vision, checks laser energy, runs the stage-and-scanner process and unloads.
 * PmcSequence also runs the standalone energy drop check and the attenuator calibration. The two
 * machines coordinate through the shared flags _processStartBit, _processEndBit and
 * _chamberWaferEmptyBit, and by reading each other's current step. The public start and stop
 * methods only change the current step, so nothing moves until a caller keeps invoking TmcSequence
 * and PmcSequence repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALRAFEN
{
    /// <summary>
    /// Keeps the step state, the timers and the values carried from one step to the next. All
    /// hardware access goes through the Equipment instance passed to the constructor.
    /// </summary>
    public class Sequence
    {
        /// <summary>
        /// Gives access to every device, manager and setting used by both sequences. It is assigned
        /// once in the constructor and is never replaced.
        /// </summary>
        private Equipment _equipment;

        #region Process timer

        /// <summary>
        /// Times one whole recipe on the chamber. GetRecipeData restarts it, and it is stopped
        /// after the last process or in the End step; ProcessTactTimeSeconds reports it.
        /// </summary>
        private SequenceTimer _processTimer = new SequenceTimer();
        /// <summary>
        /// Restarted by PmcSequence whenever PmcStep differs from the step of the previous call.
        /// Its Seconds therefore measure how long the current PMC step has been active, and every 2
        /// s, 3 s and heating-time wait uses it.
        /// </summary>
        private SequenceTimer _pmcSequenceTimer = new SequenceTimer();
        /// <summary>
        /// Restarted by TmcSequence whenever TmcStep changes, so it measures the time spent in the
        /// current TMC step.
        /// </summary>
        private SequenceTimer _tmcSequenceTimer = new SequenceTimer();
        /// <summary>
        /// Restarted when the power meter is reset and again when a measurement window opens. It
        /// drives the 20 s initialisation limit, the measurement durations and the calibration
        /// cooling wait.
        /// </summary>
        private SequenceTimer _measurementTimer = new SequenceTimer();
        
        #endregion

        #region Steps

        /// <summary>
        /// The integer order of these members matters: EnergyDropCheckStop and AttenuatorCalStop
        /// test whether the step lies between the Start and End members of a block. A new step for
        /// either routine must stay inside its block, and steps added elsewhere must stay outside
        /// it.
        /// </summary>
        public enum PmcSteps
        {
            /// <summary>
            /// Idle. PmcSequence does nothing here, and ProcessStart, ManualProcessStart,
            /// EnergyDropCheckStart and AttenuatorCalStart are accepted only while the step is
            /// Wait.
            /// </summary>
            Wait,
            StatusCheck,
            BeforeMoveLoadPosition,
            CheckBeforeLoadPosition,
            BeforeGateOpen,
            BeforePinUp,
            WaferPutWait,
            BeforeVacuumOn,
            BeforePinDown,
            BeforeGateClose,
            Melting,
            MoveCenterPosition,
            CheckCenterPosition,
            GetRecipeData,
            MoveAlignPosition,
            CheckAlignPosition,
            VisionReady,
            VisionReadyCheck,
            WaferDetectionReady,
            WaferDetectionReadyCheck,
            WaferDetection,
            WaferDetectionCheck,
            MoveOffsetPosition,
            CheckOffsetPositon,
            GetProcessInfoData,
            CoordTransform,
            CalDataAttenuatorSet,
            CalDataCheckAttenuator,
            MovePowerMeterPosition,
            CheckPowerMeterPosition,
            PowerMeterInitialize,
            PowerMeterInitializeCheck,
            LaserOn,
            MeasurementStart,
            Measurement,
            MeasurementEnd,
            MeasurrmentDataCheck,
            AttenuatorSet,
            CheckAttenuator,
            MoveProcessStartPosition,
            CheckProcessStartPosition,
            ProcessStart,
            ProcessRunning,
            ProcessEnd,
            AfterMoveLoadPosition,
            CheckAfterLoadPosition,
            AfterGateOpen,
            AfterVacuumOff,
            AfterPinUp,
            WaferEmptyWait,
            PinDown,
            GateClose,
            End,

            /// <summary>
            /// First member of the energy drop check block; EnergyDropCheckStop treats every value
            /// from here through EnergyDropCheckEnd as part of that routine.
            /// </summary>
            EnergyDropCheckStart,
            EdcPowerMeterInitialize,
            EdcPowerMeterInitializeCheck,
            EdcMoveCenterPosition,
            EdcCheckCenterPosition,
            EdcMovePowerMeterPosition,
            EdcCheckPowerMeterPosition,
            EdcAttenuatorSet,
            EdcCheckAttenuator,
            EdcLaserOn,
            EdcMeasurementStart,
            EdcMeasurement,
            EdcMeasurementLaserOff,
            EdcMeasurementLaserOffCheck,
            EdcMeasurementEnd,
            EdcMeasurementDataCheck,
            EdcLaserOff,
            EdcLaserOffCheck,
            /// <summary>
            /// Last member of the energy drop check block and the upper bound of the range tested
            /// in EnergyDropCheckStop.
            /// </summary>
            EnergyDropCheckEnd,

            /// <summary>
            /// First member of the attenuator calibration block; AttenuatorCalStop treats every
            /// value from here through AttenuatorCalEnd as part of that routine.
            /// </summary>
            AttenuatorCalStart,
            AcPowerMeterInitialize,
            AcPowerMeterInitializeCheck,
            AcMoveCenterPosition,
            AcCheckCenterPosition,
            AcMovePowerMeterPosition,
            AcCheckPowerMeterPosition,
            AcAttenuatorSet,
            AcCheckAttenuator,
            AcCoolingTimeWait,
            AcLaserOn,
            AcMeasurementStart,
            AcMeasurement,
            AcMeasurementLaserOff,
            AcMeasurementLaserOffCheck,
            AcMeasurementEnd,
            AcMeasurementDataCheck,
            AcLaserOff,
            AcLaserOffCheck,
            /// <summary>
            /// Last member of the calibration block and the upper bound of the range tested in
            /// AttenuatorCalStop.
            /// </summary>
            AttenuatorCalEnd
        };

        /// <summary>
        /// Listed in the order a wafer travels: load-port slot, flip station, pre-align, chamber,
        /// then the flip station and pre-aligner again, and back into the same slot.
        /// </summary>
        public enum TmcSteps
        {
            Wait,
            StatusCheck,
            LoadPortMapping,
            CheckMappingData,
            ProcessDataCheck,
            GetLoadPort,
            CheckGetLoadPort,
            BeforePutPreAlignerFlip,
            CheckBeforePutPreAlignerFlip,
            BeforeGetWaitPreAligner,
            BeforeAlign,
            BeforeAlignWait,
            BeforeGetPreAligner,
            CheckBeforeGetPreAligner,

            AlignHomeStart,

            ChamberStatusCheck,
            PutChamber,
            CheckPutChamber,
            MeltingWait,
            GetChamber,
            CheckGetChamber,

            AlignHomeCheck,

            AfterPutPreAlignerFlip,
            CheckAfterPutPreAlignerFlip,
            AfterGetWaitPreAligner,
            AfterAlign,
            AfterAlignWait,
            AfterGetPreAligner,
            CheckAfterGetPreAligner,
            PutLoadPort,
            CheckPutLoadPort,
            End
        };

        #endregion

        #region Public member

        /// <summary>
        /// Both events are raised through Task.Run. Handlers therefore run on a pool thread and may
        /// still be running after the sequence has moved on to later steps.
        /// </summary>
        public event RecipeExcuteEvent RecipeExcuted;
        public event ProcessInfoExcuteEvent ProcessInfoExcuted;

        /// <summary>
        /// The setter is private, so outside code changes the step only through the start and stop
        /// methods. Inside the class, TmcSequence also writes this property to start the chamber
        /// side.
        /// </summary>
        public PmcSteps PmcStep
        {
            get
            {
                return _pmcStep;
            }
            private set
            {
                _pmcStep = value;
            }
        }

        /// <summary>
        /// Current wafer-handling step; only this class changes it, mainly from TmcSequence and the
        /// start and stop methods.
        /// </summary>
        public TmcSteps TmcStep
        {
            get
            {
                return _tmcStep;
            }
            private set
            {
                _tmcStep = value;
            }
        }

        /// <summary>
        /// Elapsed time of the current or most recent recipe, taken from _processTimer.
        /// </summary>
        public double ProcessTactTimeSeconds
        {
            get { return _processTimer.Seconds; }
            
        }

        /// <summary>
        /// Returns false while TmcStep is one of the steps listed in the constructor, which are
        /// mostly checks waiting for a robot motion to finish.
        /// </summary>
        public bool IsTmcStepPauseEnable
        {
            get { return !_pauseDisableTmcSteps.Contains(TmcStep); }
        }

        /// <summary>
        /// Returns false while PmcStep is in the constructor's list, which covers in-motion checks,
        /// measurements, laser-off waits and the End steps.
        /// </summary>
        public bool IsPmcStepPauseEnable
        {
            get { return !_pauseDisablePmcSteps.Contains(PmcStep); }
        }

        #endregion

        #region Private member

        /// <summary>
        /// The last PMC step seen by PmcSequence, used to detect a step change for logging and for
        /// restarting _pmcSequenceTimer. Because it starts at Wait, the initial Wait step is never
        /// logged.
        /// </summary>
        private PmcSteps _pmcStep = PmcSteps.Wait;
        private PmcSteps _pmcStepOld = PmcSteps.Wait;
        /// <summary>
        /// The TMC step seen on the previous call, used in the same way to detect a change.
        /// </summary>
        private TmcSteps _tmcStep = TmcSteps.Wait;
        private TmcSteps _tmcStepOld = TmcSteps.Wait;
        /// <summary>
        /// Time of the last measurement that fell within tolerance. Because it starts at
        /// construction time, the time-based re-measure is counted from object creation until the
        /// first success.
        /// </summary>
        private DateTime _lastMeasurementTime = DateTime.Now;
        /// <summary>
        /// Steps in which pausing is refused. Both lists are filled once in the constructor and
        /// only read afterwards.
        /// </summary>
        private List<TmcSteps> _pauseDisableTmcSteps;
        private List<PmcSteps> _pauseDisablePmcSteps;
        /// <summary>
        /// Angle and energy points gathered during one attenuator calibration. AttenuatorCalStart
        /// clears the list, and it is handed to attenuatorCalInfo only when the end angle has been
        /// measured.
        /// </summary>
        private List<Info.AttenuatorCalInfo.AttenuatorCalData> _attenuatorCalData = new List<Info.AttenuatorCalInfo.AttenuatorCalData>();

        /// <summary>
        /// The recipe named by the chamber wafer's info. GetRecipeData sets it, and it stays set
        /// after the wafer leaves.
        /// </summary>
        private Info.RecipeInfo.Recipe _currentRecipe;
        /// <summary>
        /// A clone of the process info used just before the current one. It is not reset between
        /// wafers, so the first process of a wafer is compared with the last process of the
        /// previous wafer.
        /// </summary>
        private Info.RecipeInfo.ProcessInfo _oldProcessInfo;
        /// <summary>
        /// The process entry currently being run. It is the list element itself, not a copy, so
        /// changes made here also apply to the recipe's list.
        /// </summary>
        private Info.RecipeInfo.ProcessInfo _processInfo;

        /// <summary>
        /// Index into _currentRecipe.ProcessInfoList. Its parity also selects the scan and stage
        /// direction: even runs forward and odd runs in reverse.
        /// </summary>
        private int _processNum;

        /// <summary>
        /// Chamber centre in stage coordinates, read from teach data in the Melting step. It is the
        /// origin for the process start and end positions.
        /// </summary>
        private double _centerPositionX;
        private double _centerPositionY;
        private double _centerPositionT;

        /// <summary>
        /// Accumulated vision corrections. Only VisionReady clears them, so when AlignUse is off
        /// the values from the last aligned wafer still apply in MoveProcessStartPosition.
        /// </summary>
        private double _alignOffsetX;
        private double _alignOffsetY;
        private double _alignOffsetT;

        /// <summary>
        /// Absolute stage targets computed in MoveProcessStartPosition and reused by the
        /// in-position checks and by ProcessStart.
        /// </summary>
        private double _processStartPositionX;
        private double _processStartPositionY;
        private double _processEndPositionX;

        /// <summary>
        /// Stage X speed chosen so that the stage covers the process X span in the same time the
        /// scanner needs for the process length.
        /// </summary>
        private double _stageVelocity;
        /// <summary>
        /// The angle being measured in the current calibration pass, moving from the start angle
        /// toward the end angle.
        /// </summary>
        private float _currentAttenuatorCalAngle;

        #endregion

        #region Foup

        /// <summary>
        /// The FOUP being processed. It is chosen in StatusCheck, and every later step that reads
        /// it assumes it has been set.
        /// </summary>
        private Info.FoupInfo.Foup currentFoup;

        /// <summary>
        /// Attenuator angle commanded for the energy measurement. It starts from the calibration
        /// lookup and is then nudged after each out-of-range reading.
        /// </summary>
        private float _setAttenuatorAngle;
        /// <summary>
        /// Zero-based slot index within the current FOUP (0 to 24), separate from _processNum.
        /// Robot commands receive it plus one as the slot number.
        /// </summary>
        private int _processNumber = 0;
        /// <summary>
        /// Set by TmcSequence once the wafer has been placed in the chamber; the PMC WaferPutWait
        /// step consumes it and clears it.
        /// </summary>
        private bool _processStartBit = false;
        /// <summary>
        /// Set by PMC AfterPinUp when the processed wafer is ready to be picked up. TMC MeltingWait
        /// clears it, and PMC StatusCheck clears it at the start of the next wafer.
        /// </summary>
        private bool _processEndBit = false;
        /// <summary>
        /// Set when the robot has taken the wafer out of the chamber and cleared when a new wafer
        /// is put in. PMC WaferEmptyWait requires it before lowering the pins.
        /// </summary>
        private bool _chamberWaferEmptyBit = false;
        /// <summary>
        /// The number of attenuator corrections made during the current energy measurement;
        /// CalDataAttenuatorSet resets it to zero.
        /// </summary>
        private int _measurementCount = 0;

        /// <summary>
        /// Wafers completed since the last measurement within tolerance. CoordTransform compares it
        /// with EnergyMeasurementWaferCountCycle to force a new measurement.
        /// </summary>
        private int _waferProcessCountAfterMeasurement = 0;

        #endregion
        
        /// <summary>
        /// Both sequences start in Wait; the constructor only stores the equipment and fills the
        /// pause-refusal lists.
        /// </summary>
        public Sequence(Equipment equipment)
        {
            _equipment = equipment;

            _pauseDisableTmcSteps = new List<TmcSteps>();
            _pauseDisablePmcSteps = new List<PmcSteps>();

            // The TMC steps that refuse a pause are the robot checks and End.
            _pauseDisableTmcSteps.Add(TmcSteps.CheckMappingData);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckGetLoadPort);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckBeforePutPreAlignerFlip);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckBeforeGetPreAligner);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckPutChamber);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckAfterPutPreAlignerFlip);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckAfterGetPreAligner);
            _pauseDisableTmcSteps.Add(TmcSteps.CheckPutLoadPort);
            _pauseDisableTmcSteps.Add(TmcSteps.End);

            // The PMC steps that refuse a pause are the motion checks, the measurement and
            // laser-off steps, the process run and the End steps of all three routines.
            _pauseDisablePmcSteps.Add(PmcSteps.CheckBeforeLoadPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.CheckCenterPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.CheckAttenuator);
            _pauseDisablePmcSteps.Add(PmcSteps.Measurement);
            _pauseDisablePmcSteps.Add(PmcSteps.MeasurementEnd);
            _pauseDisablePmcSteps.Add(PmcSteps.CheckProcessStartPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.ProcessRunning);
            _pauseDisablePmcSteps.Add(PmcSteps.ProcessEnd);
            _pauseDisablePmcSteps.Add(PmcSteps.CheckAfterLoadPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.AfterPinUp);
            _pauseDisablePmcSteps.Add(PmcSteps.End);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcCheckCenterPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcCheckPowerMeterPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcCheckAttenuator);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcMeasurement);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcMeasurementEnd);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcMeasurementLaserOff);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcMeasurementLaserOffCheck);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcLaserOff);
            _pauseDisablePmcSteps.Add(PmcSteps.EdcLaserOffCheck);
            _pauseDisablePmcSteps.Add(PmcSteps.EnergyDropCheckEnd);
            _pauseDisablePmcSteps.Add(PmcSteps.AcCheckCenterPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.AcCheckPowerMeterPosition);
            _pauseDisablePmcSteps.Add(PmcSteps.AcCheckAttenuator);
            _pauseDisablePmcSteps.Add(PmcSteps.AcMeasurement);
            _pauseDisablePmcSteps.Add(PmcSteps.AcMeasurementEnd);
            _pauseDisablePmcSteps.Add(PmcSteps.AcLaserOff);
            _pauseDisablePmcSteps.Add(PmcSteps.AcLaserOffCheck);
            _pauseDisablePmcSteps.Add(PmcSteps.AttenuatorCalEnd);
        }

        #region Sequences

        /// <summary>
        /// Must be called repeatedly. Each call handles only the current step, and a step that is
        /// waiting on hardware leaves TmcStep unchanged so the same step runs again on the next
        /// call.
        /// </summary>
        public void TmcSequence()
        {
            // Logs each new step once and restarts the step timer, so the log records transitions
            // rather than every poll.
            if (TmcStep != _tmcStepOld)
            {
                EquipmentLogManager.Instance.WriteTmcSequenceLog(TmcStep.ToString());
                _tmcStepOld = TmcStep;
                _tmcSequenceTimer.ReStart();
            }

            switch(TmcStep)
            {
                case TmcSteps.Wait:
                    break;
                // Proceeds only if a cassette detector input is on and a port is Ready; otherwise
                // goes to End. Port 1 wins when both are Ready; for example, with port 1 Complete
                // and port 2 Ready, port 2 is chosen.
                case TmcSteps.StatusCheck:
                    if (_equipment.crevis.DigitalInputs[Module.Crevis.DigitalInput.CST_DETECTOR_1] ||
                        _equipment.crevis.DigitalInputs[Module.Crevis.DigitalInput.CST_DETECTOR_2])
                    {
                        if (_equipment.port1Foup.status == Info.FoupInfo.FoupStatus.Ready ||
                            _equipment.port2Foup.status == Info.FoupInfo.FoupStatus.Ready)
                        {
                            if (_equipment.port1Foup.status == Info.FoupInfo.FoupStatus.Ready)
                            {
                                EquipmentLogManager.Instance.WriteProcessLog("Foup 1 Process start !!");
                                currentFoup = _equipment.port1Foup;
                            }
                            else
                            {
                                EquipmentLogManager.Instance.WriteProcessLog("Foup 2 Process start !!");
                                currentFoup = _equipment.port2Foup;
                            }

                            // Slot scanning restarts from the first slot for the newly chosen
                            // FOUP, and marking it Process keeps StatusCheck from picking it
                            // again.
                            _processNumber = 0;
                            currentFoup.status = Info.FoupInfo.FoupStatus.Process;
                            TmcStep = TmcSteps.LoadPortMapping;
                        }
                        else
                        {
                            TmcStep = TmcSteps.End;
                        }
                    }
                    else
                    {
                        TmcStep = TmcSteps.End;
                    }
                    break;
                // When MappingSeq returns false the step is left unchanged, so the mapping command
                // is re-issued on the next call.
                case TmcSteps.LoadPortMapping:
                    if (_equipment.robot.MappingSeq(currentFoup.portNumber))
                    {
                        EquipmentLogManager.Instance.WriteProcessLog(string.Format("Port {0} mapping", currentFoup.portNumber));
                        TmcStep = TmcSteps.CheckMappingData;
                    }
                    else
                    {

                    }
                    break;
                case TmcSteps.CheckMappingData:
                    // IsRunEnable is taken as the sign that the robot has finished. A mapping
                    // error sends the sequence back to map again, with no limit on attempts.
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (_equipment.robot.IsMappingError)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Mapping {0} Error Restart.", currentFoup.portNumber));
                            TmcStep = TmcSteps.LoadPortMapping;
                        }
                        else
                        {
                            TmcStep = TmcSteps.ProcessDataCheck;
                        }
                    }
                    break;
                // The for loop resumes from the current _processNumber and stops at the first slot
                // that has a recipe name and a wafer marked Exist. Port 1 uses wafer numbers 0 to
                // 24 and port 2 uses 25 to 49; RecipeNames must hold at least 25 entries.
                case TmcSteps.ProcessDataCheck:
                    for (; _processNumber < 25; _processNumber++)
                    {
                        if (currentFoup.foupRecipe.RecipeNames[_processNumber] != null)
                        {
                            if (currentFoup.portNumber == 1)
                            {
                                if (_equipment.waferInfoManager.GetWaferInfo((Info.WaferInfo.WaferInfoManager.WaferNumbers)(0 + _processNumber)).IsStatus == Info.WaferInfo.WaferInfo.WaferStatus.Exist)

                                    break;
                            }
                            else
                            {
                                if (_equipment.waferInfoManager.GetWaferInfo((Info.WaferInfo.WaferInfoManager.WaferNumbers)(25 + _processNumber)).IsStatus == Info.WaferInfo.WaferInfo.WaferStatus.Exist)
                                    break;

                            }
                            
                        }
                    }
                    // A stop request marks the FOUP Complete and goes straight to Wait, bypassing
                    // End and its auto-run restart.
                    if (_equipment.IsRunStop)
                    {
                        currentFoup.status = Info.FoupInfo.FoupStatus.Complete;
                        TmcStep = TmcSteps.Wait;
                    }
                    else
                    {
                        // An index of 25 means no slot is left to process, so the FOUP is Complete
                        // and StatusCheck looks for another Ready port.
                        if (_processNumber == 25)
                        {
                            currentFoup.status = Info.FoupInfo.FoupStatus.Complete;
                            TmcStep = TmcSteps.StatusCheck;
                        }
                        else
                        {
                            // Starts chamber preparation while the robot fetches the wafer, but
                            // only if the chamber side is idle, so a running calibration or drop
                            // check is left alone.
                            if (PmcStep == PmcSteps.Wait)
                            {
                                PmcStep = PmcSteps.StatusCheck;
                            }
                            TmcStep = TmcSteps.GetLoadPort;
                        }
                    }
                    break;
                // The slot argument is one-based; for example, _processNumber 0 fetches slot 1
                // from the matching port.
                case TmcSteps.GetLoadPort:
                    if (currentFoup.portNumber == 1)
                    {
                        if (_equipment.robot.Get(Module.Robot.StageList.Port1, _processNumber + 1))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Get port : {0} lot {1}", currentFoup.portNumber, _processNumber + 1));
                            TmcStep = TmcSteps.CheckGetLoadPort;
                        }
                        else
                        {

                        }
                    }
                    else
                    {
                        if (_equipment.robot.Get(Module.Robot.StageList.Port2, _processNumber + 1))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Get port : {0} lot {1}", currentFoup.portNumber, _processNumber + 1));
                            TmcStep = TmcSteps.CheckGetLoadPort;
                        }
                        else
                        {

                        }
                    }
                    break;
                case TmcSteps.CheckGetLoadPort:
                    // If the robot reports no wafer after the Get, the alarm is raised and the Get
                    // is repeated.
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (_equipment.robot.IsWaferExist)
                        {
                            TmcStep = TmcSteps.BeforePutPreAlignerFlip;
                        }
                        else 
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER);
                            TmcStep = TmcSteps.GetLoadPort;
                        }
                    }
                    break;
                // First visit to the flip station on the way in; a false return from Put leaves
                // the step unchanged so the command is retried.
                case TmcSteps.BeforePutPreAlignerFlip:
                    if (_equipment.robot.Put(Module.Robot.StageList.AlignFlip, 1))
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Put align flip");
                        TmcStep = TmcSteps.CheckBeforePutPreAlignerFlip;
                    }
                    else
                    {

                    }
                    break;
                case TmcSteps.CheckBeforePutPreAlignerFlip:
                    // While the robot still reports a wafer, the alarm is raised on every call and
                    // the step does not advance.
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (!_equipment.robot.IsWaferExist)
                        {
                            TmcStep = TmcSteps.BeforeGetWaitPreAligner;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0077_ROBOT_HAS_WAFER);
                        }
                    }
                    break;
                case TmcSteps.BeforeGetWaitPreAligner:
                    if(_equipment.robot.GetReady(Module.Robot.StageList.Align, 1))
                    {
                        TmcStep = TmcSteps.BeforeAlign;
                    }
                    else
                    {

                    }
                    break;
                // The inbound pass aligns with argument 180; the outbound pass in AfterAlign uses
                // 0.
                case TmcSteps.BeforeAlign:
                    _equipment.preAligner.Align(180);
                    EquipmentLogManager.Instance.WriteProcessLog("Pre align start");
                    TmcStep = TmcSteps.BeforeAlignWait;
                    break;
                // The aligner reporting IsRunEnable is taken as alignment finished.
                case TmcSteps.BeforeAlignWait:
                    if(_equipment.preAligner.IsRunEnable)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Pre align end");
                        TmcStep = TmcSteps.BeforeGetPreAligner;
                    }
                    break;
                case TmcSteps.BeforeGetPreAligner:
                    if (_equipment.robot.Get(Module.Robot.StageList.Align, 1))
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Get align");
                        TmcStep = TmcSteps.CheckBeforeGetPreAligner;
                    }
                    else
                    {

                    }
                    break;
                // A wafer must be on the robot before chamber loading is attempted; otherwise the
                // alarm repeats on each call.
                case TmcSteps.CheckBeforeGetPreAligner:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (_equipment.robot.IsWaferExist)
                        {
                            TmcStep = TmcSteps.ChamberStatusCheck;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER);
                        }
                    }
                    break;
                // Homes the pre-aligner once it is idle, then continues to chamber loading.
                case TmcSteps.AlignHomeStart:
                    if(_equipment.preAligner.IsRunEnable)
                    {
                        _equipment.preAligner.Home();
                        TmcStep = TmcSteps.ChamberStatusCheck;
                    }
                    break;
                // Loading waits until the chamber reports gate open, pins up and load position,
                // and the PMC side is in WaferPutWait. Until then, an idle PMC is started only
                // when no attenuator calibration or energy drop check is due or running, so those
                // routines keep the chamber.
                case TmcSteps.ChamberStatusCheck:
                    if(_equipment.chamber.IsGateOpen &&  
                        _equipment.chamber.IsLiftPinUp &&
                        _equipment.chamber.IsLoadPosition)
                    {
                        if (PmcStep == PmcSteps.WaferPutWait)
                        {
                            TmcStep = TmcSteps.PutChamber;
                        }
                    }
                    else
                    {
                        if (!_equipment.IsAttenuatorCalTime() && !_equipment.IsAttenuatorCalRun &&
                            !_equipment.IsEnergyDropCheckTime() && !_equipment.IsEnergyDropCheckRun)
                        {
                            if (PmcStep == PmcSteps.Wait)
                            {
                                PmcStep = PmcSteps.StatusCheck;
                            }
                        }
                    }
                    break;
                // The chamber state is checked again because it can change between calls; Put is
                // issued only while the PMC side is still waiting for a wafer.
                case TmcSteps.PutChamber:
                    if (_equipment.chamber.IsGateOpen &&
                         _equipment.chamber.IsLiftPinUp &&
                         _equipment.chamber.IsLoadPosition)
                    {
                        if (PmcStep == PmcSteps.WaferPutWait)
                        {
                            if (_equipment.robot.Put(Module.Robot.StageList.Chamber, 1))
                            {
                                EquipmentLogManager.Instance.WriteProcessLog("Put chamber");
                                TmcStep = TmcSteps.CheckPutChamber;
                            }
                            else
                            {

                            }
                        }
                    }
                    break;
                // The empty flag is cleared before the start flag is set, so the PMC side never
                // sees a new wafer together with a stale empty flag.
                case TmcSteps.CheckPutChamber:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (!_equipment.robot.IsWaferExist)
                        {
                            _chamberWaferEmptyBit = false;
                            _processStartBit = true;
                            TmcStep = TmcSteps.MeltingWait;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0077_ROBOT_HAS_WAFER);
                        }
                    }
                    break;
                // Waits for the PMC side to finish and present the wafer: the end flag must be
                // set, the chamber must be at load position with gate open and pins up, and PMC
                // must be in WaferEmptyWait. The flag is cleared here so it cannot release the
                // next wafer early.
                case TmcSteps.MeltingWait:
                    if (_processEndBit)
                    {
                        if (_equipment.chamber.IsGateOpen &&
                           _equipment.chamber.IsLiftPinUp &&
                           _equipment.chamber.IsLoadPosition)
                        {
                            if (PmcStep == PmcSteps.WaferEmptyWait)
                            {
                                _processEndBit = false;
                                TmcStep = TmcSteps.GetChamber;
                            }
                        }
                    }
                    break;
                // Picks the wafer out of the chamber under the same chamber and PMC conditions as
                // MeltingWait.
                case TmcSteps.GetChamber:
                    if (_equipment.chamber.IsGateOpen &&
                        _equipment.chamber.IsLiftPinUp &&
                        _equipment.chamber.IsLoadPosition)
                    {
                        if (PmcStep == PmcSteps.WaferEmptyWait)
                        {
                            if (_equipment.robot.Get(Module.Robot.StageList.Chamber, 1))
                            {
                                EquipmentLogManager.Instance.WriteProcessLog("Get chamber");
                                TmcStep = TmcSteps.CheckGetChamber;
                            }
                            else
                            {

                            }
                        }
                    }
                    break;
                // Setting the empty flag allows PMC WaferEmptyWait to lower the pins and close the
                // gate, provided the chamber wafer info also reads Empty.
                case TmcSteps.CheckGetChamber:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (_equipment.robot.IsWaferExist)
                        {
                            _chamberWaferEmptyBit = true;
                            TmcStep = TmcSteps.AlignHomeCheck;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER);
                        }
                    }
                    break;
                // Waits for the pre-aligner to be idle before handing it the processed wafer; both
                // branches leave the switch.
                case TmcSteps.AlignHomeCheck:
                    if (_equipment.preAligner.IsRunEnable)
                    {
                        TmcStep = TmcSteps.AfterPutPreAlignerFlip;
                    }
                    else
                    {
                        break;
                    }
                    break;
                // Second visit to the flip station, now with the processed wafer.
                case TmcSteps.AfterPutPreAlignerFlip:
                    if (_equipment.robot.Put(Module.Robot.StageList.AlignFlip, 1))
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Put align flip");
                        TmcStep = TmcSteps.CheckAfterPutPreAlignerFlip;
                    }
                    else
                    {

                    }
                    break;
                case TmcSteps.CheckAfterPutPreAlignerFlip:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (!_equipment.robot.IsWaferExist)
                        {
                            TmcStep = TmcSteps.AfterGetWaitPreAligner;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0077_ROBOT_HAS_WAFER);
                        }
                    }
                    break;
                case TmcSteps.AfterGetWaitPreAligner:
                    if (_equipment.robot.GetReady(Module.Robot.StageList.Align, 1))
                    {
                        TmcStep = TmcSteps.AfterAlign;
                    }
                    else
                    {

                    }
                    break;
                // The outbound alignment uses angle argument 0, the counterpart of the inbound
                // 180.
                case TmcSteps.AfterAlign:
                    _equipment.preAligner.Align(0);
                    EquipmentLogManager.Instance.WriteProcessLog("Pre algin start");
                    TmcStep = TmcSteps.AfterAlignWait;
                    break;
                case TmcSteps.AfterAlignWait:
                    if (_equipment.preAligner.IsRunEnable)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Pre algin end");
                        TmcStep = TmcSteps.AfterGetPreAligner;
                    }
                    break;
                case TmcSteps.AfterGetPreAligner:
                    if (_equipment.robot.Get(Module.Robot.StageList.Align, 1))
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Get align");
                        TmcStep = TmcSteps.CheckAfterGetPreAligner;
                    }
                    else
                    {

                    }
                    break;
                case TmcSteps.CheckAfterGetPreAligner:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (_equipment.robot.IsWaferExist)
                        {
                            TmcStep = TmcSteps.PutLoadPort;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0074_ROBOT_HAS_NOT_WAFER);
                        }
                    }
                    break;
                // Returns the wafer to the same slot it was taken from, since _processNumber has
                // not changed since GetLoadPort.
                case TmcSteps.PutLoadPort:
                    if (currentFoup.portNumber == 1)
                    {
                        if (_equipment.robot.Put(Module.Robot.StageList.Port1, _processNumber + 1))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Put port : {0} lot {1}", currentFoup.portNumber, _processNumber + 1));
                            TmcStep = TmcSteps.CheckPutLoadPort;
                        }
                        else
                        {

                        }
                    }
                    else
                    {
                        if (_equipment.robot.Put(Module.Robot.StageList.Port2, _processNumber + 1))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Put port : {0} lot {1}", currentFoup.portNumber, _processNumber + 1));
                            TmcStep = TmcSteps.CheckPutLoadPort;
                        }
                        else
                        {

                        }
                    }
                    break;
                // After a successful put the slot index moves on and ProcessDataCheck searches for
                // the next slot; for example, finishing slot 3 (index 2) resumes the search at
                // index 3.
                case TmcSteps.CheckPutLoadPort:
                    if (_equipment.robot.IsRunEnable)
                    {
                        if (!_equipment.robot.IsWaferExist)
                        {
                            _processNumber++;
                            TmcStep = TmcSteps.ProcessDataCheck;
                        }
                        else
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0077_ROBOT_HAS_WAFER);
                        }
                    }
                    break;
                // With auto-run on, every Complete FOUP is reset to Ready and StatusCheck starts
                // over, so the ports are cycled until auto-run is turned off. Otherwise the
                // sequence goes idle.
                case TmcSteps.End:
                    EquipmentLogManager.Instance.WriteProcessLog("Process end !!");
                    if (_equipment.IsAutoRun)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Auto run checked !!");
                        if (_equipment.port1Foup.status == Info.FoupInfo.FoupStatus.Complete)
                        {
                            _equipment.port1Foup.status = Info.FoupInfo.FoupStatus.Ready;
                        }
                        if (_equipment.port2Foup.status == Info.FoupInfo.FoupStatus.Complete)
                        {
                            _equipment.port2Foup.status = Info.FoupInfo.FoupStatus.Ready;
                        }
                        TmcStep = TmcSteps.StatusCheck;
                    }
                    else
                    {
                        TmcStep = TmcSteps.Wait;
                    }
                    break;
            }
        }

        /// <summary>
        /// Must be called repeatedly, like TmcSequence. Steps that wait on hardware or on TMC flags
        /// simply leave PmcStep unchanged.
        /// </summary>
        public void PmcSequence()
        {
            // The timer restarts only on an actual change, so a step that waits by keeping its own
            // value keeps accumulating time, while a step that jumps back to an earlier step gets
            // a fresh timer.
            if(PmcStep != _pmcStepOld)
            {
                EquipmentLogManager.Instance.WritePmcSequenceLog(PmcStep.ToString());
                _pmcStepOld = PmcStep;

                _pmcSequenceTimer.ReStart();
            
            }
            switch(PmcStep)
            {
                #region Wait & Init

                case PmcSteps.Wait:
                    break;

                // Clears any end flag left over from the previous wafer before the chamber is
                // prepared again.
                case PmcSteps.StatusCheck:
                    _processEndBit = false;
                    PmcStep = PmcSteps.BeforeMoveLoadPosition;
                    break;

                #endregion

                #region Ready stage

                // MoveLoadPosition returning false leaves the step unchanged, so the move is
                // requested again on the next call.
                case PmcSteps.BeforeMoveLoadPosition:
                    if (_equipment.chamber.MoveLoadPosition())
                    {
                        PmcStep = PmcSteps.CheckBeforeLoadPosition;
                    }
                    break;

                // Once the motion has stopped, the chamber must actually be at load position; if
                // it stopped elsewhere, the move is issued again.
                case PmcSteps.CheckBeforeLoadPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsLoadPosition)
                        {
                            PmcStep = PmcSteps.BeforeGateOpen;
                        }
                        else
                        {
                            PmcStep = PmcSteps.BeforeMoveLoadPosition;
                        }
                    }
                    break;

                // GateOpen is re-issued on every call until the sensor reports open. The pin,
                // vacuum and gate steps below all follow this command-until-sensed pattern.
                case PmcSteps.BeforeGateOpen:
                    if (_equipment.chamber.IsGateOpen)
                    {
                        PmcStep = PmcSteps.BeforePinUp;
                    }
                    else
                    {
                        _equipment.chamber.GateOpen();
                    }
                    break;

                case PmcSteps.BeforePinUp:
                    if (_equipment.chamber.IsLiftPinUp)
                    {
                        PmcStep = PmcSteps.WaferPutWait;
                    }
                    else
                    {
                        _equipment.chamber.LiftPinUp();
                    }
                    break;
                #endregion

                #region Melting

                // Waits for the TMC start flag, an idle robot and chamber wafer info showing
                // Exist, then consumes the flag so one put starts exactly one process.
                case PmcSteps.WaferPutWait:
                    if (_processStartBit)
                    {
                        if (_equipment.robot.IsRunEnable &&
                            _equipment.chamber.WaferInfo.IsStatus == Info.WaferInfo.WaferInfo.WaferStatus.Exist)
                        {
                            _processStartBit = false;
                            PmcStep = PmcSteps.BeforeVacuumOn;
                        }
                    }
                    break;

                // The chuck vacuum is turned on while the pins still hold the wafer, then the pins
                // are lowered and the gate closed.
                case PmcSteps.BeforeVacuumOn:
                    if (_equipment.chamber.IsChuckVacuumOn)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Before vaccum on");
                        PmcStep = PmcSteps.BeforePinDown;
                    }
                    else
                    {
                        _equipment.chamber.ChuckVacuumOn();
                    }
                    
                    break;

                case PmcSteps.BeforePinDown:
                    if(_equipment.chamber.IsLiftPinDown)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Before lift pin down");
                        PmcStep = PmcSteps.BeforeGateClose;
                    }
                    else
                    {
                        _equipment.chamber.LiftPinDown();                        
                    }
                    break;
                case PmcSteps.BeforeGateClose:
                    if(_equipment.chamber.IsGateClose)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Before gate close");
                        PmcStep = PmcSteps.Melting;
                    }
                    else
                    {
                        _equipment.chamber.GateClose();
                    }          
                    break;
                // ManualProcessStart also enters here, skipping chamber loading. Element 0 of each
                // teach-data array is used as the centre position; MoveProcessStartPosition passes
                // elements 1 and 2 of the same kind of array as speed and acceleration.
                case PmcSteps.Melting:
                    
                    var centerTeachDataX = _equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.X_Axis, Module.EnTeachData.CenterPosX);
                    var centerTeachDataY = _equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.Y_Axis, Module.EnTeachData.CenterPosX);
                    var centerTeachDataT = _equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.T_Axis, Module.EnTeachData.CenterPosT);
                    _centerPositionX = centerTeachDataX[0];
                    _centerPositionY = centerTeachDataY[0];
                    _centerPositionT = centerTeachDataT[0];
                    PmcStep = PmcSteps.MoveCenterPosition;
                    break;
                #endregion

                #region Aligin

                case PmcSteps.MoveCenterPosition:
                    if (_equipment.chamber.MoveCenterPosition())
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Move center position");
                        PmcStep = PmcSteps.CheckCenterPosition;
                    }
                    break;                
                // When the motion stops, the chamber must report the centre position; otherwise
                // the centre move is repeated.
                case PmcSteps.CheckCenterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsCenterPosition)
                        {
                            PmcStep = PmcSteps.GetRecipeData;
                        }
                        else
                        {
                            PmcStep = PmcSteps.MoveCenterPosition;
                        }
                    }
                    break;
                // Looks up the recipe named in the chamber wafer's info. A missing recipe or one
                // with no process entries ends the run: a manual run (TMC in Wait) shows a message
                // and goes to End, while an automatic run unloads the wafer.
                case PmcSteps.GetRecipeData:
                    string recipeName = _equipment.chamber.WaferInfo.RecipeName;
                    if (_equipment.recipeManager.ExistsRecipe(recipeName))
                    {
                        _currentRecipe = _equipment.recipeManager.GetRecipe(recipeName);
                        
                        // The handler receives _currentRecipe on a pool thread; a later wafer's
                        // GetRecipeData replaces the field, not the recipe object.
                        System.Threading.Tasks.Task.Run(() => RecipeExcuted?.Invoke(_currentRecipe));
                        if (_currentRecipe.ProcessInfoList.Count > 0)
                        {
                            _processNum = 0;
                            _processTimer.ReStart();

                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Recipe ('{0}') total process count : {1} start ", recipeName, _currentRecipe.ProcessInfoList.Count));
                            // With AlignUse on, vision alignment runs first; otherwise the first
                            // process starts using the offsets still stored in the fields.
                            if (_equipment.modeParameterManager.ModeParameter.AlignUse)
                                PmcStep = PmcSteps.MoveAlignPosition;
                            else
                                PmcStep = PmcSteps.GetProcessInfoData;
                        }
                        else
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Recipe ('" + recipeName + "') process data count is 0");

                            if(TmcStep == TmcSteps.Wait)
                            {
                                _equipment.SetMessageBox("Manual 가공이 완료 되었습니다.");
                                PmcStep = PmcSteps.End;
                            }
                            else
                            {
                                PmcStep = PmcSteps.AfterMoveLoadPosition;
                            }
                        }

                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Recipe ('" + recipeName + "') is not exist");
                        if (TmcStep == TmcSteps.Wait)
                        {
                            _equipment.SetMessageBox("Manual 가공이 완료 되었습니다.");
                            PmcStep = PmcSteps.End;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AfterMoveLoadPosition;
                        }
                    }
                    break;

                case PmcSteps.MoveAlignPosition:
                    if(_equipment.chamber.MoveAlignPosition())
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Move align position");
                        PmcStep = PmcSteps.CheckAlignPosition;
                    }
                    break;

                // The align position must be confirmed after motion stops; otherwise the align
                // move is repeated.
                case PmcSteps.CheckAlignPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsAlignPosition)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Align start");
                            PmcStep = PmcSteps.VisionReady;
                        }
                        else
                        {
                            PmcStep = PmcSteps.MoveAlignPosition;
                        }
                    }
                    break;

                // Offsets are cleared here, before the first detection, because
                // WaferDetectionCheck adds each result to them.
                case PmcSteps.VisionReady:
                    _alignOffsetX = 0.0;
                    _alignOffsetY = 0.0;
                    _alignOffsetT = 0.0;
                    _equipment.visionControl.SendVisionReady("Default");
                    PmcStep = PmcSteps.VisionReadyCheck;
                    break;

                // Waits until the vision side has acknowledged both the position-ready and
                // recipe-ready responses.
                case PmcSteps.VisionReadyCheck:
                    if (_equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_READING_POSITION_READY] &&
                        _equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_READING_POSITION_RECIPE_READY])
                    {
                        PmcStep = PmcSteps.WaferDetectionReady;
                    }
                    else
                    {
                        if(_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.VisionTimeOut)
                        {

                        }
                    }
                    break;

                case PmcSteps.WaferDetectionReady:
                    _equipment.visionControl.SendWaferDetectionReady();
                    PmcStep = PmcSteps.WaferDetectionReadyCheck;
                    break;

                // Both detection-ready acknowledgements are required before detection starts.
                case PmcSteps.WaferDetectionReadyCheck:
                    if(_equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_WAFER_DECTION_READY] &&
                        _equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_WAFER_DETECTION_RECIPE_READY])
                    {
                        PmcStep = PmcSteps.WaferDetection;
                    }
                    else
                    {
                        if(_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.VisionTimeOut)
                        {

                        }
                    }
                    break;

                case PmcSteps.WaferDetection:
                    _equipment.visionControl.SendWaferDetectionStart();
                    PmcStep = PmcSteps.WaferDetectionCheck;
                    break;

                // A Result of 0 adds the reported X, Y and T to the offsets and loops through an
                // offset move and a new detection; any other Result ends alignment with the
                // offsets gathered so far. For example, corrections of 0.2 and then 0.05 in X
                // leave _alignOffsetX at 0.25.
                case PmcSteps.WaferDetectionCheck:
                    if(_equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_WAFER_DETECTION_COMPLETE] &&
                        _equipment.visionControl.CommnadAcks[Module.VisionToControlCommand.COMMAND_RESPONSE_WAFER_DETECTION_RESULT])
                    {
                        if(_equipment.visionControl.WaferDetectionResultValue.Result == 0)
                        {
                            _alignOffsetX += _equipment.visionControl.WaferDetectionResultValue.ResultX;
                            _alignOffsetY += _equipment.visionControl.WaferDetectionResultValue.ResultY;
                            _alignOffsetT += _equipment.visionControl.WaferDetectionResultValue.ResultT;
                            EquipmentLogManager.Instance.WriteProcessLog("Align result ->");
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("X: {0}, Y: {1}, T: {2}", 
                                _equipment.visionControl.WaferDetectionResultValue.ResultX,
                                _equipment.visionControl.WaferDetectionResultValue.ResultY,
                                _equipment.visionControl.WaferDetectionResultValue.ResultT));
                            PmcStep = PmcSteps.MoveOffsetPosition;
                        }
                        else
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Align complete");
                            PmcStep = PmcSteps.GetProcessInfoData;
                        }
                    }
                    else
                    {
                        if (_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.VisionTimeOut)
                        {

                        }
                    }
                    break;
                // Moves each axis to its Align teach position plus the accumulated offset, using
                // that teach entry's speed and acceleration; the step then advances without
                // checking the MoveAbs results.
                case PmcSteps.MoveOffsetPosition:
                    double alignPositionX = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.X_Axis].TeachList[(int)Module.EnTeachData.Align].Position;
                    double alignPositionY = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.Y_Axis].TeachList[(int)Module.EnTeachData.Align].Position;
                    double alignPositionT = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.T_Axis].TeachList[(int)Module.EnTeachData.Align].Position;

                    double alignSpeedX = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.X_Axis].TeachList[(int)Module.EnTeachData.Align].Speed;
                    double alignSpeedY = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.Y_Axis].TeachList[(int)Module.EnTeachData.Align].Speed;
                    double alignSpeedT = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.T_Axis].TeachList[(int)Module.EnTeachData.Align].Speed;

                    double alignAccelX = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.X_Axis].TeachList[(int)Module.EnTeachData.Align].Accel;
                    double alignAccelY = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.Y_Axis].TeachList[(int)Module.EnTeachData.Align].Accel;
                    double alignAccelT = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.T_Axis].TeachList[(int)Module.EnTeachData.Align].Accel;

                    _equipment.powerPmac.MoveAbs(Module.PmacAxis.X_Axis, alignPositionX + _alignOffsetX, alignSpeedX, alignAccelX);
                    _equipment.powerPmac.MoveAbs(Module.PmacAxis.Y_Axis, alignPositionY + _alignOffsetY, alignSpeedY, alignAccelY);
                    _equipment.powerPmac.MoveAbs(Module.PmacAxis.T_Axis, alignPositionT + _alignOffsetT, alignSpeedT, alignAccelT);

                    PmcStep = PmcSteps.CheckOffsetPositon;
                    break;
                // Each axis must be within 1.0 of its corrected align target; while it is not, the
                // step repeats and the detection is not re-armed.
                case PmcSteps.CheckOffsetPositon:
                    if(_equipment.chamber.IsInposition)
                    {
                        double alignX = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.X_Axis].TeachList[(int)Module.EnTeachData.Align].Position;
                        double alignY = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.Y_Axis].TeachList[(int)Module.EnTeachData.Align].Position;
                        double alignT = _equipment.powerPmac.m_AxisAllList[(int)Module.PmacAxis.T_Axis].TeachList[(int)Module.EnTeachData.Align].Position;

                        if (_equipment.powerPmac.InpositionCheck(alignX + _alignOffsetX, 
                            _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.X_Axis), 1.0) &&
                            _equipment.powerPmac.InpositionCheck(alignY + _alignOffsetY, 
                            _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.Y_Axis), 1.0) &&
                            _equipment.powerPmac.InpositionCheck(alignT + _alignOffsetT,
                            _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.T_Axis), 1.0))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Offset move.");
                            PmcStep = PmcSteps.WaferDetectionReady;
                        }
                        else
                        {

                        }
                    }
                    break;


                #endregion

                #region Process

                // The previous entry is cloned before being replaced, so CoordTransform can
                // compare energies even though _processInfo refers to the recipe's own list
                // element. ProcessInfoList must contain index _processNum.
                case PmcSteps.GetProcessInfoData:
                    if(_processInfo != null)
                    {
                        _oldProcessInfo = _processInfo.Clone();
                    }
                    _processInfo = _currentRecipe.ProcessInfoList[_processNum];
                    _processInfo.SetProcessData();

                    // A disabled process goes straight to ProcessEnd, which still raises
                    // ProcessInfoExcuted and advances the index.
                    if(_processInfo.IsProcessEnable)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog(string.Format("Process {0} start !!", _processNum + 1));
                        PmcStep = PmcSteps.CoordTransform;
                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteProcessLog(string.Format("Process {0} is not enable", _processNum + 1));
                        PmcStep = PmcSteps.ProcessEnd;
                    }
                    break;

                // Rebuilds the scanner list from the recipe coordinates: the first coordinate
                // passed is Y relative to the process centre Y, and the second is the X distance
                // from the process start (even index) or end (odd index). For example, StartY 10
                // and EndY 30 give centre 20, so a point at Y 25 and X 5 with ProcessStartX 0
                // becomes (-5, -5) on an even pass.
                case PmcSteps.CoordTransform:

                    _equipment.scanner.ClearScanList();
                    double processCenterY = (_processInfo.ProcessStartY + _processInfo.ProcessEndY) / 2.0f;
                    if (_processNum % 2 == 0)
                    {
                        foreach (Info.RecipeInfo.Coord coord in _processInfo.ProcessList)
                        {
                            _equipment.scanner.AddScanList(coord.ScanMode, 
                                coord.Y - processCenterY,
                                 _processInfo.ProcessStartX - coord.X);
                        }
                    }
                    else
                    {
                        // List.Reverse reorders in place, so this entry's ProcessList stays
                        // reversed afterwards. The list must contain an even number of points
                        // because they are read in pairs.
                        _processInfo.ProcessList.Reverse();
                        // Points are taken in pairs and each pair is added end point first. For
                        // example, [A, B, C, D] reversed is [D, C, B, A], which adds C, D, A, B:
                        // the segments come in reverse order while each keeps its own start-to-end
                        // direction.
                        for (int i = 0; i < _processInfo.ProcessList.Count; i = i + 2)
                        {
                            Info.RecipeInfo.Coord startCoord = _processInfo.ProcessList[i];
                            Info.RecipeInfo.Coord endCoord = _processInfo.ProcessList[i + 1];

                            _equipment.scanner.AddScanList(endCoord.ScanMode, 
                                (endCoord.Y - processCenterY),
                                (_processInfo.ProcessEndX - endCoord.X));
                            _equipment.scanner.AddScanList(startCoord.ScanMode,
                                (startCoord.Y - processCenterY),
                                (_processInfo.ProcessEndX - startCoord.X));
                        }
                    }

                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Recipe energy is {0}", _processInfo.Energy));
                    // A measurement is forced when there is no previous process, the energy
                    // differs from it, the last success is older than the cycle time, or the wafer
                    // count exceeds its cycle. For example, with a count cycle of 5 the sixth
                    // wafer triggers one.
                    if (_equipment.modeParameterManager.ModeParameter.EnergyMeasurementUse)
                    {
                        if (_oldProcessInfo == null || _oldProcessInfo.Energy != _processInfo.Energy)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Energy deffrent : energy measure start !");
                            PmcStep = PmcSteps.CalDataAttenuatorSet;
                        }
                        else if((DateTime.Now - _lastMeasurementTime).TotalSeconds >
                            _equipment.settingParameterManager.SettingParameter.EnergyMeasurementCycle)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Measure time ({0} sec) over : energy measure start !",
                                _equipment.settingParameterManager.SettingParameter.EnergyMeasurementCycle));
                            PmcStep = PmcSteps.CalDataAttenuatorSet;
                        }
                        else if (_waferProcessCountAfterMeasurement > 
                            _equipment.settingParameterManager.SettingParameter.EnergyMeasurementWaferCountCycle)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Wafer count over({0}) : energy measure start !",
                                _equipment.settingParameterManager.SettingParameter.EnergyMeasurementWaferCountCycle));
                            PmcStep = PmcSteps.CalDataAttenuatorSet;
                        }
                        else
                        {
                            PmcStep = PmcSteps.MoveProcessStartPosition;
                        }
                    }
                    else
                    {
                        PmcStep = PmcSteps.MoveProcessStartPosition;
                    }
                    break;


                #endregion

                #region Energy measurement

                // The target energy is scaled by BeamWidth times BeamHeight divided by 100 and
                // rounded to 7 decimals before the calibration lookup. For example, Energy 2.0
                // with width 10 and height 0.5 gives 2.0 × 0.05 = 0.1.
                case PmcSteps.CalDataAttenuatorSet:
                    _measurementCount = 0;
                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Energy measurement start count : {0}", _measurementCount));

                    double energyArea = _processInfo.Energy * (_equipment.settingParameterManager.SettingParameter.BeamWidth * 
                        _equipment.settingParameterManager.SettingParameter.BeamHeight / 100.0);
                    energyArea = double.Parse(string.Format("{0:F7}", energyArea));

                    _setAttenuatorAngle = _equipment.attenuatorCalInfo.GetAttenuatorAngleForEnergy(energyArea);
                    _equipment.attenuator.MoveAbsolute(_setAttenuatorAngle);

                    PmcStep = PmcSteps.CalDataCheckAttenuator;
                    break;

                // Once the motor has stopped, a wrong angle sends the sequence back to recompute
                // and command the angle again.
                case PmcSteps.CalDataCheckAttenuator:
                    if (_equipment.attenuator.MotorState == Module.Attenuator.MotorRunState.Stopped)
                    {
                        if (_equipment.attenuator.IsAttenuatorAngleCorrect(_setAttenuatorAngle))
                        {
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Attenuator setting {0} degree", _setAttenuatorAngle));
                            PmcStep = PmcSteps.MovePowerMeterPosition;
                        }
                        else
                        {
                            PmcStep = PmcSteps.CalDataAttenuatorSet;
                        }
                    }
                    break;

                case PmcSteps.MovePowerMeterPosition:
   
                    if(_equipment.chamber.MovePowerMeterPosition())
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Move power meter position.");
                        PmcStep = PmcSteps.CheckPowerMeterPosition;
                    }
                    break;

                // Motion must end at the power meter position; otherwise the move is requested
                // again.
                case PmcSteps.CheckPowerMeterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsPowerMeterPosition)
                        {
                            PmcStep = PmcSteps.PowerMeterInitialize;
                        }
                        else
                        {
                            PmcStep = PmcSteps.MovePowerMeterPosition;
                        }
                    }
                    break;
                case PmcSteps.PowerMeterInitialize:
                    _equipment.powerMeter.ResetEnergyMeter();
                    _measurementTimer.ReStart();
                    PmcStep = PmcSteps.PowerMeterInitializeCheck;
                    break;
                // Waits up to 20 s of _measurementTimer for the meter to be enabled in Energy
                // mode. After that it shows a message and resets the meter again, repeating until
                // the meter responds.
                case PmcSteps.PowerMeterInitializeCheck:
                    if (_equipment.powerMeter.Enable && 
                        _equipment.powerMeter.CurrentMeasurementMode == Module.PowerMeter.MeasurementMode.Energy)
                    {
                        PmcStep = PmcSteps.LaserOn;
                    }
                    else
                    {
                        if (_measurementTimer.Seconds > 20)
                        {
                            EquipmentLogManager.Instance.WriteProcessLog("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            _equipment.SetMessageBox("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            PmcStep = PmcSteps.PowerMeterInitialize;
                        }
                    }
                    break;


                // The laser is switched on only at the power meter position; otherwise the chamber
                // is sent back there first.
                case PmcSteps.LaserOn:
                    if (_equipment.chamber.IsPowerMeterPosition)
                    {

                        _equipment.scanner.LaserOn();
                        EquipmentLogManager.Instance.WriteProcessLog("Laser on.");
                        PmcStep = PmcSteps.MeasurementStart;
                    }
                    else
                    {
                        PmcStep = PmcSteps.MovePowerMeterPosition;
                    }
                    break;

                // Once the laser reports on, waits EnergyMeterHeatingTime from entering this step
                // before clearing the readings and opening the measurement window. If the laser is
                // still off after 2 s, LaserOn is re-entered to send the command again.
                case PmcSteps.MeasurementStart:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.EnergyMeterHeatingTime)
                        {
                            _equipment.powerMeter.ResetMeasurementsEnergy();
                            _measurementTimer.ReStart();
                            EquipmentLogManager.Instance.WriteProcessLog("Energy measurement start.");
                            EquipmentLogManager.Instance.WriteEnergyMeasureLog("Energy measurement start.");
                            PmcStep = PmcSteps.Measurement;
                        }
                    }
                    else
                    {
                        if(_pmcSequenceTimer.Seconds > 2)
                        {
                            PmcStep = PmcSteps.LaserOn;
                        }
                    }
                    break;

                // The window ends when EnergyMeasurementTime has elapsed on _measurementTimer or
                // when the chamber leaves the power meter position; either way the laser is turned
                // off.
                case PmcSteps.Measurement:
                    if (_equipment.settingParameterManager.SettingParameter.EnergyMeasurementTime < _measurementTimer.Seconds ||
                        !_equipment.chamber.IsPowerMeterPosition)
                    {
                        if(!_equipment.chamber.IsPowerMeterPosition)
                        {
                            _equipment.scanner.LaserOff();
                            PmcStep = PmcSteps.MeasurementEnd;
                        }
                        else
                        {
                            if (_equipment.settingParameterManager.SettingParameter.EnergyMeasurementTime < _measurementTimer.Seconds)
                            {
                                _equipment.scanner.LaserOff();
                                PmcStep = PmcSteps.MeasurementEnd;
                            }
                        }
                    }
                    break;

                // Waits for the laser to report off. From 3 s after entering this step, it stops a
                // busy scanner and re-sends LaserOff on every call.
                case PmcSteps.MeasurementEnd:
                    if(_equipment.scanner.IsLaserOn)
                    {
                        if(_pmcSequenceTimer.Seconds > 3)
                        {
                            if(_equipment.scanner.IsBusy)
                            {
                                _equipment.scanner.Stop();
                            }
                            _equipment.scanner.LaserOff();
                        }
                    }
                    else
                    {                        
                        EquipmentLogManager.Instance.WriteProcessLog("Energy measurement end.");
                        PmcStep = PmcSteps.MeasurrmentDataCheck;
                    }
                    break;

                // The pass band is ±EnergyMeasurementErrorOccuredRange percent of the target,
                // inclusive at both ends. For example, 2.0 with 5% accepts 1.9 to 2.1, and a pass
                // resets the measurement time and the wafer count.
                case PmcSteps.MeasurrmentDataCheck:
                    double measurementEnergy = _equipment.powerMeter.MeasurementAverageEnergyPerUnitArea;
                    double energyErrorRange = _processInfo.Energy * (_equipment.settingParameterManager.SettingParameter.EnergyMeasurementErrorOccuredRange / 100.0);
                    double maxEnergy = _processInfo.Energy + energyErrorRange;
                    double minEnergy = _processInfo.Energy - energyErrorRange;

                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Target energy : {0}", _processInfo.Energy));
                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Everage energy : {0}", measurementEnergy));
                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Energy range : {0} ~ {1}", minEnergy, maxEnergy));

                    EquipmentLogManager.Instance.WriteEnergyMeasureLog(string.Format("Target energy : {0}", _processInfo.Energy));
                    EquipmentLogManager.Instance.WriteEnergyMeasureLog(string.Format("Everage energy : {0}", measurementEnergy));
                    EquipmentLogManager.Instance.WriteEnergyMeasureLog(string.Format("Energy range : {0} ~ {1}", minEnergy, maxEnergy));

                    if (minEnergy <= measurementEnergy && measurementEnergy <= maxEnergy)
                    {
                        _lastMeasurementTime = DateTime.Now;
                        _waferProcessCountAfterMeasurement = 0;
                        EquipmentLogManager.Instance.WriteProcessLog("Energy measurement success ");
                        EquipmentLogManager.Instance.WriteEnergyMeasureLog("Energy measurement success ");
                        PmcStep = PmcSteps.MoveProcessStartPosition;
                    }
                    else
                    {
                        // Aborts once the number of corrections already made exceeds the retry
                        // setting, which allows retry count plus two readings in all; with a
                        // setting of 3, the fifth failed reading aborts. A manual run then ends
                        // and an automatic run unloads the wafer.
                        if(_measurementCount > _equipment.settingParameterManager.SettingParameter.EnergyMeasurementRetryCount)
                        {
                            _equipment.alarmManager.Occur(AlarmCode.AL_0081_ENERGY_MEASUREMENT_FAIL);
                            EquipmentLogManager.Instance.WriteProcessLog("Energy measurement fail");
                            EquipmentLogManager.Instance.WriteEnergyMeasureLog("Energy measurement fail");
                            _equipment.SetMessageBox("Power measurement 실패 !");
                            if (TmcStep == TmcSteps.Wait)
                            {
                                PmcStep = PmcSteps.End;
                            }
                            else
                            {
                                PmcStep = PmcSteps.AfterMoveLoadPosition;
                            }
                            break;
                        }

                        // Converts the calibration energy per degree into the same per-area units
                        // as the target, the inverse of the scaling in CalDataAttenuatorSet, and
                        // rounds it to 4 decimals. For example, 0.01 × 100 / (10 × 0.5) gives 0.2.
                        double onedegreeEnergy = _equipment.attenuatorCalInfo.GetEnergyPer1Degree();
                        onedegreeEnergy *= 100.0;
                        onedegreeEnergy = double.Parse(string.Format("{0:F4}", onedegreeEnergy / 
                            (_equipment.settingParameterManager.SettingParameter.BeamWidth * _equipment.settingParameterManager.SettingParameter.BeamHeight)));

                        double targetEng = _processInfo.Energy;

                        float stepAngle = _equipment.settingParameterManager.SettingParameter.EnergyMeasurmentStepAngle;

                        // Adds angle when the reading is low and subtracts when it is high. If the
                        // gap is smaller than one degree's energy times the step angle, the move
                        // is the gap divided by the per-degree energy (3 decimals), otherwise a
                        // full step. For example, target 2.0, reading 1.85, 0.2 per degree and
                        // step 1.0 add 0.75°.
                        if (measurementEnergy < minEnergy)
                        {
                            if(targetEng - measurementEnergy < onedegreeEnergy * stepAngle)
                            {
                                if (onedegreeEnergy == 0)
                                {
                                    _setAttenuatorAngle = _setAttenuatorAngle + stepAngle / 10.0f;
                                }
                                else
                                {
                                    _setAttenuatorAngle = _setAttenuatorAngle + float.Parse(string.Format("{0:F3}", ((targetEng - measurementEnergy) / onedegreeEnergy)));
                                }
                            }
                            else
                            {
                                _setAttenuatorAngle = _setAttenuatorAngle + stepAngle;
                            }
                        }
                        else if (measurementEnergy > maxEnergy)
                        {
                            if (measurementEnergy - targetEng < onedegreeEnergy * stepAngle)
                            {
                                if (onedegreeEnergy == 0)
                                {
                                    _setAttenuatorAngle = _setAttenuatorAngle - stepAngle / 10.0f;
                                }
                                else
                                {
                                    _setAttenuatorAngle = _setAttenuatorAngle - float.Parse(string.Format("{0:F3}", ((measurementEnergy - targetEng) / onedegreeEnergy)));
                                }
                            }
                            else
                            {
                                _setAttenuatorAngle = _setAttenuatorAngle - stepAngle;
                            }
                        } 
                        // The count rises once per correction, which is the number tested against
                        // the retry setting on the next reading.
                        _measurementCount++;
                        PmcStep = PmcSteps.AttenuatorSet;
                    }
                    break;
                // Commands the corrected angle. The power meter is not reset before re-measuring;
                // MeasurementStart clears its readings instead.
                case PmcSteps.AttenuatorSet:
                    _equipment.attenuator.MoveAbsolute(_setAttenuatorAngle);
                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Attenuator setting {0} degree", _setAttenuatorAngle));
                    EquipmentLogManager.Instance.WriteEnergyMeasureLog(string.Format("Attenuator setting {0} degree", _setAttenuatorAngle));
                    PmcStep = PmcSteps.CheckAttenuator;
                    break;

                // After the motor stops at the correct angle and the chamber is in position,
                // measurement restarts from MeasurementStart, so the heating wait applies again. A
                // wrong angle re-commands it, and a chamber away from the power meter is moved
                // back.
                case PmcSteps.CheckAttenuator:
                    if (_equipment.attenuator.MotorState == Module.Attenuator.MotorRunState.Stopped)
                    {
                        if (_equipment.attenuator.IsAttenuatorAngleCorrect(_setAttenuatorAngle))
                        {
                            if (_equipment.chamber.IsInposition)
                            {
                                if (_equipment.chamber.IsPowerMeterPosition)
                                {
                                    PmcStep = PmcSteps.MeasurementStart;
                                }
                                else
                                {
                                    PmcStep = PmcSteps.MovePowerMeterPosition;
                                }
                            }
                        }
                        else
                        {
                            PmcStep = PmcSteps.AttenuatorSet;
                        }
                    }
                    break;
                #endregion

                #region Ready Process

                // Y start is centre Y plus offset plus ProcessStartY minus half the Y span. For
                // example, StartY 10 and EndY 30 give 10 − 10 = 0, placing the stage at centre Y.
                // Speed and acceleration come from elements 1 and 2 of the teach data, and values
                // are rounded to 4 decimals.
                case PmcSteps.MoveProcessStartPosition:
                    var positionYs = _equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.Y_Axis, Module.EnTeachData.CenterPosX);
                    var positionXs = _equipment.powerPmac.GetAxisTeachData(Module.PmacAxis.X_Axis, Module.EnTeachData.CenterPosX);

                    // Scanner time for this process, also the time base for the stage velocity and
                    // the run timeout; for example, a length of 100 at speed 200 gives 0.5 s.
                    double processingTime = _processInfo.ProcessLength / _processInfo.ScannerProcessSpeed;

                    _processStartPositionY = double.Parse(string.Format("{0:f4}",_centerPositionY + _alignOffsetY +
                        (_processInfo.ProcessStartY - (Math.Abs(_processInfo.ProcessStartY - _processInfo.ProcessEndY) / 2.0))));

                    // Even passes run the stage from StartX to EndX and odd passes the other way.
                    // Both formulas give (EndX − StartX) / processingTime, so StartX 0 and EndX 50
                    // over 0.5 s give 100 in either direction.
                    if(_processNum % 2 == 0)
                    {
                        _processStartPositionX = double.Parse(string.Format("{0:f4}", _centerPositionX + _alignOffsetX + _processInfo.ProcessStartX));
                        _processEndPositionX = double.Parse(string.Format("{0:f4}", _centerPositionX + _alignOffsetX + _processInfo.ProcessEndX));
                        _stageVelocity = double.Parse(string.Format("{0:F3}",(_processEndPositionX - _processStartPositionX) / processingTime));
                    }
                    else
                    {
                        _processStartPositionX = double.Parse(string.Format("{0:f4}", _centerPositionX + _alignOffsetX + _processInfo.ProcessEndX));
                        _processEndPositionX = double.Parse(string.Format("{0:f4}", _centerPositionX + _alignOffsetX + _processInfo.ProcessStartX));
                        _stageVelocity = double.Parse(string.Format("{0:F3}", (_processStartPositionX - _processEndPositionX) / processingTime));
                    }

                    bool moveOkYAxis = true;
                    bool moveOkXAxis = true;

                    moveOkYAxis = _equipment.powerPmac.MoveAbs(Module.PmacAxis.Y_Axis, _processStartPositionY, positionYs[1], positionYs[2]);
                    moveOkXAxis = _equipment.powerPmac.MoveAbs(Module.PmacAxis.X_Axis, _processStartPositionX, positionXs[1], positionXs[2]);

                    EquipmentLogManager.Instance.WriteProcessLog("Move process start position");
                    PmcStep = PmcSteps.CheckProcessStartPosition;
                    break;

                // Both axes must be within the default in-position tolerance. If they are not
                // after 3 s in this step, the start-position move is issued again.
                case PmcSteps.CheckProcessStartPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        bool checkXPos = _equipment.powerPmac.InpositionCheck(_processStartPositionX, _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.X_Axis));
                        bool checkYPos = _equipment.powerPmac.InpositionCheck(_processStartPositionY, _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.Y_Axis));

                        if (checkXPos && checkYPos)
                        {
                            PmcStep = PmcSteps.ProcessStart;
                        }
                        else if(_pmcSequenceTimer.Seconds > 3)
                        {
                            PmcStep = PmcSteps.MoveProcessStartPosition;
                        }
                    }
                    break;


                #endregion

                #region Process

                // Configures the scanner and its jump and mark speed, starts the X move to the end
                // position with AccTime × 100 as the acceleration argument, and only then runs the
                // scan list. If Initialize or MoveAbs fails, the whole step repeats on the next
                // call.
                case PmcSteps.ProcessStart:
                    if(_equipment.scanner.Initialize())
                    {
                        _equipment.scanner.SetScannerDelay();
                        _equipment.scanner.SetLaserTiming();
                        _equipment.scanner.SetLaserDelays();
                        _equipment.scanner.SetJumpMarkSpeed(_processInfo.ScannerProcessSpeed, _processInfo.ScannerProcessSpeed);
                        if(_equipment.powerPmac.MoveAbs(
                            Module.PmacAxis.X_Axis, 
                            _processEndPositionX, 
                            _stageVelocity, 
                            _processInfo.AccTime * 100.0))
                        {
                            _equipment.scanner.ExcuteScanList(true);
                            EquipmentLogManager.Instance.WriteProcessLog(string.Format("Process ({0}) start", _processNum + 1));
                            PmcStep = PmcSteps.ProcessRunning;
                        }
                    }
                    break;
                // Finishes when X has reached the end position and the scanner is idle. After
                // processingTime + 10 s in this step, the scan is stopped, the laser turned off
                // and a possible processing error logged; for example, a 0.5 s process times out
                // after 10.5 s.
                case PmcSteps.ProcessRunning:
                    if(_equipment.chamber.IsInposition)
                    {
                        double processingTimes = _processInfo.ProcessLength / _processInfo.ScannerProcessSpeed;

                        if (_equipment.powerPmac.InpositionCheck(_processEndPositionX, _equipment.powerPmac.GetAxisActualPos(Module.PmacAxis.X_Axis)) &&
                            !_equipment.scanner.IsBusy)
                        {
                            PmcStep = PmcSteps.ProcessEnd;
                        }
                        else if (_pmcSequenceTimer.Seconds > (processingTimes + 10))
                        {
                            if (_equipment.scanner.IsBusy)
                            {
                                _equipment.scanner.Stop();
                            }
                            _equipment.scanner.LaserOff();
                            EquipmentLogManager.Instance.WriteProcessLog("가공 Error 가능성 있음.");
                            PmcStep = PmcSteps.ProcessEnd;
                        }
                    }
                    break;
                case PmcSteps.ProcessEnd:
                    // The info and index are copied to locals before Task.Run, so the handler
                    // receives this process rather than values changed by the increment below.
                    Info.RecipeInfo.ProcessInfo processInfo = _processInfo;
                    int processInfoIndex = _processNum;
                    System.Threading.Tasks.Task.Run(() => ProcessInfoExcuted?.Invoke(processInfo, processInfoIndex));
                    EquipmentLogManager.Instance.WriteProcessLog(string.Format("Process ({0}) end", _processNum + 1));
                    _processNum++;
                    // After the last process, the chamber wafer info is cloned, marked complete
                    // and stored back, and the wafer counter used by the measurement cycle is
                    // increased.
                    if (_currentRecipe.ProcessInfoList.Count == _processNum)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Recipe (" + _currentRecipe.Name + ") Process complete !!");
                        _processTimer.Stop();
                        _waferProcessCountAfterMeasurement++;
                        Info.WaferInfo.WaferInfo tmpWaferInfo = _equipment.chamber.WaferInfo.Clone();
                        tmpWaferInfo.IsProcessComplete = true;
                        _equipment.waferInfoManager.SetWaferInfo(Info.WaferInfo.WaferInfoManager.WaferNumbers.Chamber, tmpWaferInfo);

                        // TMC in Wait identifies a manual run, which ends in place; an automatic
                        // run unloads the wafer for the robot.
                        if (TmcStep == TmcSteps.Wait)
                        {
                            _equipment.SetMessageBox("Manual 가공이 완료 되었습니다.");
                            PmcStep = PmcSteps.End;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AfterMoveLoadPosition;
                        }
                    }
                    else
                    {
                        PmcStep = PmcSteps.GetProcessInfoData;
                    }
                    break;
                #endregion

                #region End

                case PmcSteps.AfterMoveLoadPosition:
                    if(_equipment.chamber.MoveLoadPosition())
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("Move load position");
                        PmcStep = PmcSteps.CheckAfterLoadPosition;
                    }
                    break;

                // Motion must end at load position; otherwise the load move is requested again.
                case PmcSteps.CheckAfterLoadPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsLoadPosition)
                        {
                            PmcStep = PmcSteps.AfterGateOpen;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AfterMoveLoadPosition;
                        }
                    }
                    break;

                case PmcSteps.AfterGateOpen:
                    if (_equipment.chamber.IsGateOpen)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("After gate open");
                        PmcStep = PmcSteps.AfterVacuumOff;
                    }
                    else
                    {
                        _equipment.chamber.GateOpen();
                    }
                    break;
                // The vacuum is released before the pins lift so the wafer is not held while being
                // raised.
                case PmcSteps.AfterVacuumOff:
                    if (!_equipment.chamber.IsChuckVacuumOn)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("After vaccum off");
                        PmcStep = PmcSteps.AfterPinUp;
                    }
                    else
                    {
                        _equipment.chamber.ChuckVacuumOff();
                    }
                    break;

                // Waits 2 s in this step before commanding the pins up. Once they are up, it sets
                // the end flag that releases TMC MeltingWait.
                case PmcSteps.AfterPinUp:
                    if(_pmcSequenceTimer.Seconds > 2)
                    {
                        if(_equipment.chamber.IsLiftPinUp)
                        {
                            _processEndBit = true;
                            EquipmentLogManager.Instance.WriteProcessLog("After lift pin up");
                            PmcStep = PmcSteps.WaferEmptyWait;
                        }
                        else
                        {
                            _equipment.chamber.LiftPinUp();
                        }
                    }
                    break;
                
                // Leaves only when the robot is idle, TMC has signalled the pick with the empty
                // flag, and the chamber wafer info reads Empty.
                case PmcSteps.WaferEmptyWait:
                    if(_equipment.robot.IsRunEnable)
                    {
                        if(_chamberWaferEmptyBit && 
                            _equipment.chamber.WaferInfo.IsStatus == Info.WaferInfo.WaferInfo.WaferStatus.Empty)
                        {
                            PmcStep = PmcSteps.PinDown;
                        }
                    }
                    break;

                case PmcSteps.PinDown:
                    if(_equipment.chamber.IsLiftPinDown)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("After Lift pin down");
                        PmcStep = PmcSteps.GateClose;
                    }
                    else
                    {
                        _equipment.chamber.LiftPinDown();
                    }
                    break;

                case PmcSteps.GateClose:
                    if(_equipment.chamber.IsGateClose)
                    {
                        EquipmentLogManager.Instance.WriteProcessLog("After Gate close");
                        PmcStep = PmcSteps.End;
                    }
                    else
                    {
                        _equipment.chamber.GateClose();
                    }
                    break;

                // Reached from the normal finish, from aborts and from ProcessStop. It stops the
                // timer, the scanner, the laser and the X axis, then returns to Wait.
                case PmcSteps.End:
                    _processTimer.Stop();
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff();
                    _equipment.powerPmac.MoveStop(Module.PmacAxis.X_Axis);
                    PmcStep = PmcSteps.Wait;
                    break;
                #endregion

                #region Energy Drop Check

                case PmcSteps.EnergyDropCheckStart:
                    EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Energy drop check start !!");
                    PmcStep = PmcSteps.EdcPowerMeterInitialize;
                    break;

                case PmcSteps.EdcPowerMeterInitialize:
                    _equipment.powerMeter.ResetEnergyMeter();
                    _measurementTimer.ReStart();
                    PmcStep = PmcSteps.EdcPowerMeterInitializeCheck;
                    break;

                // After the meter is ready, moves go through the centre position to the power
                // meter unless the chamber is already there. The 20 s retry behaves as in
                // PowerMeterInitializeCheck.
                case PmcSteps.EdcPowerMeterInitializeCheck:
                    if (_equipment.powerMeter.Enable &&
                        _equipment.powerMeter.CurrentMeasurementMode == Module.PowerMeter.MeasurementMode.Energy)
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Power meter reset.");
                        if (_equipment.chamber.IsPowerMeterPosition)
                        {
                            PmcStep = PmcSteps.EdcAttenuatorSet;
                        }
                        else
                        {
                            PmcStep = PmcSteps.EdcMoveCenterPosition;
                        }
                    }
                    else
                    {
                        if (_measurementTimer.Seconds > 20)
                        {
                            EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            _equipment.SetMessageBox("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            PmcStep = PmcSteps.EdcPowerMeterInitialize;
                        }
                    }
                    break;

                case PmcSteps.EdcMoveCenterPosition:
                    if (_equipment.chamber.MoveCenterPosition())
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Move center position.");
                        PmcStep = PmcSteps.EdcCheckCenterPosition;
                    }
                    break;

                case PmcSteps.EdcCheckCenterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsCenterPosition)
                        {
                            PmcStep = PmcSteps.EdcMovePowerMeterPosition;
                        }
                        else
                        {
                            PmcStep = PmcSteps.EdcMoveCenterPosition;
                        }
                    }
                    break;

                case PmcSteps.EdcMovePowerMeterPosition:

                    if (_equipment.chamber.MovePowerMeterPosition())
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Move power meter position.");
                        PmcStep = PmcSteps.EdcCheckPowerMeterPosition;
                    }
                    break;

                case PmcSteps.EdcCheckPowerMeterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsPowerMeterPosition)
                        {
                            PmcStep = PmcSteps.EdcAttenuatorSet;
                        }
                        else
                        {
                            PmcStep = PmcSteps.EdcMovePowerMeterPosition;
                        }
                    }
                    break;

                // Uses a fixed angle from the settings instead of a recipe energy, so no feedback
                // correction takes place in this routine.
                case PmcSteps.EdcAttenuatorSet:
                    _equipment.attenuator.MoveAbsolute(_equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetAngle);
                    PmcStep = PmcSteps.EdcCheckAttenuator;
                    break;

                case PmcSteps.EdcCheckAttenuator:
                    if (_equipment.attenuator.MotorState == Module.Attenuator.MotorRunState.Stopped)
                    {
                        if (_equipment.attenuator.IsAttenuatorAngleCorrect(_equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetAngle))
                        {
                            EquipmentLogManager.Instance.WriteEnergyDropCheckLog(string.Format("Attenuator setting {0} degree", _equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetAngle));
                            PmcStep = PmcSteps.EdcLaserOn;
                        }
                        else
                        {
                            PmcStep = PmcSteps.EdcAttenuatorSet;
                        }
                    }
                    break;

                case PmcSteps.EdcLaserOn:
                    if (_equipment.chamber.IsPowerMeterPosition)
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Laser on !!");
                        _equipment.scanner.LaserOn();                       
                        PmcStep = PmcSteps.EdcMeasurementStart;
                    }
                    else
                    {
                        PmcStep = PmcSteps.EdcMovePowerMeterPosition;
                    }
                    break;

                // Same heating wait and 2 s laser-on retry as MeasurementStart.
                case PmcSteps.EdcMeasurementStart:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.EnergyMeterHeatingTime)
                        {
                            _equipment.powerMeter.ResetMeasurementsEnergy();
                            _measurementTimer.ReStart();
                            PmcStep = PmcSteps.EdcMeasurement;
                        }
                    }
                    else
                    {
                        if (_pmcSequenceTimer.Seconds > 2)
                        {
                            PmcStep = PmcSteps.EdcLaserOn;
                        }
                    }
                    break;

                // Leaving the power meter position turns the laser off and jumps to EdcLaserOff,
                // skipping the data check, so neither the check date nor the alarm is set. A
                // normal timeout goes through the laser-off check instead.
                case PmcSteps.EdcMeasurement:
                    if (_equipment.settingParameterManager.SettingParameter.EnergyDropCheckMeasurementTime < _measurementTimer.Seconds ||
                        !_equipment.chamber.IsPowerMeterPosition)
                    {
                        if (!_equipment.chamber.IsPowerMeterPosition)
                        {
                            _equipment.scanner.LaserOff();
                            PmcStep = PmcSteps.EdcLaserOff;
                        }
                        else
                        {
                            if (_equipment.settingParameterManager.SettingParameter.EnergyDropCheckMeasurementTime < _measurementTimer.Seconds)
                            {
                                PmcStep = PmcSteps.EdcMeasurementLaserOff;
                            }
                        }

                    }
                    break;

                case PmcSteps.EdcMeasurementLaserOff:
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff();
                    PmcStep = PmcSteps.EdcMeasurementLaserOffCheck;
                    break;

                // While the laser still reports on, the off command is re-sent every 3 s; each
                // return to EdcMeasurementLaserOff restarts the step timer.
                case PmcSteps.EdcMeasurementLaserOffCheck:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > 3)
                        {
                            PmcStep = PmcSteps.EdcMeasurementLaserOff;
                        }
                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Laser off !!");
                        PmcStep = PmcSteps.EdcMeasurementEnd;
                    }
                    break;

                case PmcSteps.EdcMeasurementEnd:
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff(); 
                    PmcStep = PmcSteps.EdcMeasurementDataCheck;
                    break;

                // The band is ±EnergyDropCheckErrorOccuredRange percent of the target, exclusive
                // at both ends, unlike the inclusive process check. For example, 2.0 with 5% fails
                // a reading of exactly 1.9. A pass records the check date and a fail raises the
                // alarm.
                case PmcSteps.EdcMeasurementDataCheck:
                    double measurementEnergys = _equipment.powerMeter.MeasurementAverageEnergyPerUnitArea;
                    double energyErrorRanges = _equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetEnergy * 
                        (_equipment.settingParameterManager.SettingParameter.EnergyDropCheckErrorOccuredRange / 100.0);
                    double maxEnergys = _equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetEnergy + energyErrorRanges;
                    double minEnergys = _equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetEnergy - energyErrorRanges;                    
                    EquipmentLogManager.Instance.WriteEnergyDropCheckLog(string.Format("Target energy : {0}", _equipment.settingParameterManager.SettingParameter.EnergyDropCheckTargetEnergy));
                    EquipmentLogManager.Instance.WriteEnergyDropCheckLog(string.Format("Everage energy : {0}", measurementEnergys));
                    EquipmentLogManager.Instance.WriteEnergyDropCheckLog(string.Format("Energy range : {0} ~ {1}", minEnergys, maxEnergys));

                    if (minEnergys < measurementEnergys && measurementEnergys < maxEnergys)
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Energy is ok !!");
                        _equipment.equipmentInfo.SetEnergyDropCheckDate();
                        PmcStep = PmcSteps.EdcLaserOff;
                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Energy drop !!");
                        _equipment.alarmManager.Occur(AlarmCode.AL_1100_ENERGY_DROP_CHECK_WRONG);
                        PmcStep = PmcSteps.EdcLaserOff;
                    }
                    break;
                case PmcSteps.EdcLaserOff:
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff();
                    PmcStep = PmcSteps.EdcLaserOffCheck;
                    break;

                // The routine ends only after the laser reports off; while it does not, the off
                // command is re-sent every 3 s.
                case PmcSteps.EdcLaserOffCheck:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > 3)
                        {
                            PmcStep = PmcSteps.EdcLaserOff;
                        }
                    }
                    else
                    {
                        PmcStep = PmcSteps.EnergyDropCheckEnd;
                    }
                    break;
                case PmcSteps.EnergyDropCheckEnd:
                    EquipmentLogManager.Instance.WriteEnergyDropCheckLog("Energy drop check end !!");
                    PmcStep = PmcSteps.Wait;
                    break;

                #endregion

                #region Attenuator Cal

                // Clears the previous points and starts at AttenuatorCalStartAngle. Each angle is
                // then measured with a full meter reset, cooling wait and heating wait.
                case PmcSteps.AttenuatorCalStart:
                    _attenuatorCalData.Clear();
                    _currentAttenuatorCalAngle = _equipment.settingParameterManager.SettingParameter.AttenuatorCalStartAngle;
                    EquipmentLogManager.Instance.WriteAttenuatorCalLog("Attenuator cal start !!");
                    PmcStep = PmcSteps.AcPowerMeterInitialize;
                    break;

                case PmcSteps.AcPowerMeterInitialize:
                    _equipment.powerMeter.ResetEnergyMeter();
                    _measurementTimer.ReStart();
                    PmcStep = PmcSteps.AcPowerMeterInitializeCheck;
                    break;

                // Also requires the chamber motion to have stopped before it chooses between
                // staying at the power meter and moving there through the centre.
                case PmcSteps.AcPowerMeterInitializeCheck:
                    if (_equipment.powerMeter.Enable &&
                        _equipment.powerMeter.CurrentMeasurementMode == Module.PowerMeter.MeasurementMode.Energy)
                    {
                        if (_equipment.chamber.IsInposition)
                        {
                            EquipmentLogManager.Instance.WriteAttenuatorCalLog("Power meter reset.");
                            if (_equipment.chamber.IsPowerMeterPosition)
                            {
                                PmcStep = PmcSteps.AcAttenuatorSet;
                            }
                            else
                            {
                                PmcStep = PmcSteps.AcMoveCenterPosition;
                            }
                        }
                    }
                    else
                    {
                        if (_measurementTimer.Seconds > 20)
                        {
                            EquipmentLogManager.Instance.WriteAttenuatorCalLog("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            _equipment.SetMessageBox("Measurement 초기화가 되지 않았습니다. energy meter를 확인 해 주세요.");
                            PmcStep = PmcSteps.AcPowerMeterInitialize;
                        }
                    }
                    break;

                case PmcSteps.AcMoveCenterPosition:
                    if (_equipment.chamber.MoveCenterPosition())
                    {
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Move center position.");
                        PmcStep = PmcSteps.AcCheckCenterPosition;
                    }
                    break;

                case PmcSteps.AcCheckCenterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsCenterPosition)
                        {
                            PmcStep = PmcSteps.AcMovePowerMeterPosition;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AcMoveCenterPosition;
                        }
                    }
                    break;

                case PmcSteps.AcMovePowerMeterPosition:

                    if (_equipment.chamber.MovePowerMeterPosition())
                    {
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Move power meter position.");
                        PmcStep = PmcSteps.AcCheckPowerMeterPosition;
                    }
                    break;

                case PmcSteps.AcCheckPowerMeterPosition:
                    if (_equipment.chamber.IsInposition)
                    {
                        if (_equipment.chamber.IsPowerMeterPosition)
                        {
                            PmcStep = PmcSteps.AcAttenuatorSet;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AcMovePowerMeterPosition;
                        }
                    }
                    break;

                case PmcSteps.AcAttenuatorSet:
                    _equipment.attenuator.MoveAbsolute(_currentAttenuatorCalAngle);
                    PmcStep = PmcSteps.AcCheckAttenuator;
                    break;

                case PmcSteps.AcCheckAttenuator:
                    if (_equipment.attenuator.MotorState == Module.Attenuator.MotorRunState.Stopped)
                    {
                        if (_equipment.attenuator.IsAttenuatorAngleCorrect(_currentAttenuatorCalAngle))
                        {
                            EquipmentLogManager.Instance.WriteAttenuatorCalLog(string.Format("Attenuator setting {0} degree", _currentAttenuatorCalAngle));
                            PmcStep = PmcSteps.AcCoolingTimeWait;
                        }
                        else
                        {
                            PmcStep = PmcSteps.AcAttenuatorSet;
                        }
                    }
                    break;

                // _measurementTimer was last restarted in AcPowerMeterInitialize, so the cooling
                // time counts from the meter reset for this angle, including the time spent moving
                // the attenuator.
                case PmcSteps.AcCoolingTimeWait:
                    if (_measurementTimer.Seconds > _equipment.settingParameterManager.SettingParameter.AttenuatorCalCoolingTime)
                    {
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Cooling time wait !");
                        PmcStep = PmcSteps.AcLaserOn;
                    }
                    break;

                // Unlike the other laser-on steps, this one waits without issuing a move when the
                // chamber is away from the power meter position.
                case PmcSteps.AcLaserOn:
                    if (_equipment.chamber.IsPowerMeterPosition)
                    {
                        _equipment.scanner.LaserOn();
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Laser on !!");
                        PmcStep = PmcSteps.AcMeasurementStart;
                    }
                    break;

                case PmcSteps.AcMeasurementStart:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > _equipment.settingParameterManager.SettingParameter.EnergyMeterHeatingTime)
                        {
                            _equipment.powerMeter.ResetMeasurementsEnergy();
                            _measurementTimer.ReStart();
                            PmcStep = PmcSteps.AcMeasurement;
                        }
                    }
                    else
                    {
                        if (_pmcSequenceTimer.Seconds > 2)
                        {
                            PmcStep = PmcSteps.AcLaserOn;
                        }
                    }
                    break;

                // As in EdcMeasurement, leaving the power meter position goes straight to
                // AcLaserOff, so the point is not recorded and the data gathered so far is not
                // saved.
                case PmcSteps.AcMeasurement:
                    if (_equipment.settingParameterManager.SettingParameter.AttenuatorCalMeasurementTime < _measurementTimer.Seconds ||
                        !_equipment.chamber.IsPowerMeterPosition)
                    {
                        if (!_equipment.chamber.IsPowerMeterPosition)
                        {
                            _equipment.scanner.LaserOff();
                            PmcStep = PmcSteps.AcLaserOff;
                        }
                        else
                        {
                            if (_equipment.settingParameterManager.SettingParameter.AttenuatorCalMeasurementTime < _measurementTimer.Seconds)
                            {
                                PmcStep = PmcSteps.AcMeasurementLaserOff;
                            }
                        }

                    }
                    break;
                // Restarts _measurementTimer here too, although AcPowerMeterInitialize restarts it
                // again before the next cooling wait.
                case PmcSteps.AcMeasurementLaserOff:
                    _measurementTimer.ReStart();
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff();
                    PmcStep = PmcSteps.AcMeasurementLaserOffCheck;
                    break;

                case PmcSteps.AcMeasurementLaserOffCheck:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > 3)
                        {
                            PmcStep = PmcSteps.AcMeasurementLaserOff;
                        }
                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Laser off !!");
                        PmcStep = PmcSteps.AcMeasurementEnd;
                    }
                    break;

                case PmcSteps.AcMeasurementEnd:

                    PmcStep = PmcSteps.AcMeasurementDataCheck;
                    break;

                // Records the average energy, not the per-area value used by the process check.
                // The angle then steps until the end angle is measured, and a step that would pass
                // the end is clamped to it; for example, start 0, end 10 and step 4 measure 0, 4,
                // 8 and 10. A positive step is needed to reach the end.
                case PmcSteps.AcMeasurementDataCheck:
                    var curCalData = new Info.AttenuatorCalInfo.AttenuatorCalData();
                    curCalData.AttenuatorAngle = _currentAttenuatorCalAngle;
                    curCalData.Energy = _equipment.powerMeter.MeasurementAverageEnergy;
                    _attenuatorCalData.Add(curCalData);

                    EquipmentLogManager.Instance.WriteAttenuatorCalLog(string.Format("Attenuator angle : {0} energy : {1}", curCalData.AttenuatorAngle, curCalData.Energy));

                    if (_currentAttenuatorCalAngle >=
                        _equipment.settingParameterManager.SettingParameter.AttenuatorCalEndAngle)
                    {
                        // Only a completed sweep hands the points to attenuatorCalInfo and records
                        // the calibration date.
                        _equipment.attenuatorCalInfo.SetAttenuatorCalData(_attenuatorCalData.ToArray());
                        _equipment.equipmentInfo.SetAttenuatorCalDate();
                        PmcStep = PmcSteps.AcLaserOff;
                    }
                    else if (_currentAttenuatorCalAngle < 
                        _equipment.settingParameterManager.SettingParameter.AttenuatorCalEndAngle &&
                        _currentAttenuatorCalAngle + _equipment.settingParameterManager.SettingParameter.AttenuatorCalAngleStep >
                        _equipment.settingParameterManager.SettingParameter.AttenuatorCalEndAngle)
                    {
                        _currentAttenuatorCalAngle = (float)_equipment.settingParameterManager.SettingParameter.AttenuatorCalEndAngle;
                        PmcStep = PmcSteps.AcPowerMeterInitialize;
                    }
                    else
                    {
                        _currentAttenuatorCalAngle += (float)_equipment.settingParameterManager.SettingParameter.AttenuatorCalAngleStep;
                        PmcStep = PmcSteps.AcPowerMeterInitialize;
                    }
                    break;
                case PmcSteps.AcLaserOff:
                    if (_equipment.scanner.IsBusy)
                    {
                        _equipment.scanner.Stop();
                    }
                    _equipment.scanner.LaserOff();
                    PmcStep = PmcSteps.AcLaserOffCheck;
                    break;

                // Leaves only when the laser reports off, re-sending the off command every 3 s.
                case PmcSteps.AcLaserOffCheck:
                    if (_equipment.scanner.IsLaserOn)
                    {
                        if (_pmcSequenceTimer.Seconds > 3)
                        {
                            PmcStep = PmcSteps.AcLaserOff;
                        }
                    }
                    else
                    {
                        EquipmentLogManager.Instance.WriteAttenuatorCalLog("Laser off !!");
                        PmcStep = PmcSteps.AttenuatorCalEnd;
                    }
                    break;

                case PmcSteps.AttenuatorCalEnd:
                    EquipmentLogManager.Instance.WriteAttenuatorCalLog("Attenuator Cal end !!");
                    PmcStep = PmcSteps.Wait;
                    break;

                #endregion
            }
        }
        
        #endregion

        #region Function

        /// <summary>
        /// Starts only when both sides are idle and only sets the TMC side, which starts the
        /// chamber side later. Returns false without changing anything otherwise.
        /// </summary>
        public bool ProcessStart()
        {
            if(TmcStep == TmcSteps.Wait && PmcStep == PmcSteps.Wait)
            {
                TmcStep = TmcSteps.StatusCheck;
                return true;
            }

            return false;

        }

        /// <summary>
        /// Starts the chamber at Melting, skipping the load, vacuum, pin and gate steps, so the
        /// wafer must already be in place. TMC stays in Wait, which the chamber steps read as a
        /// manual run.
        /// </summary>
        public bool ManualProcessStart()
        {
            if(PmcStep == PmcSteps.Wait)
            {
                PmcStep = PmcSteps.Melting;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Always succeeds. The TMC side goes idle without commanding the robot or changing the
        /// FOUP status, and the chamber End step stops the scanner, the laser and the X axis from
        /// whatever step was running.
        /// </summary>
        public bool ProcessStop()
        {
            TmcStep = TmcSteps.Wait;
            PmcStep = PmcSteps.End;
            return true;
        }

        /// <summary>
        /// Accepted only while the chamber side is idle; returns false otherwise.
        /// </summary>
        public bool EnergyDropCheckStart()
        {
            if(PmcStep == PmcSteps.Wait)
            {
                PmcStep = PmcSteps.EnergyDropCheckStart;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Accepted only while the chamber side is idle; returns false otherwise.
        /// </summary>
        public bool AttenuatorCalStart()
        {
            if(PmcStep == PmcSteps.Wait)
            {
                PmcStep = PmcSteps.AttenuatorCalStart;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Relies on the energy drop check steps forming one contiguous block in PmcSteps. The jump
        /// to EdcLaserOff makes sure the laser is off before the routine returns to Wait.
        /// </summary>
        public bool EnergyDropCheckStop()
        {
            if ((int)PmcSteps.EnergyDropCheckStart <= (int)PmcStep && (int)PmcStep <= (int)PmcSteps.EnergyDropCheckEnd)
            {
                PmcStep = PmcSteps.EdcLaserOff;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Jumps to AcLaserOff so the laser is switched off. Points gathered so far are not saved,
        /// because only a finished sweep calls SetAttenuatorCalData.
        /// </summary>
        public bool AttenuatorCalStop()
        {
            if ((int)PmcSteps.AttenuatorCalStart <= (int)PmcStep && (int)PmcStep <= (int)PmcSteps.AttenuatorCalEnd)
            {
                PmcStep = PmcSteps.AcLaserOff;
                return true;
            }
            return false;
        }

        #endregion
    }
}
