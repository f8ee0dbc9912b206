using System;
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
            visionControl = new VisionControl(this);
            piLaser = new PiLaser(this);
            attenuator = new Attenuator(this);
            powerMeter = new PowerMeter(this);
            preAligner = new PreAligner(this);
            gr200 = new GR200(this);
            chiller = new Chiller(this);
            e5cc = new E5CC(this);
            ffu = new FFU(this);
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
