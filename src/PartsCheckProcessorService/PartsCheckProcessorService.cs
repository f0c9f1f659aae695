/*
 * Runs a parts check processor as a Windows service, plus an installer that registers it under the
 * LocalSystem account with automatic start. Main hands the service to ServiceBase.Run. The
 * constructor reads configuration, and OnStart starts one worker thread. That thread repeats a
 * single processing pass, logging any exception, until OnStop sets the shared static exit flag and
 * waits for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Threading;
using PartsCheckProcessLibrary;

namespace PartsCheckProcessorService
{
    /// <summary>
    /// RunInstaller(true) lets installer tools find this class and apply both installers added in
    /// InitializeComponent.
    /// </summary>
    [RunInstaller(true)]
    public class PartsCheckProcessorInstaller : Installer
    {
        private System.ServiceProcess.ServiceProcessInstaller PartsCheckProcessorProcessInstaller;
        private System.ServiceProcess.ServiceInstaller PartsCheckProcessorServiceInstaller;
        private System.ComponentModel.IContainer components = null;

        public PartsCheckProcessorInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PartsCheckProcessorProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.PartsCheckProcessorServiceInstaller = new System.ServiceProcess.ServiceInstaller();

            //
            // PartsCheckProcessorProcessInstaller
            //
            this.PartsCheckProcessorProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.PartsCheckProcessorProcessInstaller.Password = null;
            this.PartsCheckProcessorProcessInstaller.Username = null;

            //
            // PartsCheckProcessorServiceInstaller
            //
            this.PartsCheckProcessorServiceInstaller.DisplayName = "PartsCheck Processor";
            this.PartsCheckProcessorServiceInstaller.ServiceName = "PartsCheck Processor Service";
            this.PartsCheckProcessorServiceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;

            //
            // PartsCheckInstaller
            //
            base.Installers.AddRange(new System.Configuration.Install.Installer[] {
                                                                                      this.PartsCheckProcessorProcessInstaller,
                                                                                      this.PartsCheckProcessorServiceInstaller});

        }
        #endregion
    }



    public partial class PartsCheckProcessorService : ServiceBase
    {
        /// <summary>
        /// Static so the worker loop and the service callbacks share one thread reference and one
        /// stop flag.
        /// </summary>
        protected static Thread thread = null;
        protected static bool exit = false;

        public PartsCheckProcessorService()
        {
            InitializeComponent();
            // Configuration is read here, before OnStart can launch the worker that relies on it.
            Tools.Config.read();
        }

        public static void launchProcessor()
        {
            // A do-while, so at least one pass runs even if exit is already set.
            do
            {
                try
                {
                    // A new processor is built each pass, so no instance state carries over
                    // between passes.
                    PartsCheckProcessLibrary.PartsCheckProcessorMain processor = new PartsCheckProcessLibrary.PartsCheckProcessorMain();
                    processor.processSingle();
                }
                catch (Exception ex)
                {
                    Tools.Debug.writeLine("PartsCheck Processor Crashed It was handled correctly", Tools.ErrorLevel.AppCrash, PartsCheckProcessLibrary.Tools.ErrorType.General, ex);
                }
                // With a 2000 ms pause, a stop can wait up to one pass plus 2 s.
                Thread.Sleep(2000);


            } while (exit == false);
        }

        protected override void OnStart(string[] args)
        {
            Tools.Debug.writeLine("Starting Service", PartsCheckProcessLibrary.Tools.ErrorLevel.Major);
            // The null check keeps a repeated OnStart from starting a second worker.
            if (thread == null)
            {
                exit = false;
                ThreadStart ts = new ThreadStart(launchProcessor);
                thread = new Thread(ts);
                thread.Start();
            }
        }

        protected override void OnStop()
        {
            Tools.Debug.writeLine("stopping Service", PartsCheckProcessLibrary.Tools.ErrorLevel.Major);
            exit = true;
            // Join blocks until the worker sees exit after its current pass and pause.
            thread.Join();

            if (thread != null)
                thread.Abort();
        }
    }



    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
            { 
                new PartsCheckProcessorService() 
            };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
