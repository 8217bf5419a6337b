using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;

namespace LanvoNex
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        /// <summary> 
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.ServiceName = "LanvoNex";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        }

        #endregion
        public ProjectInstaller()
        {
            InitializeComponent();
            this.serviceInstaller1.AfterInstall +=
                new InstallEventHandler((object sender, InstallEventArgs args) =>
                {
                    //安裝後馬上啟動該service
                    //這邊才是真正寫啟動service的code
                    System.ServiceProcess.ServiceController serviceController = new System.ServiceProcess.ServiceController(this.serviceInstaller1.ServiceName);
                    serviceController.Start();
                });
            serviceInstaller1.BeforeUninstall += new InstallEventHandler(serviceInstaller1_BeforeUninstall);
        }

        private void serviceInstaller1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // 要移除之前，把Service停用
            System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController();
            sc.ServiceName = "LanvoNex";
            if ((sc.Status == System.ServiceProcess.ServiceControllerStatus.Running) || (sc.Status == System.ServiceProcess.ServiceControllerStatus.StartPending))
            {
                sc.Stop();
            }
            sc.Dispose();
        }
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
    }
}
