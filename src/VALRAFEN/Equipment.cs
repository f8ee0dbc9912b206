using System;
using System.Threading;
using VALRAFEN.Info.AttenuatorCalInfo;
using VALRAFEN.Info.FoupInfo;
using VALRAFEN.Info.WaferInfo;
using VALRAFEN.Module;
using VALRAFEN.Parameter;
using VALRAFEN.UserInfo;

namespace VALRAFEN
{
    /// <summary> 장비 전체 (모든 Manager, Module 을 생성하고 가지고 있는다) </summary>
    public class Equipment : IDisposable
    {
        #region Managers

        public AlarmManager alarmManager;
        public SystemParameter systemParameter;
        public UserParameter userParameter;
        public InterlockParameter interlockParameter;
        public SettingParameterManager settingParameterManager;
        public ModeParameterManager modeParameterManager;
        public Info.EquipmentInfo.EquipmentInfo equipmentInfo;
        public AttenuatorCalInfo attenuatorCalInfo;
        public RecipeManager recipeManager;
        public UserManager userManager;
        public WaferInfoManager waferInfoManager;
        public Foup port1Foup;
        public Foup port2Foup;

        #endregion

        #region Modules

        public Chamber chamber;
        public Crevis crevis;
        public PowerPmacCtrl powerPmac;
        public Scanner scanner;
        public VisionControl visionControl;
        public PiLaser piLaser;
        public Attenuator attenuator;
        public PowerMeter powerMeter;
        public PreAligner preAligner;
        public GR200 gr200;
        public Chiller chiller;
        public E5CC e5cc;
        public FFU ffu;
        public Robot robot;

        #endregion

        #region Sequence

        public Sequence sequence;

        Thread t_sequence;

        /// <summary> 반복 가동 : 끝난 Foup 을 다시 Ready 로 하여 계속 가동한다 (호출하는 쪽이 설정) </summary>
        public bool IsAutoRun { get; set; }

        /// <summary> 가동 정지 : 지금 Wafer 를 마치고 Foup 을 끝낸다 (호출하는 쪽이 설정) </summary>
        public bool IsRunStop { get; set; }

        public bool IsEnergyDropCheckRun
        {
            get { return (int)Sequence.PmcSteps.EnergyDropCheckStart <= (int)sequence.PmcStep && (int)sequence.PmcStep <= (int)Sequence.PmcSteps.EnergyDropCheckEnd; }
        }

        public bool IsAttenuatorCalRun
        {
            get { return (int)Sequence.PmcSteps.AttenuatorCalStart <= (int)sequence.PmcStep && (int)sequence.PmcStep <= (int)Sequence.PmcSteps.AttenuatorCalEnd; }
        }

        #endregion

        /// <summary> true 가 되면 모든 Polling Thread 가 종료된다 </summary>
        public bool IsDisposed { get; private set; }

        public Equipment()
        {
            // Driver 생성자가 바로 Thread 를 시작하므로 AlarmManager, Parameter 를 먼저 생성한다
            alarmManager = new AlarmManager();

            systemParameter = new SystemParameter();
            systemParameter.Refresh();
            userParameter = new UserParameter();
            userParameter.Refresh();
            interlockParameter = new InterlockParameter();
            interlockParameter.Refresh();
            settingParameterManager = new SettingParameterManager();
            settingParameterManager.Refresh();
            modeParameterManager = new ModeParameterManager();
            modeParameterManager.Refresh();
            equipmentInfo = new Info.EquipmentInfo.EquipmentInfo();
            equipmentInfo.Refresh();
            attenuatorCalInfo = new AttenuatorCalInfo();
            attenuatorCalInfo.Refresh();
            recipeManager = new RecipeManager(this);
            userManager = new UserManager(this);
            waferInfoManager = new WaferInfoManager();
            port1Foup = new Foup(this);
            port2Foup = new Foup(this);
            port2Foup.portNumber = 2;

            // PowerMeter 가 chamber 를 사용하므로 chamber 를 먼저 생성한다
            chamber = new Chamber(this);
            crevis = new Crevis(this);
            powerPmac = new PowerPmacCtrl(this);
            scanner = new Scanner(this);
            // Laser On 상태는 초기화된 Card 에서만 읽으므로 (Energy 측정, EDC, AC 는 가공 전에 Laser 를 켠다) 시작 시 초기화한다
            try
            {
                scanner.Initialize();
            }
            catch (Exception ex)
            {
                EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
            }
            visionControl = new VisionControl(this);
            piLaser = new PiLaser(this);
            attenuator = new Attenuator(this);
            powerMeter = new PowerMeter(this);
            preAligner = new PreAligner(this);
            gr200 = new GR200(this);
            chiller = new Chiller(this);
            e5cc = new E5CC(this);
            ffu = new FFU(this);
            robot = new Robot(this);

            sequence = new Sequence(this);
            t_sequence = new Thread(sequenceUpdate);
            t_sequence.Start();
        }

        /// <summary> Energy Drop Check 날짜가 SettingParameter.EnergyDropCheckCycle (시간) 보다 오래되었다 </summary>
        public bool IsEnergyDropCheckTime()
        {
            return (DateTime.Now - equipmentInfo.EnergyDropCheckDate).TotalHours > settingParameterManager.SettingParameter.EnergyDropCheckCycle;
        }

        /// <summary> Attenuator Cal 날짜가 SettingParameter.AttenuatorCalCycle (시간) 보다 오래되었다 </summary>
        public bool IsAttenuatorCalTime()
        {
            return (DateTime.Now - equipmentInfo.AttenuatorCalDate).TotalHours > settingParameterManager.SettingParameter.AttenuatorCalCycle;
        }

        /// <summary> TMC, PMC 는 Step 을 공유하므로 한 Thread 에서 돌린다 </summary>
        private void sequenceUpdate()
        {
            while (!IsDisposed)
            {
                try
                {
                    Thread.Sleep(10);

                    // Sequence 는 Scanner 의 Busy, Laser On 을 읽기만 한다
                    scanner.GetBusy();
                    scanner.GetLaserOn();

                    // TMC 는 Check 할 때가 지나면 ChamberStatusCheck 에서 기다리므로 PMC 가 쉬면 Check 를 시작한다
                    if (sequence.PmcStep == Sequence.PmcSteps.Wait)
                    {
                        if (IsEnergyDropCheckTime())
                        {
                            sequence.EnergyDropCheckStart();
                        }
                        else if (IsAttenuatorCalTime())
                        {
                            sequence.AttenuatorCalStart();
                        }
                    }

                    sequence.TmcSequence();
                    sequence.PmcSequence();
                }
                catch (Exception ex)
                {
                    EquipmentLogManager.Instance.WriteExceptionLog(ex.StackTrace);
                }
            }
        }

        /// <summary> UI 가 없으므로 Message 를 Console 과 Process Log 에 남긴다 </summary>
        public void SetMessageBox(string message)
        {
            Console.WriteLine(message);
            EquipmentLogManager.Instance.WriteProcessLog(message);
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
