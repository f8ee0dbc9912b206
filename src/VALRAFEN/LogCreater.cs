using log4net;
using log4net.Core;
using log4net.Layout;
using System.Runtime.CompilerServices;
using System.Text;

namespace VALRAFEN
{
    public class LogCreater
    {
        /// <summary>
        /// Replaced in the constructor by the logger for logName.
        /// </summary>
        ILog _log = LogManager.GetLogger("Button");
        private string _logName;
        private string _logPath;

        public LogCreater(string logName, string logPath = @"D:/Log/")
        {
            _logName = logName;
            _logPath = logPath;

            // A null name is turned into the empty name.
            _log = LogManager.GetLogger(_logName ?? "");

            CreateLogger();
        }

        private void CreateLogger()
        {
            var repo = LogManager.GetRepository();
            var rollingFileAppender = new log4net.Appender.RollingFileAppender();

            var patternLayout = new log4net.Layout.PatternLayout();

            var hierarchy = (log4net.Repository.Hierarchy.Hierarchy)repo;
            // Marks the repository as configured so loggers write without an XML configuration.
            hierarchy.Configured = true;

            //RollingFile 설정하기
            rollingFileAppender.Name = _logName + "_RoolingFile";

            // The file is opened only for each write, so other processes can open the log in
            // between.
            rollingFileAppender.LockingModel = new log4net.Appender.FileAppender.MinimalLock();

            // File is only the folder. With StaticLogFileName false, the name comes from
            // DatePattern. For example, name "Button" gives
            // D:/Log/<year>/<month>/Button_<day>.log.
            rollingFileAppender.File = System.IO.Path.GetFullPath(_logPath) + "/";
            rollingFileAppender.AppendToFile = true;
            //롤링 info.2012-06-22-09.log 처럼 날짜가 다르다면 그 날짜로 끊는다. 2012-06-22-09-30
            rollingFileAppender.DatePattern = @"yyyy\/MM\/'" + _logName + "'_dd'.log'";
            //"롤링 스타일"을 수행합니다.Composite인 경우 Size와 Date가 함께 작동합니다.
            rollingFileAppender.RollingStyle = log4net.Appender.RollingFileAppender.RollingMode.Composite;
            //마지막 로그 파일을 제외하고 파일 수를 제한합니다.size가 없으면 무한대입니다.%r은 뒤집혀 제한을 포함합니다.
            rollingFileAppender.MaxSizeRollBackups = 10;
            // With Composite rolling, a file is also split at 100 MB, keeping up to 10 backups.
            rollingFileAppender.MaximumFileSize = "100MB";
            rollingFileAppender.StaticLogFileName = false;
            rollingFileAppender.Encoding = Encoding.UTF8;
            //로그 파일 이름 끝을 유지
            rollingFileAppender.PreserveLogFileNameExtension = true;

            //PatternLayout : ConversionPattern으로 우리가 원하는 Log의 조합을 설정할 수 있다.
            //log4net PatternLayout에는 다음과 같이 다양한 형식 출력을 할 수 있는 파라미터를 제공한다.
            //%m(message), %p(priority), %n(new line), 
            //%d(datetime), %r(millisecs since start), 
            //%c(category), %t(thread name), 
            //%l(location), %L(line number), %F(file name),
            //%%(%출력)
            patternLayout = new log4net.Layout.PatternLayout("%d{yyyy/MM/dd HH:mm:ss.fff}, %m%n");
            patternLayout.ActivateOptions();
            rollingFileAppender.Layout = patternLayout;
            rollingFileAppender.ActivateOptions();

            // 저장 로직
            hierarchy.GetLogger(_logName ?? "");
            // Appenders accumulate. Each instance made with the same name attaches another
            // appender to the same logger.
            var logger = (log4net.Repository.Hierarchy.Logger)LogManager.GetLogger(_logName ?? "").Logger;
            // The Debug level lets the Debug calls in WriteLog through.
            logger.Level = Level.Debug;
            logger.AddAppender(rollingFileAppender); //날짜별로 로그

            _log = LogManager.GetLogger(_logName ?? "");
        }

        public void WriteLog(string message)
        {
            this._log.Debug(message);
        }
    }
}
